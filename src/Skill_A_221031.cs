/*
 * Single-target launcher. It waits for attackObjectInfo, cancels if the attacker is dead, spawns
 * one Skill_A_O_221031 projectile as a child, and destroys itself once that projectile is gone or
 * the battle leaves gameplay.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Model ;

public class Skill_A_221031 : MonoBehaviour
{
    #region INTERFACE
	public  AttackObjectInfo attackObjectInfo { get ; set ; }
    #endregion

    #region COMPONENT
    #endregion

    #region MEMBER
    #endregion
    
     
    
	#region MONO
	IEnumerator Start ()
	{

		// Start waits each frame for attackObjectInfo to be set. If GAMEPLAY ends first, it
		// destroys itself.
		while ( null == attackObjectInfo )
		{
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(this.gameObject);
                yield break;
            }
			yield return null ;
		}

        BattleUnitCtr attackerBuc = attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>() ; 
		// A dead attacker cancels the launch before anything is spawned.
		if ( State.UNIT_LIFE.DEAD == attackerBuc.unitLife )
		{
			Destroy ( this.gameObject ) ;
			yield break ;
		}

		GameObject go = Instantiate ( PrefabManager.Ins.PF_Skill_A_O_221031 ) as GameObject ;

		go.transform.parent = this.transform ;
		go.transform.localScale = Vector3.one ;
		go.transform.localPosition = Vector3.zero ;
        Skill_A_O_221031 sao = go.AddComponent<Skill_A_O_221031>() ;
		sao.attackObjectInfo = attackObjectInfo ;


		// go starts comparing equal to null once the projectile destroys itself, and that ends the
		// wait.
		while ( null != go )
		{
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }
			yield return null ;
		}

		Destroy( this.gameObject ) ;
	}
	#endregion
    #region SUB
    #endregion
}
