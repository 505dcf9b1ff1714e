/*
 * Drops an explosion straight onto the target with a small random offset and applies the hit at
 * once, with no travel.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Model;
using State;

public class Skill_A_O_221010 : MonoBehaviour
{
	public AttackObjectInfo attackObjectInfo { get; set; }
	
	GameObject goExplo;
	
	void Awake()
	{
		goExplo = transform.FindChild("Sub").gameObject;
		goExplo.SetActive(false);
	}
	
	IEnumerator Start()
	{
		while(attackObjectInfo == null){ yield return null; }
		
		if (attackObjectInfo.go_Target == null) 
		{
			Destroy(gameObject);
			yield break;
		}
		
		// The offset is up to ±0.1 on x and ±0.2 on y. It is also written to tfAttackRandPos
		// before the info is passed to AttackObjectReceived.
		Vector3 rndPos = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.2f, 0.2f), 0);
		Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
		attackObjectInfo.tfAttackRandPos = rndPos;
		
		transform.position = targetPos;
		goExplo.SetActive(true);
		
		if (attackObjectInfo.go_Target != null) { attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo); }
		// Keeps the object alive until the explosion has been destroyed or the battle stops.
		while (goExplo != null) { if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY) { break; } yield return null; }
		
		Destroy(gameObject);
	}
}
