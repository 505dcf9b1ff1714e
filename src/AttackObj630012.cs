/*
 * Sends a bullet from its spawn point to the target and reports the hit. Start waits for aoi and
 * turns the whole object toward the target. It tweens the object there in 0.5 s with EaseInQuint,
 * hides the bullet and calls AttackObjectReceived. Once the explosion has finished, it returns the
 * object, inactive, to the attacker.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class AttackObj630012 : MonoBehaviour {
	
	Transform tranUIRoot; 		//대상의 UIRoot
	GameObject goBullet;		//탄
	GameObject goExplo;			//피격시 폭발 이펙트
	
	void Awake()
	{
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		goBullet = transform.FindChild("Bullet").gameObject;
		goExplo = transform.FindChild("Explo").gameObject;			
		
		goBullet.SetActive(false);
	}
	
	public Model.AttackObjectInfo aoi { get; set; }
	
	IEnumerator Start()
	{
		while( aoi == null ) { yield return null; }
		
		transform.parent = tranUIRoot;
		
		Vector3 targetPos = aoi.go_Target.transform.position + aoi.tfAttackRandPos;
		float angle = Common.ContAngle2(transform.position, targetPos);
		
		// Here the transform itself is rotated by the angle in degrees, rather than the particle
		// start rotation being set.
		transform.localRotation = Quaternion.Euler(0, 0, angle);
		
		Tweener tr1 = HOTween.To(transform, 0.5f, new TweenParms()
			.Prop("position", targetPos)
				.Ease(EaseType.EaseInQuint));
		
		goBullet.SetActive(true);
		
		while( !tr1.isComplete )
		{
			yield return null;
		}
		goBullet.SetActive(false);
		
		aoi.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(aoi);
		goExplo.particleSystem.Play();
		
		while( goExplo.particleSystem.isPlaying )
		{
			yield return null;
		}
		
		this.gameObject.SetActive(false);
		transform.parent = aoi.go_Attacker.transform;
		transform.position = aoi.go_Attacker.transform.position;
		
		Destroy(this);	
	}
}
