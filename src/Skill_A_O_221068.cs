/*
 * Once its attack data arrives, tweens onto the target's position in 0.1 seconds, turns on the Sub
 * explosion, delivers the attack, and destroys itself afterwards.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_O_221068 : MonoBehaviour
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
		// Clearing the parent first keeps the localPosition tween in world space; the target
		// position is read once, so later target movement is ignored.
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
		// Ends when the explosion object is destroyed, which Unity reports as null.
		while (goExplo != null) {
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
				break;
			}
			yield return null;
		}
		Destroy(gameObject);
	}
}
