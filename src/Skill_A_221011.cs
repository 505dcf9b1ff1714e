/*
 * Fires a burst of bullets at a target, flashing a muzzle sprite for each shot, then waits for the
 * bullets to finish before removing itself. Every bullet gets a Skill_A_O_221011 that shares this
 * object's attackObjectInfo, and each bullet is tracked in go_bulletList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Model;
using State;

public class Skill_A_221011 : MonoBehaviour
{
	public AttackObjectInfo attackObjectInfo { get; set; }
	UISprite sprGunfire;
	
	public List<GameObject> go_bulletList = new List<GameObject>();
	
	void Awake()
	{
		sprGunfire = transform.FindChild("Sub1").GetComponent<UISprite>();
		sprGunfire.alpha = 0;
	}
	
	IEnumerator Start()
	{ 
		// Polls every frame until both attackObjectInfo and its target are set, since aiming needs
		// the target's position.
		while(attackObjectInfo == null || attackObjectInfo.go_Target == null){ yield return null; }
		
		if (attackObjectInfo.go_Attacker == null) 
		{
			Destroy(gameObject);
			yield break;
		}
		else
		{
			if (attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>().unitLife == UNIT_LIFE.DEAD) { Destroy(gameObject); yield break; }
		}
		
		BattleUnitCtr attackerBuc = attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>();
		
		float angle = Common.ContAngle(transform.position, attackObjectInfo.go_Target.transform.position);
		sprGunfire.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
		
		TweenParms parms = new TweenParms();
		parms.Prop("alpha", 0f);
		
		for(int i = 0; i < attackObjectInfo.shot_cnt; i++)
		{
			GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221011) as GameObject;
			go.transform.parent = transform;
			go_bulletList.Add(go);
			
			go.transform.localScale = Vector3.one * 1.4f;
			
			// reaction
			StartCoroutine (attackerBuc.battleUnitReaction.SkillReactionFor221017() );
			
			// Shots alternate above and below the spawn point: even i at local y +30, odd i at
			// -30, so shots 0, 1, 2 sit at +30, -30, +30.
			if (i % 2 == 0)
			{ go.transform.localPosition = Vector3.up * 30; }
			else
			{
				go.transform.localPosition = Vector3.down * 30;
			}
			
			sprGunfire.transform.position = go.transform.position;
			sprGunfire.alpha = 1;
			
			Tweener tw = HOTween.To(sprGunfire, 0.1f,parms);
			
			Skill_A_O_221011 sao = go.AddComponent<Skill_A_O_221011>();
			sao.attackObjectInfo = attackObjectInfo;
			
			
			// Waiting for the 0.1 s fade spaces the shots, so the next bullet spawns only after
			// the previous flash is gone.
			while(!tw.isComplete) { yield return null; }
		}
		
		int cnt = 0;
		while(true)
		{
			if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)  break;
			
			for(int i=0;i<go_bulletList.Count;i++)
			{
				GameObject goBullet = go_bulletList[i];	
				// Unity reports a destroyed bullet as null; the loop ends when nine entries read
				// as null or the battle leaves GAMEPLAY.
				if (goBullet == null) cnt++;
			}
			
			if (cnt == 9) 
			{
				break;
			}
			else
			{
				cnt = 0;
				yield return null;
			}
		}
		
		Destroy(gameObject);
	}
}
