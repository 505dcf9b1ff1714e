/*
 * Self-sacrifice skill: the attacker's current HP is cut to a fraction, then a Skill_A_O_223010
 * effect is spawned on each target. It waits for a non-empty attackObjectInfoList and plays the
 * "Sub1" activation effect until it is destroyed. It then shows "Sub2", changes the HP of the
 * first entry's attacker, and waits for Sub2 to be destroyed. Finally it spawns effects 0.2
 * seconds apart and destroys itself when all are gone or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.SqliteClient;
using Holoville.HOTween;
using Model;

public class Skill_A_223010 : MonoBehaviour {
	
	public List<AttackObjectInfo> attackObjectInfoList;
	/// <summary>
	/// Multiplier input: the attacker's curhp is set to curhp × (1 − hpDownRatio), so 0.25 leaves
	/// 75% of current HP.
	/// </summary>
	public float hpDownRatio;
	
	GameObject goSkillActiveEffect;
	GameObject goSkillMarkEffect;
	
	void Awake()
	{
		goSkillActiveEffect = transform.FindChild("Sub1").gameObject;
		goSkillMarkEffect = transform.FindChild("Sub2").gameObject;
		goSkillActiveEffect.SetActive(false);
		goSkillMarkEffect.SetActive(false);
	}
	
	IEnumerator Start()
	{
		while (attackObjectInfoList == null || attackObjectInfoList.Count == 0)
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				Destroy (this.gameObject);
				yield break;
			}
			
			yield return null;
		}	
		
		BattleUnitCtr attackerBuc = attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>();
		
		if(attackerBuc.unitLife == State.UNIT_LIFE.DEAD){
			Destroy (gameObject);
			yield break;
		}
		
		goSkillActiveEffect.SetActive(true);
		
		while (goSkillActiveEffect != null) 
		{
			
			yield return null;
		}
		
		goSkillMarkEffect.SetActive(true);
		
		// Example: curhp 800 and hpDownRatio 0.25 give 600; any result below 1 is raised to 1.
		float hpDown = attackerBuc._cardInfo.curhp * (1 - hpDownRatio);
		if(hpDown < 1){
			hpDown = 1;	
		}
		
		/* Damage By Self */
		AttackObjectInfo aoiDot = new AttackObjectInfo();
		aoiDot.atk = hpDown;
		aoiDot.displayValue = (int)hpDown;
		aoiDot.attackType = State.ATTACK_TYPE.NORMAL;
		aoiDot.cri = 0;
		aoiDot.shot_cnt = 1;
		
		attackerBuc.ShowDotDamageForHUD(aoiDot);
		
		// The same value shown above as damage becomes the new curhp; the second clamp keeps it at
		// least 1, so this step never brings the attacker to zero.
		attackerBuc._cardInfo.curhp = hpDown;
		if(attackerBuc._cardInfo.curhp < 1){
			attackerBuc._cardInfo.curhp = 1;	
		}
		
		while (goSkillMarkEffect != null) 
		{
			
			yield return null;
		}
		
		List<GameObject> effectList = new List<GameObject>();
		
		/* HP Up */
		for (int i = 0; i < attackObjectInfoList.Count; i++) 
		{
			AttackObjectInfo aoi = attackObjectInfoList[i];
			
			GameObject go = Instantiate (PrefabManager.Ins.PF_Skill_A_O_223010) as GameObject;
			go.transform.parent = aoi.go_Target.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			Skill_A_O_223010 sao = go.AddComponent<Skill_A_O_223010>();
			sao.attackObjectInfo = aoi;
			
			effectList.Add(go);
			
			yield return new WaitForSeconds(0.2f);	
			
		}
		// Counted across frames: the else branch resets it whenever some effect is still alive, so
		// the loop breaks only when a single pass finds every effect destroyed.
		int endEffecCnt = 0;
		
		while (true) 
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				break;
			}
			
			
			for (int i = 0; i < effectList.Count; i++) 
			{
				GameObject go = effectList[i];
				
				if(go == null){
					endEffecCnt++;	
				}
			}
			
			if(endEffecCnt == effectList.Count){
				break;	
			}
			else{
				endEffecCnt = 0;	
			}
			
			yield return null;
		}
		
		
		Destroy (gameObject);
		
	}
	
}
