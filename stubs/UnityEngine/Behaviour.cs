// Stand-in for Unity's UnityEngine.Behaviour: a component that can be enabled or disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                {
                    return;
                }
                mEnabled = value;
                if (this is MonoBehaviour mb)
                {
                    Engine.Refresh(mb);
                }
            }
        }
    }
}
