/*
 * Shows the Sub1 and Sub2 particles and waits 0.3 seconds. It then tweens onto the target with
 * EaseInBack after a further 0.5-second delay, stops both emitters, reveals Sub3 and reports the
 * hit to the target's BattleUnitCtr. It destroys itself when Sub3 is gone or the battle leaves
 * GAMEPLAY.
 */
using System.Collections;
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_O_221074 : MonoBehaviour
{
	public Model.AttackObjectInfo attackObjectInfo { get; set; }

	private Transform tranUIRoot;
	private GameObject goBullet;
	private GameObject goBulletEffect;
	private GameObject goExplo;

	void Awake()
	{
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		goBullet = transform.FindChild("Sub1").gameObject;
		goBulletEffect = transform.FindChild("Sub2").gameObject;
		goExplo = transform.FindChild("Sub3").gameObject;

		goBullet.SetActive(false);
		goBulletEffect.SetActive(false);
		goExplo.SetActive(false);
	}

	IEnumerator Start()
	{
		while (attackObjectInfo == null) yield return null;
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{
			Destroy(gameObject); yield break;
		}

		transform.parent = tranUIRoot;

		goBullet.SetActive(true);
		goBulletEffect.SetActive(true);
		yield return new WaitForSeconds(0.3f);

		float delayTime = 0.5f;

		// The target position is read once here, so the tween does not follow a target that moves
		// during the 0.5-second delay and 0.8-second tween.
		TweenParms parms = new TweenParms().Prop("position", attackObjectInfo.go_Target.transform.position)
		.Delay(delayTime)
		.Ease(EaseType.EaseInBack);
		Tweener tweener = HOTween.To(transform, 0.8f, parms);
		while (!tweener.isComplete) yield return null;

		// Turning emission off instead of deactivating the objects lets particles already emitted
		// finish rather than vanish at once.
		goBullet.GetComponent<ParticleEmitter>().emit = false;
		goBulletEffect.GetComponent<ParticleEmitter>().emit = false;

		goExplo.SetActive(true);

		if (attackObjectInfo.go_Target != null)
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);

		while (goExplo != null)
		{
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) break;
			yield return null;
		}

		Destroy(gameObject);
	}
}
