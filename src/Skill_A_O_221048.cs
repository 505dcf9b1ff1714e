/*
 * Fires one of three bullet variants at a single target. bulletType selects the matching muzzle
 * effect, bullet sprite and explosion, so it must be 0, 1 or 2. Start waits for attackObjectInfo
 * and shows the muzzle effect. It then tweens this object to a jittered target point in 0.15 s,
 * swaps the bullet for the explosion, and applies the hit. The object destroys itself after the
 * explosion is gone or the battle ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

using Model;

public class Skill_A_O_221048 : MonoBehaviour 
{
	public AttackObjectInfo attackObjectInfo{ get;set; }
	
	public int bulletType{ get;set; }
	
	private const string BULLET_SPRITE_NAME1 = "221053bullet1";
	private const string BULLET_SPRITE_NAME2 = "221053bullet2";
	private const string BULLET_SPRITE_NAME3 = "221053bullet2";
	
	private Transform tranUIRoot;
	
	/// <summary>
	/// The three arrays below are filled in the same order, so one bulletType index picks a
	/// matching set from each.
	/// </summary>
	private UISprite[] sprBullet = new UISprite[3];
	private GameObject[] goExplo = new GameObject[3];
	
	private GameObject[] fireEffect = new GameObject[3];
	
	void Awake()
	{
		tranUIRoot = GameObject.Find("UIRoot").transform;
		
		goExplo[0] = transform.FindChild("Sub1").FindChild("Explo1").gameObject;
		goExplo[1] = transform.FindChild("Sub1").FindChild("Explo2").gameObject;
		goExplo[2] = transform.FindChild("Sub1").FindChild("Explo3").gameObject;
		
		sprBullet[0] = transform.FindChild("Sub2").FindChild("Bullet1").GetComponent<UISprite>();
		sprBullet[1] = transform.FindChild("Sub2").FindChild("Bullet2").GetComponent<UISprite>();
		sprBullet[2] = transform.FindChild("Sub2").FindChild("Bullet3").GetComponent<UISprite>();
		
		fireEffect[0] = transform.FindChild("Sub3").FindChild("Sequence1").gameObject;
		fireEffect[1] = transform.FindChild("Sub3").FindChild("Sequence2").gameObject;
		fireEffect[2] = transform.FindChild("Sub3").FindChild("Sequence3").gameObject;
		
		
		// Every variant starts hidden; only the chosen one is shown later.
		for(int i=0; i<3; i++)
		{
			goExplo[i].SetActive(false);
			sprBullet[i].alpha = 0f;
			fireEffect[i].SetActive(false);
		}
	}
	
	
	//  IEnumerator Start 
	IEnumerator Start () 
	{
		#region Wait Loop
		while(attackObjectInfo == null)
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
				Destroy(gameObject);
				yield break;
			}
			yield return null;
		}
		#endregion
		
		// The muzzle effect is moved under UIRoot so it stays in place while this object flies
		// off, and survives when it is destroyed.
		fireEffect[bulletType].transform.parent = tranUIRoot;
		fireEffect[bulletType].SetActive(true);
		
		yield return new WaitForSeconds(0.05f);
		
		// The jitter is up to ±0.1 in x and ±0.2 in y.
		Vector3 rndPos = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f),UnityEngine.Random.Range(-0.2f, 0.2f), 0);
		if(attackObjectInfo.go_Target == null)
		{
			Destroy(gameObject);
			yield break;
		}
		Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
		
		// The same offset is stored on the attack info so that it travels with the info into
		// AttackObjectReceived.
		attackObjectInfo.tfAttackRandPos = rndPos;
		
		// The sprite's z angle comes from Common.ContAngle, applied between the current position
		// and the jittered target.
		sprBullet[bulletType].transform.localRotation = Quaternion.Euler(new Vector3(0,0,Common.ContAngle(gameObject.transform.position, targetPos)));
		
		
		TweenParms parms = new TweenParms();
		parms.Prop("position",targetPos);
		
		// The tween moves the world position. The target point is fixed at launch, so a target
		// that moves during the 0.15 s is not followed.
		Holoville.HOTween.Tweener tweener = HOTween.To(gameObject.transform, 0.15f, parms);
		sprBullet[bulletType].alpha = 1f;
		
		while(!tweener.isComplete)
		{
			yield return null;
		}
		
		sprBullet[bulletType].alpha = 0f;
		goExplo[bulletType].SetActive(true);
		
		// The target is checked again because it can be destroyed while the bullet is in flight.
		if(attackObjectInfo.go_Target != null)
		{
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		
		#region Wait Loop
        // Waits for the chosen explosion to destroy itself, or stops early if the battle leaves
        // GAMEPLAY.
        while (goExplo[bulletType] != null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) break;
            yield return null;
        }
		#endregion
		
		Destroy(gameObject);
	}
}
