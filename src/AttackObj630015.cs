/*
 * Fires a projectile with a rotated muzzle effect toward the target and reports the hit. Start
 * waits for aoi, moves Fire onto the UI root and aims the Sub and Bullet particles. It tweens the
 * object to the target in 0.3 s, stops bullet emission and calls AttackObjectReceived. After the
 * explosion, it restores the particle settings and puts Fire back under this object.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class AttackObj630015 : MonoBehaviour {
	
	Transform tranUIRoot; 		//대상의 UIRoot
	GameObject goFire;			//발사 이펙트
	HTSpriteSheet sheetFire;
	GameObject goBullet;		//탄
	GameObject goExplo;			//피격시 폭발 이펙트
	
	void Awake()
	{
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		
		goFire = transform.FindChild("Fire").gameObject;
		sheetFire = goFire.transform.FindChild("Sub").GetComponent<HTSpriteSheet>();
		
		goBullet = transform.FindChild("Bullet").gameObject;
		goExplo = transform.FindChild("Explo").gameObject;
		goBullet.SetActive(false);
	}
	
	public Model.AttackObjectInfo aoi { get; set; }
	
	IEnumerator Start()
	{
		while( aoi == null ) { yield return null; }
		
		goFire.transform.parent = tranUIRoot;
		transform.parent = tranUIRoot;
		
		
		Vector3 targetPos = aoi.go_Target.transform.position + aoi.tfAttackRandPos;
		float angle = Common.ContAngle2(transform.position, targetPos);			
		goFire.transform.localRotation = Quaternion.Euler(new Vector3(0, 0 , angle));			
		// The += adds to the preset Sub rotation. The reset after impact writes -PI/2 back, so
		// repeated shots do not pile up. Starting from -PI/2, an angle of 90 gives -PI.
		goFire.transform.FindChild("Sub").gameObject.particleSystem.startRotation += -angle * Mathf.Deg2Rad;
		goBullet.particleSystem.startRotation = -angle * Mathf.Deg2Rad;
		
		goFire.transform.FindChild("Sub").gameObject.particleSystem.Play();
		
		Tweener tr1 = HOTween.To(transform, 0.3f,
			new TweenParms().Prop("position", targetPos)
				.Ease(EaseType.Linear));				
		
		goBullet.SetActive(true);
		
		while( !tr1.isComplete )
		{
			yield return null;
		}
		
		goBullet.particleSystem.enableEmission = false;
		
		aoi.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(aoi);
		goExplo.particleSystem.Play();
		
		while( goExplo.particleSystem.isPlaying )
		{
			yield return null;
		}		
		
		this.gameObject.SetActive(false);
		this.gameObject.transform.position = aoi.go_Attacker.transform.position;
		
		goFire.transform.FindChild("Sub").gameObject.particleSystem.startRotation = -Mathf.PI / 2.0f;
		// Re-enabling emission undoes the stop at impact, leaving the bullet as it was before
		// Start ran.
		goBullet.particleSystem.enableEmission = true;
		
		goFire.transform.parent = this.transform;
		goFire.transform.localPosition = Vector3.zero;
		
		Destroy(this);
	}
}
