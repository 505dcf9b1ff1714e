/*
 * Attaches itself to the target, plays the Sub1 ready effect until that object is destroyed, then
 * shows the Sub2 explosion, applies the attack and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_221070 : MonoBehaviour
{
	GameObject	goExpo;
	GameObject	goReady;

	public Model.AttackObjectInfo	attackObjectInfo{
		get;
		set;
	}

	void Awake()
	{
		goReady = transform.FindChild("Sub1").gameObject;
		goExpo = transform.FindChild("Sub2").gameObject;
		
		goExpo.SetActive(false);
		goReady.SetActive(false);
	}

	IEnumerator Start()
	{
		// This wait does not check the battle state; that check happens once the data arrives.
		while (attackObjectInfo == null) {
			yield return null;
		}

		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
			Destroy(gameObject);
			yield break;
		}

		transform.parent = attackObjectInfo.go_Target.transform;
		// Zero local position centers the effect on the target.
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		goReady.SetActive(true);

		while (goReady != null) {
			yield return null;
		}

		goExpo.SetActive(true);

		// The target may have been destroyed during the ready phase.
		if (attackObjectInfo.go_Target != null) {
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		while (goExpo != null) {
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
				break;
				
			}
			yield return null;
		}
		Destroy(gameObject);
	}
}
