/*
 * Launches a particle projectile that lobs onto the target, explodes and applies the hit, then
 * removes itself once the explosion is gone.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Model;
using State;

public class Skill_A_O_221006 : MonoBehaviour
{
	public AttackObjectInfo attackObjectInfo { get; set; }
	
	Transform tranUIRoot;
	GameObject goBullet;
	GameObject goBulletEffect;
	GameObject goExplo;
	
	
	void Awake()
	{
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		
		goBullet = transform.FindChild("Sub1").gameObject;
		goBulletEffect = transform.FindChild("Sub2").gameObject;
		goExplo = transform.FindChild("Sub3").gameObject;
		
		goBullet.SetActive(false);
		goBulletEffect.SetActive(false);
		goExplo.SetActive(false);
	}
	
	IEnumerator Start()
	{
		while(attackObjectInfo == null){ yield break; }
		if (attackObjectInfo.go_Target == null) 
		{
			Destroy(gameObject);
			yield break;
		}
		
		transform.parent = (tranUIRoot);
		
		goBullet.SetActive(true);
		goBulletEffect.SetActive(true);
		
	
		yield return new WaitForSeconds(0.3f);
		
		// The destination is the target's position when the tween is built, so a moving target is
		// not followed. With the 0.3 s wait and the 0.5 s delay, the hit lands about 1.6 s after
		// Start, and EaseInBack pulls back before rushing in.
		Tweener tw = HOTween.To(transform, 0.8f, 
			new TweenParms().Prop("position", attackObjectInfo.go_Target.transform.position).Delay(0.5f).Ease(EaseType.EaseInBack)
		);
		
		while(!tw.isComplete) { yield return null; }
		
		// Stopping emission prevents new particles while the ones already emitted play out.
		goBullet.GetComponent<ParticleEmitter>().emit = false;
		goBulletEffect.GetComponent<ParticleEmitter>().emit = false;
		goExplo.SetActive(true);
		
		if (attackObjectInfo.go_Target != null) { attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo); }
		// Unity reports a destroyed object as null, so this loop waits until the explosion has
		// been destroyed or the battle leaves GAMEPLAY.
		while (goExplo != null) { if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY) { break; } yield return null; }
		
		Destroy(gameObject);
	}
	
}
