/*
 * Single projectile. It flies linearly in 0.3s to a randomly offset point on its target, turned to
 * face it with Common.ContAngle. On arrival it shows an explosion and reports the hit. It destroys
 * itself once the explosion is gone or the battle leaves gameplay.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween ;
using Model ;

public class Skill_A_O_221031 : MonoBehaviour
{
    #region INTERFACE
	public AttackObjectInfo attackObjectInfo { get ; set ; }
    #endregion

    #region COMPONENT
    UISprite sprBullet ;
    GameObject goExplo ;
    Transform tranUIRoot ;
    #endregion

    #region MEMBER
    #endregion


	#region MONO
    void Awake()
    { 
        // The UI root is found by name, and the bullet and explosion start hidden.
        tranUIRoot = GameObject.Find ( "UIRoot").transform ;
        goExplo = this.transform. FindChild ("Sub2").gameObject ; 
        sprBullet =this.transform. FindChild ("Sub1").GetComponent<UISprite>() ; 

        sprBullet.alpha =0f;
        goExplo.SetActive ( false);
    }

	IEnumerator Start ()
	{		
		// There is no battle-state check while waiting for attackObjectInfo.
		while ( null == attackObjectInfo )
		{
			yield return null ;
		}

		if ( null == attackObjectInfo.go_Target )
		{
			Destroy ( this.gameObject);
			yield break ;
		}


		
        // The projectile is reparented to the UI root so its flight no longer follows the
        // launcher's transform.
        this.transform.parent = tranUIRoot ;

        // The offset is up to 0.1 in x and 0.2 in y. It is saved to tfAttackRandPos on the shared
        // AttackObjectInfo.
        Vector3 rndPos = new Vector3(Random.Range(-0.10f, 0.10f), Random.Range(-0.20f, 0.20f), 0);

        
        Vector3 targetPos = attackObjectInfo.go_Target.transform.position  +rndPos;
        attackObjectInfo.tfAttackRandPos = rndPos;
        sprBullet.transform.localRotation = Quaternion.Euler(  new Vector3(0,0,Common.ContAngle(this.gameObject.transform.position , targetPos)));

		TweenParms parms = new TweenParms () ;
		parms.Prop ( "position" , targetPos) ;
		parms.Ease ( EaseType.Linear );

		Tweener hotBullet = HOTween.To ( this.gameObject.transform ,
		                              0.3f ,
		                              parms
		                              );
        // The sprite appears immediately, as the flight tween starts.
        sprBullet.alpha =1f;

		while ( ! hotBullet.isComplete )
		{
			yield return null ;
		}
        sprBullet.alpha = 0f;
        // The hit is reported only if the target still exists when the flight ends.
        goExplo.SetActive(true);
        if (null != attackObjectInfo.go_Target)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }



		while ( null != goExplo )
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
