/*
 * Places the object at the target plus a random offset in a single frame, reveals Sub and reports
 * the hit to the target's BattleUnitCtr. It then destroys itself once Sub is gone or the battle
 * leaves GAMEPLAY.
 */
using System.Collections;
using UnityEngine;

public class Skill_A_O_221075 : MonoBehaviour
{
	public Model.AttackObjectInfo attackObjectInfo { get; set; }

	private GameObject goExplo;

	void Awake()
	{
		goExplo = transform.FindChild("Sub").gameObject;
		goExplo.SetActive(false);
	}

	IEnumerator Start()
	{
		while (attackObjectInfo == null) yield return null;
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{
			Destroy(gameObject); yield break;
		}

		Vector3 rndPos = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.2f, 0.2f), 0f);
		Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;

		// The offset, within ±0.1 in x and ±0.2 in y, is stored before the hit is reported, so the
		// receiver can read it.
		attackObjectInfo.tfAttackRandPos = rndPos;

		transform.position = targetPos;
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
