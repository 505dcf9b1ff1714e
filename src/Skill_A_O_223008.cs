/*
 * Per-target effect that shows its "Sub" explosion as soon as attackObjectInfo is assigned. It
 * sends damage to the target only after the explosion child has been destroyed or the battle has
 * left GAMEPLAY, then destroys itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.SqliteClient;
using Holoville.HOTween;
using Model;

public class Skill_A_O_223008 : MonoBehaviour {
    GameObject goExplo;

    #region Properties
    public AttackObjectInfo attackObjectInfo { get; set; }
	#endregion

    #region MonoBehaviour
    void Awake()
    {
        goExplo = transform.FindChild("Sub").gameObject;
        goExplo.SetActive(false);
    }
    #endregion

    #region Action
    IEnumerator Start()
    {
		// Cancels the effect before any damage is sent if the battle leaves GAMEPLAY while the
		// info is still unassigned.
		while (attackObjectInfo == null) {
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
				Destroy (this.gameObject);
				yield break;
			}
        

			yield return null;	
		}
		
		
        goExplo.SetActive(true);

        while (goExplo != null)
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
