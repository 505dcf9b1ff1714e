/*
 * Shows an explosion on a single target: waits for attackObjectInfo, parents itself to the target
 * at zero offset, shows the Sub explosion and applies the hit. It then waits until the explosion
 * object is gone or the battle ends, and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

using Model;

public class Skill_A_O_B_221047 : MonoBehaviour 
{
	public AttackObjectInfo attackObjectInfo{ get;set; }
	
	private GameObject goExplo;
	
	// Use this for initialization
	void Awake () 
	{
		goExplo = transform.FindChild("Sub").gameObject;
		goExplo.SetActive(false);
	}
	
	// Use this for initialization
	IEnumerator Start () 
	{
		#region Wait Loop
		while(attackObjectInfo == null)
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
				Destroy(gameObject);
				yield return null;
			}
			yield return null;
		}
		#endregion
		
		// Parenting to the target keeps the explosion on the unit if the unit moves.
		transform.parent = attackObjectInfo.go_Target.transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		goExplo.SetActive(true);
		
		if(attackObjectInfo.go_Target != null)
		{
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		
		#region Wait Loop
        // The explosion child counts as null once it destroys itself.
        while (goExplo != null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) break;
            yield return null;
        }
		#endregion
		
		Destroy(gameObject);
	}
}
