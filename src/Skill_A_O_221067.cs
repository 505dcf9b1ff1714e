/*
 * Waits for attack data, slides onto the target in 0.1 seconds, reveals the Sub explosion, applies
 * the attack, and destroys itself when the explosion is gone or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_O_221067 : MonoBehaviour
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
		// attackObjectInfo is assigned from outside after creation; polling stops early if the
		// battle leaves gameplay.
		while (attackObjectInfo == null) {
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
				Destroy(gameObject);
				yield break;
			}
			yield return null;
		}
		
		BattleUnitCtr	targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
		// Detaching makes localPosition equal world position for the tween.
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
		while (goExplo != null) {
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
				break;
			}
			yield return null;
		}
		Destroy(gameObject);
	}
}
