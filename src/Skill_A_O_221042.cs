/*
 * Flies one bullet, rotated to face its entry's target, and on arrival hands the entry to the
 * target's BattleUnitCtr before showing the explosion. The caller sets attackObjectInfo and
 * turretNumber, then sets isReady, which Start polls each frame. If the target is already gone at
 * release, nothing is fired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Model;

public class Skill_A_O_221042 : MonoBehaviour
{
	public bool isReady;
	public AttackObjectInfo attackObjectInfo;
	public TURRET_NUMBER turretNumber;

	GameObject goExplosion;
	UISprite sprBullet;

	void Awake()
	{
		sprBullet = transform.FindChild("Sub1").GetComponent<UISprite>();
		goExplosion = transform.FindChild("Sub2").gameObject;
		sprBullet.alpha = 0f;
		goExplosion.SetActive(false);
	}
	
	IEnumerator Start ()
	{
		while( !isReady ) // 준비될때까지 대기
			yield return null;
		if( attackObjectInfo.go_Target == null) {
			Destroy( gameObject );
			yield break;
		}

		BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
		// Aims at the target plus the entry's random offset, so repeated shots spread around the
		// unit.
		Vector3 targetPos = attackObjectInfo.go_Target.transform.position + attackObjectInfo.tfAttackRandPos;
		float angle = Common.ContAngle2( transform.position, targetPos );
		sprBullet.transform.rotation = Quaternion.Euler( new Vector3( 0f, 0f, angle ) );

		TweenParms parms = new TweenParms();
		TweenParms parms2 = new TweenParms();
		parms.Ease( EaseType.Linear );
		parms2.Ease( EaseType.Linear );
		parms.Prop( "position", targetPos );
		parms2.Prop( "alpha", 1f );
		parms2.Delay( 0.05f );

		Tweener tweener = HOTween.To( transform, 0.15f, parms );
		HOTween.To( sprBullet, 0.01f, parms2 );

		while(!tweener.isComplete) yield return null;

		// targetBuc was taken before the flight; Unity's null comparison also catches a target
		// destroyed meanwhile.
		if( attackObjectInfo != null && targetBuc != null )
			targetBuc.AttackObjectReceived(attackObjectInfo);

		// Only the main gun shakes the camera.
		if(turretNumber == TURRET_NUMBER.MAINGUN)
			BattleDataManager.Ins.battleManager.shakeCamera.DoShake(0.02f);

		sprBullet.alpha = 0f;
		goExplosion.SetActive(true);

		// This wait has no gameplay-state exit; it ends only when the explosion child is
		// destroyed.
		while( goExplosion != null ) {
			yield return null;
		}
		
		Destroy( gameObject );
	}
}
