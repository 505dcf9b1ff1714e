/*
 * Plays a single explosion hit for the gunship skill. Once it has an info with a target, it moves
 * to the target plus a random offset and shows the first explosion. 0.15 s later it shows the
 * second explosion at its own offset, shakes the camera and reports the hit. It destroys itself
 * when both explosions are gone or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Model;
using State;

public class Skill_A_O_221024 : MonoBehaviour
{
	public AttackObjectInfo attackObjectInfo { get; set; }
	GameObject goExplo1;
	GameObject goExplo2;
	Transform tranUIRoot;

	void Awake()
	{
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		goExplo1 = transform.FindChild("Sub1").gameObject;
		goExplo2 = transform.FindChild("Sub2").gameObject;
		goExplo1.SetActive(false);
		goExplo2.SetActive(false);
	}

	// Use this for initialization
	IEnumerator Start()
	{
		while(attackObjectInfo == null)
		{
			yield return null;
		}

		if(attackObjectInfo.go_Target == null)
		{
			Destroy(gameObject);
			yield break;
		}

		transform.parent = tranUIRoot;

		Vector3 exploOffset = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.2f, 0.2f), 0);
		Vector3 rndPos = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.2f, 0.2f), 0);
		Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;

		// The offset is written to the info, which Skill_A_221024 reuses on every shot, so each
		// shot overwrites the value the previous one stored.
		attackObjectInfo.tfAttackRandPos = rndPos;
		transform.position = targetPos;

		goExplo1.SetActive(true);
		yield return new WaitForSeconds(0.15f);

		goExplo2.transform.position += exploOffset;
		goExplo2.SetActive(true);
		BattleDataManager.Ins.battleManager.shakeCamera.DoShake(0.02f);

		if(attackObjectInfo.go_Target != null)
		{
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}

		while(goExplo1 != null || goExplo2 != null)
		{
			if(BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
				break;
			yield return null;
		}

		Destroy(gameObject);
	}
}
