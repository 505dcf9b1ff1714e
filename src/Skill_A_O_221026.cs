/*
 * Plays the hit effect that Skill_A_221026 spawns under the target. Awake caches three slash
 * sequences and an explosion group of five children, all hidden. Start reveals the slashes one by
 * one, each preceded by a 0.1 s white-out and followed by a camera shake. After 0.3 s more it
 * shows the explosion, reports the hit and shakes again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Model;
using State;

public class Skill_A_O_221026 : MonoBehaviour
{
	public AttackObjectInfo attackObjectInfo{ get; set; }
	GameObject exploSequence, exSeq1, exSeq2, exSeq3, exSeq4, exSeq5;
	List<GameObject> slashSequence = new List<GameObject>();
	
	void Awake()
	{
		slashSequence.Add(transform.FindChild("Sub1").FindChild("Sequence1").gameObject);
		slashSequence.Add(transform.FindChild("Sub1").FindChild("Sequence2").gameObject);
		slashSequence.Add(transform.FindChild("Sub1").FindChild("Sequence3").gameObject);
		
		exploSequence = transform.FindChild("Sub2").gameObject;
		exSeq1 = exploSequence.transform.FindChild("explo1").gameObject;
		exSeq2 = exploSequence.transform.FindChild("explo2").gameObject;
		exSeq3 = exploSequence.transform.FindChild("explo3").gameObject;
		exSeq4 = exploSequence.transform.FindChild("explo4").gameObject;
		exSeq5 = exploSequence.transform.FindChild("explo5").gameObject;
		
		for(int i = 0; i < slashSequence.Count; i++)
		{
			slashSequence[i].SetActive(false);
		}
		exploSequence.SetActive(false);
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
		
		BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
		
		// For a P2 target the first two slashes swap, so they play in the order 2, 1, 3 instead of
		// 1, 2, 3.
		if(targetBuc.unitTeam == UNIT_TEAM.P2)
		{
			GameObject tmp = slashSequence[1];
			slashSequence[1] = slashSequence[0];
			slashSequence[0] = tmp;
		}
		
		for(int i = 0; i < slashSequence.Count; i++)
		{
			GameObject slash = slashSequence[i];

			BattleDataManager.Ins.battleManager.cameraLookAndScaleControll.WhiteOut(0.1f);

			yield return new WaitForSeconds(0.1f);
			BattleDataManager.Ins.battleManager.shakeCamera.DoShake(0.02f);
			slash.SetActive(true);

			yield return new WaitForSeconds(0.15f);
		}
		
		// Each slash costs 0.25 s, so the explosion appears about 0.75 + 0.3 = 1.05 s after the
		// slash loop begins.
		yield return new WaitForSeconds(0.3f);
		exploSequence.SetActive(true);
		
		BattleUnitCtr buc = null;
		if(attackObjectInfo.go_Target != null)
		{
			buc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
		}

		if(buc != null)
		{
			buc.AttackObjectReceived(attackObjectInfo);
		}
		
		BattleDataManager.Ins.battleManager.shakeCamera.DoShake(0.02f);
		
		// Loops while any of the five explosion children still exists; destroyed children compare
		// equal to null.
		while(exSeq1 != null || exSeq2 != null || exSeq3 != null || exSeq4 != null || exSeq5 != null)
		{
			if(BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
				break;
			yield return null;
		}
		
		Destroy(gameObject);
	}
}
