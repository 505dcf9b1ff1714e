/*
 * Moves a projectile onto its target in 0.1 seconds, shows the Sub explosion, applies the attack,
 * then destroys itself once that explosion object is gone or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_O_221066 : MonoBehaviour
{
	GameObject	goExplo;

	public Model.AttackObjectInfo	attackObjectInfo{
		get;
		set;
	}

	void Awake()
	{
		goExplo = transform.FindChild("Sub").gameObject;
		goExplo.SetActive(false);
	}

	IEnumerator Start()
	{
		while (attackObjectInfo == null) {
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
				Destroy(gameObject);
				yield break;
			}
			yield return null;
		}

		BattleUnitCtr	targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
		// With no parent, localPosition is world space, so tweening it to the target's world
		// position works; that position is sampled once.
		transform.parent = null;
		Vector3		targetPos = attackObjectInfo.go_Target.transform.position;
		
		TweenParms	parms = new TweenParms().
			Prop("localPosition", targetPos);
		Tweener		tweener = HOTween.To(transform, 0.1f, parms);
		while (!tweener.isComplete) {
			yield return null;
		}

		goExplo.SetActive(true);

		targetBuc.AttackObjectReceived(attackObjectInfo);
		// Unity reports a destroyed object as null.
		while (goExplo != null) {
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
				break;
			}
			yield return null;
		}
		Destroy(gameObject);
	}
}
