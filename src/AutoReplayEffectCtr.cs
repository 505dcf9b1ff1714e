/*
 * Moves goEffect in an endless loop through movePoint 0 to 3 and back while enabled, alternating
 * 0.6 and 0.3-second linear legs (1.8 s per lap). The loop is killed when the component is
 * disabled.
 */
using UnityEngine;
using Holoville.HOTween;

public class AutoReplayEffectCtr : MonoBehaviour
{
	//	连续播放的效果物体
	public GameObject goEffect;

	//	连续动画播放的点
	public Transform[] movePoint;

	Sequence seq;

	void Awake()
	{
		goEffect.SetActive(false);
	}

	void OnEnable()
	{
		// 连续播放钩子动画
		goEffect.transform.position = movePoint[0].transform.position;

		// The sequence is held in a field so OnDisable can kill it.

		SequenceParms parms = new SequenceParms();
		parms.Loops(-1);
		seq = new Sequence(parms);
		// The long legs are 0 to 1 and 2 to 3. The short legs are 1 to 2 and 3 to 0.
		seq.Append(HOTween.To(goEffect.transform, 0.6f, new TweenParms().Prop("position", movePoint[1].position).Ease(EaseType.Linear)));
		seq.Append(HOTween.To(goEffect.transform, 0.3f, new TweenParms().Prop("position", movePoint[2].position).Ease(EaseType.Linear)));
		seq.Append(HOTween.To(goEffect.transform, 0.6f, new TweenParms().Prop("position", movePoint[3].position).Ease(EaseType.Linear)));
		seq.Append(HOTween.To(goEffect.transform, 0.3f, new TweenParms().Prop("position", movePoint[0].position).Ease(EaseType.Linear)));
		goEffect.SetActive(true);
		seq.Play();
	}

	void OnDisable()
	{
		if (seq != null)
		{
			seq.Kill();
			// Clearing the field means a later OnDisable finds nothing to kill.
			seq = null;
		}
	}
}
