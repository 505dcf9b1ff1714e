/*
 * Lobs one projectile at its entry's target. The root moves straight to the target in 1.5 seconds
 * while the bullet child rises 400 local units, falls back and spins, so the path reads as an arc.
 * On arrival it hands the entry to the target's BattleUnitCtr, shows the explosion and shakes the
 * camera. Finally the tail is detached to outlive this object, and the fire effect is destroyed.
 * Start polls until the spawner assigns attackObjectInfo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Model;

public class Skill_A_O_221044 : MonoBehaviour
{
	public AttackObjectInfo attackObjectInfo { get; set; }
	
	UnityEngine.Transform tranUIRoot;

	GameObject goExlposion;
	GameObject goBullet;
	GameObject goTail;
	GameObject goFire;

	ParticleSystem parFire;

	/// <summary>
	/// Total flight time in seconds; the rise and the fall each take half (0.75 s), so the peak
	/// comes midway.
	/// </summary>
	float aniEndTime = 1.5f;
	
	void Awake()
	{
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;

		goBullet = transform.FindChild("Sub1").gameObject;
		goExlposion = transform.FindChild("Sub2").gameObject;
		goTail = transform.FindChild("Sub1").FindChild("Tail").gameObject;
		goFire = transform.FindChild("Fire").gameObject;
		parFire = transform.FindChild("Fire").FindChild("Sub").particleSystem;

		goExlposion.SetActive(false);
	}
	
	IEnumerator Start ()
	{
		while( attackObjectInfo == null ) { // 초기화 될때 까지 기다림
			yield return null;
		}
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY || attackObjectInfo.go_Target == null) {
			Destroy( gameObject );
			yield break;
		}

		BattleUnitCtr buc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
		if( buc.unitTeam == State.UNIT_TEAM.P1 ) {
			goBullet.transform.localRotation = Quaternion.Euler( new Vector3( 0f, 0f, -45f ) ); // 탄 방향 변경
			goFire.transform.localRotation = Quaternion.Euler( new Vector3( 0f, 0f, 45f ) ); // 탄 방향 변경
			parFire.startRotation = 45f * Mathf.Deg2Rad; // 불꽃 방향 변경
			// Moved under the UI root so the fire stays at the launch point instead of travelling
			// with the projectile.
			goFire.transform.parent = tranUIRoot;
		} else {
			goBullet.transform.localRotation = Quaternion.Euler( new Vector3( 0f, 0f, -45f ) ); // 탄 방향 변경
			goFire.transform.localRotation = Quaternion.Euler( new Vector3( 0f, 0f, 45f ) ); // 탄 방향 변경
			parFire.startRotation = -45f * Mathf.Deg2Rad;
			goFire.transform.parent = tranUIRoot;
		}
		// A single fire particle is emitted at launch.
		parFire.Emit(1);
		TweenParms parm = new TweenParms();
		TweenParms parm2 = new TweenParms();
		TweenParms parm3 = new TweenParms();
		TweenParms parm4 = new TweenParms();
		
		parm.Prop("position", attackObjectInfo.go_Target.transform.position);
		parm.Ease(EaseType.Linear);
		
		if( buc.unitTeam == State.UNIT_TEAM.P1 ) {
			// The spin direction depends on the target's team: +155 degrees against P1, -155
			// otherwise.
			parm2.Prop("localRotation",new Vector3(0f, 0f, 155f));
		} else {
			parm2.Prop("localRotation",new Vector3(0f, 0f, -155f));
		}

		Tweener tweener = HOTween.To(transform,aniEndTime,parm);
		HOTween.To(goBullet.transform,aniEndTime,parm2);
		goBullet.particleSystem.enableEmission = true;

		parm3.Prop("localPosition",Vector3.up * 400);
		parm3.Ease(EaseType.EaseOutCubic);
		
		parm4.Prop("localPosition",Vector3.zero);
		parm4.Ease(EaseType.EaseInCubic);
		
		SequenceParms seqParm = new SequenceParms();
		Sequence seq = new Sequence(seqParm);
		// EaseOutCubic up and then EaseInCubic down slows the bullet near the top and speeds it
		// toward landing.
		seq.Append(HOTween.To(goBullet.transform,aniEndTime * 0.5f,parm3));
		seq.Append(HOTween.To(goBullet.transform,aniEndTime * 0.5f,parm4));
		seq.Play();
		
		while(!tweener.isComplete) yield return null;
		
		goExlposion.SetActive(true);
		goBullet.particleSystem.enableEmission = false;
		
		// Checked again because the target may have died during the flight.
		if( attackObjectInfo.go_Target != null) {
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		
		BattleDataManager.Ins.battleManager.shakeCamera.DoShake(0.02f);
		while( goExlposion != null ) { // 폭발 에니메이션이 끝날때까지 대기
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) break;
			yield return null;
		}

		// The tail gets a PrefabLifeTime equal to its emitter's maxEnergy and is unparented. This
		// keeps it from being destroyed with this object while its particles fade.
		PrefabLifeTime plt = goTail.AddComponent<PrefabLifeTime>();
		plt.pfLifeTime = goTail.GetComponent<ParticleEmitter>().maxEnergy;
		goTail.transform.parent = null;
		Destroy( goFire );
		Destroy( gameObject );
	}
}
