/*
 * Plays one per-target effect and then applies the attack. Awake caches four children by name.
 * Start waits for attackObjectInfo, emits one Icon particle, and waits until it stops. It then
 * checks the target's attribute against 130302. On a match, it emits Explo1, Explo2 and Drill,
 * waits on Explo1 and Drill, and calls AttackObjectReceived with attackObjectInfo. Every path ends
 * by destroying this object, which the spawning skill polls for.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;
using State;

public class Skill_A_O_223028 : MonoBehaviour {
	GameObject goIcon;
	GameObject goDrill;
	GameObject goExplo1;
	GameObject goExplo2;
	
	public AttackObjectInfo attackObjectInfo { get; set; }
	
	void Awake() {
		goIcon = transform.FindChild("Icon").gameObject;
		goDrill = transform.FindChild("Drill").gameObject;
		goExplo1 = transform.FindChild("Explo1").gameObject;
		goExplo2 = transform.FindChild("Explo2").gameObject;
	}
	
	IEnumerator Start() {
		while (attackObjectInfo == null) {
			yield return null;
		}
		
		// The battle state is checked once here. The particle waits below do not recheck it.
		if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY) {
			Destroy(this.gameObject);
			yield break;
		}
		
		BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
		
		goIcon.particleSystem.Emit(1);
		while (goIcon.particleSystem.isPlaying) {
			yield return null;
		}
		
		// A target without attribute 130302 sees only the icon and receives no attack.
		if (targetBuc._cardInfo.attribute != 130302) {
			Destroy(this.gameObject);
			yield break;
		}
		
		goExplo1.particleSystem.Emit(1);
		goExplo2.particleSystem.Emit(1);
		goDrill.particleSystem.Emit(1);
		
		// Only Explo1 and Drill are polled. Explo2 may still be playing when the hit is applied.
		while (goExplo1.particleSystem.isPlaying || goDrill.particleSystem.isPlaying) {
			yield return null;
		}
		
		targetBuc.AttackObjectReceived(attackObjectInfo);
		
		Destroy(this.gameObject);
	}
}
