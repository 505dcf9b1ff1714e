/*
 * This is the bullet fired by Skill_A_221045. Its spawner sets posTarget, posExplotion and
 * attackObjectInfoList, then isInit, which Start polls. The bullet flies to posTarget in 0.45
 * seconds with an accelerating ease. It then hands every listed entry whose target still exists to
 * that target's BattleUnitCtr. The two explosion children are parked far off-screen and are moved
 * only onto hit targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Model;

public class Skill_A_O_221045 : MonoBehaviour
{
	public bool isInit;
	public List< AttackObjectInfo > attackObjectInfoList { get; set; }
	public Vector3 posTarget { get; set; }

	GameObject goFire;
	UISprite sprBullet;
	ParticleSystem parEffect;

	GameObject goExplo1;
	GameObject goExplo2;
	public Vector3[] posExplotion = new Vector3[2];
	UnityEngine.Transform tranUiRoot;

	void Awake()
	{
		tranUiRoot = GameObject.Find( "UIRoot" ).transform;
		goFire = transform.FindChild("Sub1").gameObject;
		sprBullet = transform.FindChild("Sub2").GetComponent<UISprite>();
		parEffect = transform.FindChild("Sub3").GetComponent<ParticleSystem>();

		goExplo1 = transform.FindChild("Sub4").gameObject;
		goExplo2 = transform.FindChild("Sub5").gameObject;

		// Parked 1000 units up, so an explosion whose slot is never filled is enabled out of
		// sight.
		goExplo1.transform.position = Vector3.up * 1000f; // 사라짐
		goExplo2.transform.position = Vector3.up * 1000f; // 사라짐

		goFire.SetActive(false);
		sprBullet.alpha = 0f;
		parEffect.gameObject.SetActive( false );
		goExplo1.SetActive( false );
		goExplo2.SetActive( false );
	}
	
	IEnumerator Start ()
	{
		while(!isInit) {
			yield return null;
		}
		
		// Detached to the UI root so the muzzle fire stays where the shot began.
		goFire.transform.parent = tranUiRoot;
		goFire.SetActive(true);
		
		float angle = Common.ContAngle( transform.position, posTarget );
		sprBullet.transform.localRotation = Quaternion.Euler( new Vector3( 0f, 0f, angle ) );

		// Degrees are turned into radians (Mathf.Deg2Rad per degree); for angle 45 the rotation is
		// 320 degrees, about 5.585.
		parEffect.startRotation = Mathf.Deg2Rad * ( 365f - angle );
		
		TweenParms parms = new TweenParms();
		parms.Prop( "position", posTarget );
		parms.Ease( EaseType.EaseInQuart );
		Tweener tweener = HOTween.To( transform, 0.45f, parms );
		
		sprBullet.alpha = 1f;
		parEffect.gameObject.SetActive( true );
		
		while(!tweener.isComplete) yield return null;
		
		sprBullet.alpha = 0f;
		parEffect.enableEmission = false;
		// The trail stops emitting and is detached with a lifetime of its startLifetime, so its
		// live particles fade after this object is gone.
		parEffect.transform.parent = tranUiRoot;
		parEffect.gameObject.AddComponent< PrefabLifeTime >().pfLifeTime = parEffect.startLifetime;
		
		int cnt = 0;

		if( attackObjectInfoList != null ) {
			for(int i = 0; i < attackObjectInfoList.Count; i ++ ) {
				AttackObjectInfo aoi = attackObjectInfoList[i];
				
				if( aoi.go_Target != null) {
					aoi.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(aoi);
					
					// cnt counts every entry, hit or not, so only the first entry in the list can
					// place goExplo1 and each later live one moves goExplo2. With three live
					// targets, only the first and the last get an explosion.
					if(cnt == 0) {
						goExplo1.transform.position = aoi.go_Target.transform.position;
					} else {
						goExplo2.transform.position = aoi.go_Target.transform.position;
					}
				}

				cnt ++;
			}
		}
		
		goExplo1.SetActive( true );
		goExplo2.SetActive( true );

		// Only goExplo1 is awaited; the wait ends when it is destroyed or when gameplay ends.
		while( goExplo1 != null ) {
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) break;
			yield return null;
		}

		Destroy( gameObject );
	}
}
