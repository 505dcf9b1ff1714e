/*
 * Moves a particle trail to the target in 0.5 s at constant speed, with no aiming. It reports the
 * hit through the target's BattleUnitCtr and plays the explosion. When the explosion stops, it
 * sends the object, inactive, back to the attacker.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class AttackObj630014 : MonoBehaviour {
	
	Transform tranUIRoot;
	GameObject goBullet;
	GameObject goExplo;
	
	void Awake()
	{
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		goBullet = transform.FindChild("Bullet").gameObject;
		goExplo = transform.FindChild("Explo").gameObject;
		goBullet.SetActive(false);
		// Emission is switched on here and off at impact, so the trail stops spawning particles
		// while the explosion plays.
		goBullet.particleSystem.enableEmission = true;
	}
	
	public Model.AttackObjectInfo aoi { get; set; }
	
	IEnumerator Start()
	{
		while( aoi == null ) { yield return null; }
		transform.parent = tranUIRoot;
		
		goBullet.SetActive(true);
		
		Vector3 targetPos = aoi.go_Target.transform.position + aoi.tfAttackRandPos;
		Tweener tr1 = HOTween.To(transform, 0.5f,
			new TweenParms().Prop("position", targetPos)
				.Ease(EaseType.Linear));
		
		while( !tr1.isComplete )
		{
			yield return null;
		}
		
		goBullet.GetComponent<ParticleSystem>().enableEmission = false;
		
		aoi.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(aoi);
		goExplo.particleSystem.Play();
		
		while( goExplo.particleSystem.isPlaying )
		{
			yield return null;
		}
		
		this.gameObject.SetActive(false);
		transform.parent = aoi.go_Attacker.transform;
		gameObject.transform.position = aoi.go_Attacker.transform.position;
		
		
		// Destroy(this) removes only this script, so the GameObject stays inactive under the
		// attacker.
		Destroy(this);
	}
}
