/*
 * Moves a projectile from its spawn point to the target in battle and reports the hit. Awake
 * caches the Fire, Bullet and Explo children. Start waits for aoi, moves the object onto the UI
 * root and aims the particles. It then tweens the object to the target in 0.3 s and calls the
 * target's AttackObjectReceived. When the explosion has finished, it puts the object back,
 * inactive, under the attacker and removes this component.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class AttackObj630011 : MonoBehaviour {
	
	Transform tranUIRoot; 		//대상의 UIRoot
	GameObject goFire;			//발사 이펙트
	GameObject goBullet;		//탄
	GameObject goExplo;			//피격시 폭발 이펙트
	
	void Awake()
	{
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		
		goFire = transform.FindChild("Fire").gameObject;		
		goBullet = transform.FindChild("Bullet").gameObject;		
		goExplo = transform.FindChild("Explo").gameObject;		
		
		goBullet.SetActive(false);
	}
	
	public Model.AttackObjectInfo aoi { get; set; }
	
	IEnumerator Start()
	{
		while( aoi == null ) { yield return null; }
		
		// Fire is moved onto the UI root so the muzzle flash stays where it was emitted while this
		// object travels to the target.
		goFire.transform.parent = tranUIRoot;
		transform.parent = tranUIRoot;
		
		if( aoi.go_Attacker.GetComponent<BattleUnitCtr>().unitTeam == State.UNIT_TEAM.P1 )
		{
			goFire.particleSystem.startRotation = 0.0f;
		}
		else
		{
			// Attackers that are not on team P1 turn the muzzle effect by PI radians, which is 180
			// degrees.
			goFire.particleSystem.startRotation = Mathf.PI;
		}
		
		Vector3 targetPos = aoi.go_Target.transform.position + aoi.tfAttackRandPos;
		float angle = Common.ContAngle2(transform.position, targetPos);
		
		goBullet.particleSystem.startRotation = -angle * Mathf.Deg2Rad;
		
		goFire.particleSystem.Emit(1);
		
		Tweener tr1 = HOTween.To(transform, 0.3f, new TweenParms()
			.Prop("position", targetPos)
				.Ease(EaseType.Linear));
		
		goBullet.SetActive(true);
		
		while( !tr1.isComplete )
		{
			yield return null;
		}
		aoi.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(aoi);
		goExplo.particleSystem.Play();
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_ARMS_940116));

		while( goExplo.particleSystem.isPlaying )
		{
			yield return null;
		}
		
		
		this.gameObject.SetActive(false);
		transform.parent = aoi.go_Attacker.transform;
		transform.position = aoi.go_Attacker.transform.position;
		
		goFire.transform.parent = this.transform;
		goFire.transform.localPosition = Vector3.zero;
		
		Destroy(this);	
	}
}
