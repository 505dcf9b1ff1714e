/*
 * Plays a gunship strafing skill. It waits for a list of attack infos, then flies one of two child
 * gunships in from off-screen on the side facing the target. While the ship jitters, it spawns a
 * Skill_A_O_221024 hit object for every info on every shot, then flies the ship away. The first
 * info supplies the attacker check, the target side and the shot count for the whole run. It
 * destroys itself once every hit object is gone, or once gameplay ends, and after the exit tween
 * has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using State;
using Model;

public class Skill_A_221024 : MonoBehaviour
{
	/// <summary>
	/// The spawner assigns this after instantiation; Start polls until it is non-null and gives up
	/// if the battle leaves GAMEPLAY first.
	/// </summary>
	public List<AttackObjectInfo> attackObjectInfoList { get; set; }
	Transform tranUIRoot;
	GameObject gunShip1P, gunShip2P;

	void Awake()
	{
		// Both gunships are hidden here, so only the one Start picks for the target's side ever
		// becomes visible.
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		gunShip1P = transform.FindChild("Gunship_1P").gameObject;
		gunShip2P = transform.FindChild("Gunship_2P").gameObject;
		gunShip1P.SetActive(false);
		gunShip2P.SetActive(false);
	}

	// Use this for initialization
	IEnumerator Start()
	{
		while (attackObjectInfoList == null)
		{
			if(BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
			{
				Destroy(gameObject);
				yield break;
			}
			yield return null;
		}

		if(attackObjectInfoList[0].go_Attacker == null)
		{
			Destroy(gameObject);
			yield break;
		}

		// A dead attacker cancels the skill before anything is shown.
		if(attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == UNIT_LIFE.DEAD)
		{
			Destroy(gameObject);
			yield break;
		}

		transform.parent = tranUIRoot;

		int shootCnt = attackObjectInfoList[0].shot_cnt;
		BattleUnitCtr targetBUC = attackObjectInfoList[0].go_Target.GetComponent<BattleUnitCtr>();

		GameObject goGunShip;
		UISprite sprFireEffect;
		Vector3 gunshipPos;
		Vector3 gunShipEscapePos;
		// When the target is on P2, the 1P ship starts 1000 units left, flies to x = -150 and
		// later exits toward (1000, 500); otherwise every offset is mirrored.
		if(targetBUC.unitTeam == UNIT_TEAM.P2)
		{
			transform.localPosition = Vector3.left * 1000;
			goGunShip = gunShip1P;
			goGunShip.SetActive(true);
			sprFireEffect = gunShip1P.transform.FindChild("FireEffect").GetComponent<UISprite>();
			sprFireEffect.alpha = 0;
			gunshipPos = Vector3.left * 150;
			gunShipEscapePos = Vector3.right * 1000 + Vector3.up * 500;
		}
		else
		{
			transform.localPosition = Vector3.right * 1000;
			goGunShip = gunShip2P;
			goGunShip.SetActive(true);
			sprFireEffect = gunShip2P.transform.FindChild("FireEffect").GetComponent<UISprite>();
			sprFireEffect.alpha = 0;
			gunshipPos = Vector3.right * 150;
			gunShipEscapePos = Vector3.left * 1000 + Vector3.up * 500;
		}

		// Scale shrinks from 2x back to its current value while the ship moves in; both tweens
		// take 0.7 s, but only the move tween is awaited.
		HOTween.From(transform, 0.7f, new TweenParms().Prop("localScale", Vector3.one * 2));
		Tweener tweener = HOTween.To(transform, 0.7f, new TweenParms().Prop("localPosition", gunshipPos));
		while (!tweener.isComplete)
			yield return null;

		if(targetBUC.unitTeam == UNIT_TEAM.P2)
			HOTween.To(transform, 0.5f, new TweenParms().Prop("localRotation", Quaternion.Euler(new Vector3(0,0,-5))));
		else
			HOTween.To(transform, 0.5f, new TweenParms().Prop("localRotation", Quaternion.Euler(new Vector3(0,0,5))));
		
		List<GameObject> goBulletList = new List<GameObject>();
		// A relative 2-unit nudge that yoyos forever gives a firing jitter; it keeps running until
		// the Kill after the volley.
		if(targetBUC.unitTeam == UNIT_TEAM.P2)
			tweener = HOTween.To(transform, 0.055f, new TweenParms().Prop("localPosition", Vector3.left * 2 + Vector3.up, true).Loops(-1, LoopType.YoyoInverse));
		else
			tweener = HOTween.To(transform, 0.055f, new TweenParms().Prop("localPosition", Vector3.right * 2 + Vector3.up, true).Loops(-1, LoopType.YoyoInverse));
		// Bullets spawn one every 0.13 s, cycling through every info on each shot. For example,
		// shot_cnt 2 with 3 infos gives 6 bullets over about 0.78 s, and each bullet flashes the
		// muzzle sprite from alpha 1 back to 0.
		for(int i = 0; i < shootCnt; i++)
		{
			for(int j = 0; j < attackObjectInfoList.Count; j++)
			{
				if(PrefabManager.Ins.PF_Skill_A_O_221024 == null)
					break;
				
				AttackObjectInfo aoi = attackObjectInfoList[j];
				HOTween.From(sprFireEffect, 0.1f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear));
				GameObject goBullet = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221024) as GameObject;
				goBullet.transform.parent = tranUIRoot;
				goBullet.transform.position = aoi.go_Target.transform.position;
				goBullet.transform.localScale = Vector3.one;
				goBullet.AddComponent<Skill_A_O_221024>().attackObjectInfo = aoi;
				goBulletList.Add(goBullet);
				yield return new WaitForSeconds(0.13f);
			}
		}
		tweener.Kill();

		tweener = HOTween.To(transform, 1.5f, new TweenParms().Prop("localPosition", gunShipEscapePos));

		// Destroyed objects compare equal to null in Unity, so this loop ends once every spawned
		// bullet has removed itself, or at once if none were spawned.
		while(true)
		{
			if(BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
				break;
			
			int cnt = 0;
			for(int i = 0; i < goBulletList.Count; i++)
			{
				GameObject go = goBulletList[i];
				if(go == null)
					cnt++;
			}
			
			if(cnt == goBulletList.Count)
				break;

			yield return null;
		}
		
		while(!tweener.isComplete)
			yield return null;

		Destroy(gameObject);
	}
}
