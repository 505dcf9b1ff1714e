/*
 * Fires one chain per target from this object. Each chain grows toward its target, shows a hit
 * effect and then retracts. At each hit it spawns a Skill_A_O_224012 that reports the damage.
 * ShootChain coroutines run in parallel, and each adds to finishCnt when it ends. Start destroys
 * the object once that count equals the number of targets, or at once if the list is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class Skill_A_224012 : MonoBehaviour 
{
	public List<Model.AttackObjectInfo> attackObjectInfoList { get; set; }

	/// <summary>
	/// Shared by all ShootChain coroutines and compared against the target count in Start.
	/// </summary>
	int finishCnt = 0;


	/// <summary>
	/// Six preset chain slots; the target at index i uses slot Sub(i+1), so this supports at most
	/// six targets.
	/// </summary>
	GameObject[] goChain = new GameObject[6];
	UISprite[] sprChain= new UISprite[6];
	GameObject[] goHitPoint = new GameObject[6];
	GameObject[] goExplo = new GameObject[6];

	const string chainName1 = "224012chain1";
	const string chainName2 = "224012chain2";

	void Awake()
	{
		Transform t = this.transform;

		goChain [0] = t.FindChild ("Sub1").gameObject;
		goChain [1] = t.FindChild ("Sub2").gameObject;
		goChain [2] = t.FindChild ("Sub3").gameObject;
		goChain [3] = t.FindChild ("Sub4").gameObject;
		goChain [4] = t.FindChild ("Sub5").gameObject;
		goChain [5] = t.FindChild ("Sub6").gameObject;

		for (int i = 0; i < goChain.Length; i++) 
		{
			sprChain[i] = goChain [i].transform.FindChild ("Chain").GetComponent<UISprite> ();
			goHitPoint [i] = goChain [i].transform.FindChild ("Hold").gameObject;
			goExplo [i] = goChain [i].transform.FindChild ("HitEffect").gameObject;
			// Chains stay hidden until their ShootChain aims and activates them.
			goChain [i].SetActive (false);
		}

	}

	IEnumerator Start()
	{
		while (attackObjectInfoList == null)
		{
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				Destroy(gameObject);
				yield break;
			}
			yield return null;
		}

		for (int i = 0; i < attackObjectInfoList.Count; i++) 
		{
			StartCoroutine(ShootChain(attackObjectInfoList[i], i));
		}

		while (finishCnt != attackObjectInfoList.Count)
			yield return null;

		Destroy (gameObject);
	}

	IEnumerator ShootChain(Model.AttackObjectInfo aoi, int cnt)
	{
		// Waits one frame before reading positions.
		yield return null;

		GameObject targetChain = goChain [cnt];
		UISprite chain = sprChain [cnt];
		GameObject hitPoint = goHitPoint [cnt];
		GameObject explo = goExplo [cnt];


		float angle = Common.ContAngle2 (transform.position, aoi.go_Target.transform.position);

		targetChain.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, angle));
		
		// Turns world distance into widget width at 388 per unit; a distance of 0.5 gives width
		// 194.
		float range = (aoi.go_Target.transform.position - transform.position).magnitude * 388;
		
		chain.width = 30;
		
		hitPoint.transform.position = aoi.go_Target.transform.position;
		explo.transform.position = aoi.go_Target.transform.position;
		
		targetChain.SetActive (true);
		hitPoint.SetActive (false);
		
		// Extends from the width of 30 set above to the full range, easing in so the chain speeds
		// up toward the target.
		Tweener t = HOTween.To (chain, 0.3f, new TweenParms ().Prop ("width", (int)range).Ease (EaseType.EaseInQuint));
		
		while (!t.isComplete)
			yield return null;
		
		// If the target died during the extension, this chain still counts as finished so Start
		// can end.
		if (aoi.go_Target == null)
		{
			targetChain.SetActive (false);
			finishCnt++;
			yield break;
		}

		// The pivot switches to the right edge so shrinking to 0 keeps that edge fixed while the
		// chain retracts.
		chain.pivot = UIWidget.Pivot.Right;
		t = HOTween.To (chain, 0.3f, new TweenParms ().Prop ("width", 0));
		
		// The explosion is re-parented onto the target so it follows that unit.
		explo.transform.parent = aoi.go_Target.transform;
		explo.transform.localPosition = Vector3.zero;
		explo.transform.localScale = Vector3.one;

		explo.particleSystem.Emit(1);
		

		chain.spriteName = chainName2;
		hitPoint.SetActive (true);
		
		GameObject go = Instantiate (RaidBossSkillPrefabManager.Ins.PF_Skill_A_O_224012) as GameObject;
		
		go.transform.parent = aoi.go_Target.transform;
		go.transform.position = aoi.go_Target.transform.position;
		go.transform.localScale = Vector3.one;
		
		Skill_A_O_224012 sao = go.AddComponent<Skill_A_O_224012> ();
		sao.attackObjectInfo = aoi;
		// Zeroes the random offset so the hit lands on the target's own position.
		sao.attackObjectInfo.tfAttackRandPos = Vector3.zero;


		while (!t.isComplete)
			yield return null;


		// The chain counts as finished only after the spawned hit object has destroyed itself or
		// gameplay ends.
		while (go != null)
		{
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;

			yield return null;
		}

		finishCnt++;
		print ("finishCnt = " + finishCnt);
	}
}
