// Stand-in for HOTween's Holoville.HOTween.SequenceParms: the settings of a Sequence (loops and
// whether it is killed when complete).
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class SequenceParms
    {
        private int loops = 1;
        private LoopType loopType = LoopType.Restart;
        private bool autoKill = true;

        public SequenceParms Loops(int p_loops)
        {
            loops = p_loops;
            return this;
        }

        public SequenceParms Loops(int p_loops, LoopType p_loopType)
        {
            loops = p_loops;
            loopType = p_loopType;
            return this;
        }

        public SequenceParms AutoKill(bool p_active)
        {
            autoKill = p_active;
            return this;
        }

        internal void CopyTo(ABSTweenComponent sequence)
        {
            sequence.loops = loops;
            sequence.loopType = loopType;
            sequence.autoKill = autoKill;
        }
    }
}
