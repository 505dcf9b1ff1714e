/*
 * Projectile effect for Skill_A_223014. After attackObjectInfo is assigned and the battle is still
 * in GAMEPLAY, it detaches and tweens onto the target's exact position over 0.1 seconds. It then
 * shows "Explo", sends attackObjectInfo to the target's AttackObjectReceived, and destroys itself
 * once Explo is gone.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.SqliteClient;
using Holoville.HOTween;
using Model;

public class Skill_A_O_223014 : MonoBehaviour {
    GameObject goExplo;
	
	#region Properties
    public AttackObjectInfo attackObjectInfo { get; set; }
	#endregion

    #region MonoBehaviour
    void Awake()
    {
        goExplo = transform.FindChild("Explo").gameObject;
        goExplo.SetActive(false);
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
		
		transform.parent = null;
		
        #region Projectile
        // No tfAttackRandPos offset here, so every hit lands on the target's own position.
        Vector3 targetPos = attackObjectInfo.go_Target.transform.position;

        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", targetPos);
        Tweener tweener = HOTween.To(transform, 0.1f, parms);
        while (!tweener.isComplete) {
            yield return null;
        }

        #endregion Projectile

        goExplo.SetActive(true);

        /* Damage Send */
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        // This wait has no battle-state exit; the object stays until the Explo child is destroyed.
        while (goExplo != null) 
        {
            yield return null;
        }
        Destroy(gameObject);
    }
    #endregion
}
