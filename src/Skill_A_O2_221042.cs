/*
 * Flies a bullet sprite to targetPosition plus randPosition in 0.15 seconds, then shakes the
 * camera and shows the explosion child. It deals no damage. The caller must set both positions
 * before setting isReady, because Start reads them as soon as it sees the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Model;

public class Skill_A_O2_221042 : MonoBehaviour
{
	public bool isReady { get; set; }
	public Vector3 targetPosition { get; set; }
	public Vector3 randPosition { get; set; }
	
	GameObject goExplosion;
	UISprite sprBullet;

	void Awake()
	{
		isReady = false;
		sprBullet = transform.FindChild("Sub1").GetComponent<UISprite>();
		goExplosion = transform.FindChild("Sub2").gameObject;
		sprBullet.alpha = 0f;
		goExplosion.SetActive(false);
	}
	
	IEnumerator Start ()
	{
		while( !isReady ) // 준비될때까지 대기
			yield return null;

		Vector3 targetPos = targetPosition + randPosition;
		float angle = Common.ContAngle2( transform.position, targetPos );
		sprBullet.transform.rotation = Quaternion.Euler( new Vector3( 0f, 0f, angle ) );

		TweenParms parms = new TweenParms();
		TweenParms parms2 = new TweenParms();
		parms.Ease( EaseType.Linear );
		parms2.Ease( EaseType.Linear );
		parms.Prop( "position", targetPos );
		parms2.Prop( "alpha", 1f );
		// The sprite stays transparent for 0.05 seconds, then appears over 0.01 seconds, so it
		// shows just after leaving the muzzle.
		parms2.Delay( 0.05f );

		Tweener tweener = HOTween.To( transform, 0.15f, parms );
		HOTween.To( sprBullet, 0.01f, parms2 );

		while(!tweener.isComplete) yield return null;

		BattleDataManager.Ins.battleManager.shakeCamera.DoShake(0.02f);
		sprBullet.alpha = 0f;
		goExplosion.SetActive(true);

		// Waits until the explosion child has destroyed itself, or stops early when gameplay ends.
		while( goExplosion != null ) {
			if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY ) break;
			yield return null;
		}
		Destroy( gameObject );
	}
}
