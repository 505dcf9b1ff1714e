/*
 * While the component is enabled, goEffect moves in an endless loop through movePoint 1, 2 and 3
 * and back to 0, with each leg a 0.2-second linear tween. Disabling the component kills that loop.
 */
using UnityEngine;
using Holoville.HOTween;

public class AutoBattleEffectCtr : MonoBehaviour
{
	//	连续播放的效果物体
	public GameObject goEffect;

	//	连续动画播放的点
	public Transform[] movePoint;

	// 用于钩子动画连续播放
	private Sequence seq;

	void Awake()
	{
		// Keeps the effect hidden until OnEnable has placed it on the first point.
		goEffect.SetActive(false);
	}

	void OnDisable()
	{
		//	组件隐藏时，停止钩子动画
		if(seq != null) seq.Kill();
	}

	void OnEnable()
	{
		// 连续播放钩子动画
		goEffect.transform.position = movePoint[0].transform.position;

		SequenceParms parms = new SequenceParms();
		// A loop count of -1 makes the sequence repeat forever.
		parms.Loops(-1);
		seq = new Sequence(parms);
		// Each target is a Vector3 copied when the tween is built, so moving a point later does
		// not change the path. movePoint needs at least four entries.
		seq.Append(HOTween.To(goEffect.transform, 0.2f, new TweenParms().Prop("position", movePoint[1].position).Ease(EaseType.Linear)));
		seq.Append(HOTween.To(goEffect.transform, 0.2f, new TweenParms().Prop("position", movePoint[2].position).Ease(EaseType.Linear)));
		seq.Append(HOTween.To(goEffect.transform, 0.2f, new TweenParms().Prop("position", movePoint[3].position).Ease(EaseType.Linear)));
		seq.Append(HOTween.To(goEffect.transform, 0.2f, new TweenParms().Prop("position", movePoint[0].position).Ease(EaseType.Linear)));
		goEffect.SetActive(true);
		seq.Play();
	}
}
