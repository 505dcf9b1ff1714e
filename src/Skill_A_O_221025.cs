/*
 * Fires a single projectile for the burst skill. It aims its particle bullet at the target plus a
 * random offset, tweens there linearly in 0.3 s, stops emission and reports the hit to the
 * target's BattleUnitCtr. It then emits one hit particle and destroys itself when that particle
 * stops playing or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Model;
using State;

public class Skill_A_O_221025 : MonoBehaviour
{
	public AttackObjectInfo attackObjectInfo { get; set; }
	GameObject goBullet;
	GameObject goHitEffect;

	void Awake()
	{
		goBullet = transform.FindChild("bullet").gameObject;
		goHitEffect = transform.FindChild("explo").gameObject;
		goBullet.SetActive(false);
		goHitEffect.SetActive(false);
	}

	// Use this for initialization
	IEnumerator Start()
	{
		while(attackObjectInfo == null)
		{
			yield return null;
		}

		if(attackObjectInfo.go_Target == null)
		{
			Destroy(gameObject);
			yield break;
		}

		Vector3 rndPos = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.2f, 0.2f), 0);
		Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
		
		float angle = Common.ContAngle2(transform.position, targetPos);
		// ContAngle2's result is treated as degrees: it is negated and converted to radians
		// because the particle start rotation expects radians.
		goBullet.particleSystem.startRotation = -angle * Mathf.Deg2Rad;
		attackObjectInfo.tfAttackRandPos = rndPos;

		goBullet.SetActive(true);
		Tweener tweener = HOTween.To(transform, 0.3f, new TweenParms().Prop("position", targetPos).Ease(EaseType.Linear));
		goHitEffect.SetActive(true);
		while(!tweener.isComplete)
			yield return null;
		
		goBullet.particleSystem.enableEmission = false;
		
		if(attackObjectInfo.go_Target != null)
		{			
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}

		goHitEffect.SetActive(true);
		goHitEffect.particleSystem.Emit(1);
		while(goHitEffect.particleSystem.isPlaying)
		{
			if(BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
				break;
			yield return null;
		}
		
		Destroy(gameObject);
	}
}
