/*
 * Per-target effect spawned by Skill_A_223009: it shows the "Sub1" explosion, then shows "Sub2"
 * half a second later. Once both children are destroyed or the battle leaves GAMEPLAY, it passes
 * attackObjectInfo to the target's AttackObjectReceived and destroys itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.SqliteClient;
using Holoville.HOTween;
using Model;

public class Skill_A_O_223009 : MonoBehaviour {
	GameObject goExplo, goHeal;

    #region Properties
    public AttackObjectInfo attackObjectInfo { get; set; }
	#endregion

    #region MonoBehaviour
    void Awake()
    {
        goExplo = transform.FindChild("Sub1").gameObject;
		goHeal = transform.FindChild("Sub2").gameObject;
        goExplo.SetActive(false);
		goHeal.SetActive(false);
    }
    #endregion

    #region Action
    IEnumerator Start()
    {
		while (attackObjectInfo == null) {
			yield return null;	
		}
		
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{
			Destroy (this.gameObject);
			yield break;
		}
		
        goExplo.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		goHeal.SetActive(true);

        // Continues while either child still exists, since Unity reports destroyed objects as
        // null.
        while (goExplo != null || goHeal != null)
        {
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				break;
			}
			
            yield return null;
        }

        /* Damage Send */
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        Destroy(gameObject);
    }
    #endregion

}
