/*
 * Moves one bullet spawned by Skill_A_221011 from its spawn point to a randomly offset spot on the
 * target, then explodes and applies the hit. Once this object is destroyed, its entry in that
 * skill's go_bulletList reads as null.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Model;
using State;

public class Skill_A_O_221011 : MonoBehaviour
{
	public AttackObjectInfo attackObjectInfo { get; set; }
	
	UISprite sprBullet;
	GameObject goExplo;
	Transform tranUIRoot;
	
	void Awake()
	{
		tranUIRoot = GameObject.Find("UIRoot").transform;
		
		goExplo = transform.FindChild("Sub2").gameObject;
		sprBullet = transform.FindChild("Sub1").GetComponent<UISprite>();
		sprBullet.alpha = 0;
		
		goExplo.SetActive(false);
	}
	
	IEnumerator Start()
	{
		while(attackObjectInfo == null){ yield return null; }
		
		if (attackObjectInfo.go_Target == null) 
		{
			Destroy(gameObject);
			yield break;
		}
		
		// Reparenting to UIRoot detaches the bullet from the launcher, so destroying the launcher
		// does not destroy the bullet in flight.
		transform.parent = (tranUIRoot);
		
		Vector3 rndPos = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.2f, 0.2f), 0);
		Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
		attackObjectInfo.tfAttackRandPos = rndPos;
		
		sprBullet.transform.localRotation = Quaternion.Euler (new Vector3(0,0,Common.ContAngle( gameObject.transform.position, targetPos)));
		
		TweenParms parms = new TweenParms();
		parms.Prop("position", targetPos);
		parms.Ease (EaseType.Linear);
		
		// The bullet covers the whole distance in 0.15 s at constant speed.
		Tweener tw = HOTween.To(gameObject.transform, 0.15f, parms);

		// The same TweenParms is reused for the sprite with a new property. The sprite fades in
		// over 0.015 s, starting 0.04 s after launch.
		parms.NewProp("alpha", 1f);
		parms.Delay (0.04f);
		HOTween.To (sprBullet, 0.015f, parms );
		
		while(!tw.isComplete){ yield return null; }

		sprBullet.alpha = 0;
		// The hit and explosion come only after the movement tween completes, at the offset target
		// position.
		goExplo.SetActive(true);
		
		if (attackObjectInfo.go_Target != null) { attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo); }
		while (goExplo != null) { if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY) { break; } yield return null; }
		
		Destroy(gameObject);
	}
	
}
