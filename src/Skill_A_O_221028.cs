/*
 * Projectile used by the Skill_A_221028 volley. It flies linearly from its spawn point to a
 * randomly offset point on its target in 0.25s, and releases its case particle at caseOrigin. On
 * arrival it shows its explosion, reports the hit to the target's BattleUnitCtr, and shakes the
 * camera. It destroys itself after the explosion object is gone.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween ;
using Model ;
using System.Collections.Generic ;

public class Skill_A_O_221028 : MonoBehaviour
{
    #region INTERFACE
	public AttackObjectInfo attackObjectInfo { get ; set ; }
    public Vector3 caseOrigin = new Vector3();
    #endregion

    #region COMPONENT
    UISprite sprBullet ;
    GameObject goExplo ;
    GameObject goCase;
    Transform tranUIRoot ;
    #endregion

    #region MEMBER
    #endregion


	#region MONO
    void Awake()
    { 
        // The UI root is found by name. Start reparents both the projectile and the case under it,
        // which detaches them from the spawner's transform.
        tranUIRoot = GameObject.Find ( "UIRoot").transform ;
        goExplo = this.transform. FindChild ("Sub2").gameObject ; 
        sprBullet =this.transform. FindChild ("Sub1").GetComponent<UISprite>() ; 
        goCase = this.transform.FindChild("Sub3").gameObject;


        // The bullet sprite, explosion and case all start hidden until Start runs.
        sprBullet.alpha =0f;
        goExplo.SetActive ( false);
        goCase.SetActive(false);
    }

	IEnumerator Start ()
	{		
		// This wait has no battle-state check, so an unset attackObjectInfo keeps the projectile
		// waiting.
		while ( null == attackObjectInfo )
		{
			yield return null ;
		}

		if ( null == attackObjectInfo.go_Target )
		{
			Destroy ( this.gameObject);
			yield break ;
		}
 
		
        this.transform.parent = tranUIRoot ;

        goCase.transform.position = caseOrigin;
        goCase.transform.parent = tranUIRoot;
        // The case is given a PrefabLifeTime equal to its particle system's startLifetime.
        goCase.AddComponent<PrefabLifeTime>().pfLifeTime = goCase.GetComponent<ParticleSystem>().startLifetime;
        goCase.SetActive(true);

        // The hit point is jittered by up to 0.1 in x and 0.2 in y. The offset is stored in
        // tfAttackRandPos on the shared AttackObjectInfo.
        Vector3 rndPos = new Vector3(Random.Range(-0.10f, 0.10f), Random.Range(-0.20f, 0.20f), 0);

        
        Vector3 targetPos = attackObjectInfo.go_Target.transform.position  +rndPos;
        attackObjectInfo.tfAttackRandPos = rndPos;
        // The sprite is turned to face the target using the angle from Common.ContAngle2.
        sprBullet.transform.localRotation = Quaternion.Euler(  new Vector3(0,0,Common.ContAngle2(this.gameObject.transform.position , targetPos)));

		TweenParms parms = new TweenParms () ;
		parms.Prop ( "position" , targetPos) ;
		parms.Ease ( EaseType.Linear );

		Tweener hotBullet = HOTween.To ( this.gameObject.transform ,
		                              0.25f ,
		                              parms
		                              );

        // The same parms object is reused: NewProp swaps the position property for alpha 1. This
        // makes the sprite fade in over 0.01s after a 0.01s delay while it flies.
        parms.NewProp("alpha", 1f);
        parms.Delay(0.01f);
        HOTween.To(sprBullet,
                     0.01f,
                     parms);
		while ( ! hotBullet.isComplete )
		{
			yield return null ;
		}
        // On arrival, the bullet is hidden and replaced by the explosion. The hit is reported only
        // if the target still exists.
        sprBullet.alpha = 0f;
        goExplo.SetActive(true);
        if (null != attackObjectInfo.go_Target)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        BattleDataManager.Ins.battleManager.shakeCamera.DoShakeFor221017();


		// The projectile outlives the hit until goExplo is destroyed.
		while ( null != goExplo )
		{
			yield return null ;
		}

		Destroy( this.gameObject ) ;
	}
    #endregion
    #region SUB
    #endregion
}
