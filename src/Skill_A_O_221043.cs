/*
 * After a 0.15 second delay, shows a shot sprite and pushes it 500 local units down in 0.1
 * seconds. It then shows the explosion, hands attackObjectInfo to the target's BattleUnitCtr and
 * shakes the camera. attackObjectInfo must be set before the delay ends, as Start reads it right
 * after without polling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Model;

public class Skill_A_O_221043 : MonoBehaviour
{
	public AttackObjectInfo attackObjectInfo { get; set; }
	
	GameObject goShootObj;
	GameObject goExplosionObj;
	
	void Awake()
	{
		goShootObj = transform.FindChild("SprObj").gameObject;
		goExplosionObj = transform.FindChild("Expo").gameObject;
		goShootObj.SetActive(false);
		goExplosionObj.SetActive(false);
		// Turned 180 degrees so the sprite points along its downward flight.
		goShootObj.transform.localRotation = Quaternion.Euler( new Vector3( 0f, 0f, 180f ) );
	}
	
	IEnumerator Start ()
	{
		TweenParms parms = new TweenParms();
		
		yield return new WaitForSeconds(0.15f);
		goShootObj.SetActive(true);
		
		if( attackObjectInfo.go_Target == null) {
			Destroy( gameObject );
			yield return null;
		}
		
		parms.Prop("localPosition",
		           new Vector3(goShootObj.transform.localPosition.x, goShootObj.transform.localPosition.y - 500f, goShootObj.transform.localPosition.z));
		
		Tweener tweener = HOTween.To(goShootObj.transform, 0.1f, parms );
		while(!tweener.isComplete) yield return null; // 최종 이동될때 까지 대기
		goShootObj.SetActive(false);
		
		goExplosionObj.SetActive(true);
		// Checked again because the target may have died during the flight.
		if( attackObjectInfo.go_Target != null ) {
			BattleUnitCtr buc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
			if( buc != null ) {
				buc.AttackObjectReceived( attackObjectInfo );
			}
		}
		
		BattleDataManager.Ins.battleManager.shakeCamera.DoShakeFor221007();
		
		// Ends when the explosion child destroys itself or when gameplay ends.
		while( goExplosionObj != null ) { // 폭발 에니메이션이 끝날때까지 대기
			if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY ) break;
			yield return null;
		}
		
		Destroy( gameObject );
	}
}
