/*
 * Runs a raid boss volley that grows in, fires three rounds of bullets from two animated shooter
 * sprites, then shrinks and waits. It waits until its target list is assigned, and it is destroyed
 * if the battle leaves gameplay before then. Each bullet is a Skill_A_O_224011 that gets one
 * target's info and reports the hit itself. The object destroys itself once every spawned bullet
 * is gone or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;


public class Skill_A_224011 : MonoBehaviour
{
	public bool isUsePlayer { get; set; }
	public List<Model.AttackObjectInfo> attackObjectInfoList { get; set; }
	

	Transform _transform;
	UISprite sprShooter1;
	UISprite sprShooter2;
	ParticleSystem effect1;
	ParticleSystem effect2;
	bool isAnimation;

	/// <summary>
	/// Frame names for the shooter flip-book; CoStartShooterAnimation cycles through indices 0 to
	/// 8.
	/// </summary>
	string[] spriteAniName = new string[9];

	void Awake()
	{
		_transform = transform;

		spriteAniName[0] = "1";
		spriteAniName[1] = "2";
		spriteAniName[2] = "3";
		spriteAniName[3] = "4";
		spriteAniName[4] = "5";
		spriteAniName[5] = "6";
		spriteAniName[6] = "7";
		spriteAniName[7] = "8";
		spriteAniName[8] = "9";


		sprShooter1 = transform.FindChild("Shooter1").GetComponent<UISprite>();
		sprShooter2 = transform.FindChild("Shooter2").GetComponent<UISprite>();

		effect1 = sprShooter1.transform.FindChild ("Effect").particleSystem;
		effect2 = sprShooter2.transform.FindChild ("Effect").particleSystem;

		// Starts at zero scale so nothing shows until the grow tween in Start runs.
		_transform.localScale = Vector3.zero;
	}

	IEnumerator Start ()
	{
		while (attackObjectInfoList == null) {
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
				Destroy (gameObject);
				yield return null;
			}
			yield return null;
		}

		// Player-side use tilts the two shooters to different angles.
		if (isUsePlayer) {
			sprShooter1.transform.localEulerAngles = new Vector3 (0, 0, 35);
			sprShooter2.transform.localEulerAngles = new Vector3 (0, 0, 25);
		}

		// The flip-book animation starts through OnStart when this grow tween begins, not when the
		// object is created.
		Tweener t = HOTween.To (_transform, 0.25f, new TweenParms().Prop("localScale" , Vector3.one * 0.75f).Ease(EaseType.Linear).OnStart(StartShooterAnimation));
		while (!t.isComplete)
			yield return null;

		// Relative yoyo bob of 10 units; the 0.1 s delay on the second shooter keeps the pair out
		// of step.
		HOTween.To (sprShooter1.transform, 1f, new TweenParms ().Prop ("localPosition", Vector3.up * 10, true).Loops (-1, LoopType.Yoyo));
		HOTween.To (sprShooter2.transform, 1f, new TweenParms ().Prop ("localPosition", Vector3.up * 10, true).Delay(0.1f).Loops (-1, LoopType.Yoyo));
		
		List<GameObject> attackList = new List<GameObject> ();

		// Three rounds over every target, shot 0.09 s apart, with even indices from Shooter1 and
		// odd ones from Shooter2. For example, 4 targets give 12 bullets over about 1.08 s.
		for (int cnt = 0; cnt < 3; cnt++) {
			for (int i = 0; i < attackObjectInfoList.Count; i++) {
				Model.AttackObjectInfo aoi = attackObjectInfoList [i];

				GameObject go = Instantiate (RaidBossSkillPrefabManager.Ins.PF_Skill_A_O_224011) as GameObject;
				go.transform.parent = aoi.go_Target.transform;

				if (i % 2 == 0) 
				{
					go.transform.position = sprShooter1.transform.position;
				} else {
					go.transform.position = sprShooter2.transform.position;
				}				
				go.transform.localScale = Vector3.one;

				go.AddComponent<Skill_A_O_224011> ().attackObjectInfo = aoi;
				attackList.Add (go);

				yield return new WaitForSeconds (0.09f);
			}
		}

		effect1.Stop ();
		effect2.Stop ();

		t = HOTween.To (_transform, 0.25f, new TweenParms().Prop("localScale" , Vector3.zero).Ease(EaseType.Linear));
		while (!t.isComplete)
			yield return null;


		// Unity's null check is true for destroyed objects, so this ends once every bullet has
		// destroyed itself, or when gameplay ends.
		while (true) {
			
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;

			int cnt = 0;
			for (int i = 0; i < attackList.Count; i++)
			{
				GameObject attack = attackList[i];
				if (attack == null)
					cnt++;
			}

			if (cnt == attackList.Count)
				break;

			yield return null;
		}

		Destroy (gameObject);

	}

	void StartShooterAnimation()
	{
		isAnimation = true;
		StartCoroutine(CoStartShooterAnimation());
	}

	IEnumerator CoStartShooterAnimation()
	{
		int cnt1 = 0;
		// Shooter2 starts three frames ahead. Both counters wrap from 8 back to 0, so Shooter2
		// runs 3…8, 0, 1, 2.
		int cnt2 = 3;
		while(isAnimation)
		{
			sprShooter1.spriteName = spriteAniName[cnt1];
			sprShooter2.spriteName = spriteAniName[cnt2];
			
			yield return new WaitForSeconds(0.0333f);

			if (cnt1 == 8)
				cnt1 = 0;
			else
				cnt1++;


			if (cnt2 == 8)
				cnt2 = 0;
			else
				cnt2++;	
		}
	}
}
