/*
 * Shows a three-stage hit effect on a single target. Awake finds the Sequence1 to Sequence3
 * children, scatters the five Sequence2 sprites and hides all three stages. Start then plays the
 * stages on a timer, with a white-out, the damage call and a camera shake. It waits until both
 * Sequence3 sprites are gone before destroying itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Model;

public class Skill_A_O_221046 : MonoBehaviour
{
	/// <summary>
	/// Must be set by whoever spawns the effect before Start's first frame ends, because it is read
	/// after a single yield.
	/// </summary>
	public AttackObjectInfo attackObjectInfo{ get;set; }

	private GameObject goSequence1;
	private GameObject goSequence2;
	private GameObject goSequence3;
	
	private HTSpriteSheet seq2Sub1;
	private HTSpriteSheet seq2Sub2;
	private HTSpriteSheet seq2Sub3;
	private HTSpriteSheet seq2Sub4;
	private HTSpriteSheet seq2Sub5;
	
	private HTSpriteSheet seq3Sub1;
	private HTSpriteSheet seq3Sub2;
	
	private GameObject goSeq3Sub1;
	private GameObject goSeq3Sub2;
	
	
	void Awake()
	{
		goSequence1 = transform.FindChild("Sequence1").gameObject;
		goSequence2 = transform.FindChild("Sequence2").gameObject;
		goSequence3 = transform.FindChild("Sequence3").gameObject;
		
		
		seq2Sub1 = goSequence2.transform.FindChild("Sub1").GetComponent<HTSpriteSheet>();
		// Each burst sprite is moved by a random offset of up to 150 local units, so repeated
		// casts do not look identical.
		seq2Sub1.transform.localPosition += UnityEngine.Random.insideUnitSphere * 150f;
		seq2Sub2 = goSequence2.transform.FindChild("Sub2").GetComponent<HTSpriteSheet>();
		seq2Sub2.transform.localPosition += UnityEngine.Random.insideUnitSphere * 150f;
		seq2Sub3 = goSequence2.transform.FindChild("Sub3").GetComponent<HTSpriteSheet>();
		seq2Sub3.transform.localPosition += UnityEngine.Random.insideUnitSphere * 150f;
		seq2Sub4 = goSequence2.transform.FindChild("Sub4").GetComponent<HTSpriteSheet>();
		seq2Sub4.transform.localPosition += UnityEngine.Random.insideUnitSphere * 150f;
		seq2Sub5 = goSequence2.transform.FindChild("Sub5").GetComponent<HTSpriteSheet>();
		seq2Sub5.transform.localPosition += UnityEngine.Random.insideUnitSphere * 150f;
		
		seq3Sub1 = goSequence3.transform.FindChild("Sub1").GetComponent<HTSpriteSheet>();
		seq3Sub2 = goSequence3.transform.FindChild("Sub2").GetComponent<HTSpriteSheet>();
		goSeq3Sub1 = seq3Sub1.gameObject;
		goSeq3Sub2 = seq3Sub2.gameObject;
		
		// All three stages start hidden; Start switches them on in order.
		goSequence1.SetActive(false);
		goSequence2.SetActive(false);
		goSequence3.SetActive(false);
	}
	
	IEnumerator Start()
	{
		// Waits one frame so the spawner has time to assign attackObjectInfo after adding the
		// component.
		yield return null;

		if(attackObjectInfo.go_Target == null){
			Destroy(gameObject);
			yield break;
		}
		
		
		goSequence1.SetActive(true);
		BattleDataManager.Ins.battleManager.cameraLookAndScaleControll.WhiteOut(0.15f);
		
		// Sequence1 plays for 0.3 s before the hit; damage lands together with Sequence2, then
		// Sequence3 follows 0.2 s later.
		yield return new WaitForSeconds(0.3f);
		
		goSequence2.SetActive(true);
		
		BattleUnitCtr buc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
		if(buc != null)
		{
			// Damage is applied only when the target carries a BattleUnitCtr; otherwise only the
			// visuals play.
			buc.AttackObjectReceived(attackObjectInfo);
		}
		
		BattleDataManager.Ins.battleManager.shakeCamera.DoShake(0.02f);
		yield return new WaitForSeconds(0.2f);
		
		goSequence3.SetActive(true);

		#region Wait Loop
		// The Sequence3 sprites count as null once destroyed, so this waits for both to finish, or
		// stops early if the battle leaves GAMEPLAY.
		while(goSeq3Sub1 != null || goSeq3Sub2 != null)
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) break;
			yield return null;
		}
		#endregion
		
		Destroy(gameObject);
	}
}
