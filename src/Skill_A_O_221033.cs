using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class Skill_A_O_221033 : MonoBehaviour
{
	/// <summary>
	/// UI root taken from the battle background manager in Awake; Start later reparents this effect
	/// under it.
	/// </summary>
	Transform tranUIRoot;

	public Model.AttackObjectInfo attackObjectInfo { get; set; }

	GameObject[] goSwordEffect = new GameObject[3];
	GameObject[] goExplo = new GameObject[3];
	GameObject[] goFlySword = new GameObject[3];
	GameObject[] goHitSword = new GameObject[3];

	/// <summary>
	/// Count of finished sword explosions; SwordExplosion increments it and Start's loop reads it
	/// to time damage and destruction.
	/// </summary>
	int _exploCnt;

	Vector3[] movingPos = new Vector3[3];
	Vector3[] randomPos = new Vector3[3];

	void Awake()
	{
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		// The three swords are found by child name, so the prefab must contain Sword1 to Sword3,
		// each with Explo, Begin and Hit children.
		goSwordEffect[0] = transform.FindChild("Sword1").gameObject;
		goSwordEffect[1] = transform.FindChild("Sword2").gameObject;
		goSwordEffect[2] = transform.FindChild("Sword3").gameObject;
		for (int i = 0; i < 3; i++) {
			goExplo[i] = goSwordEffect[i].transform.FindChild("Explo").gameObject;
			goFlySword[i] = goSwordEffect[i].transform.FindChild("Begin").gameObject;
			goHitSword[i] = goSwordEffect[i].transform.FindChild("Hit").gameObject;
			goExplo[i].SetActive(false);
			goHitSword[i].SetActive(false);
		}
		// x:pos y:720 + sword 길이 
		movingPos[0] = Vector3.left * 500 + Vector3.up * 750;
		movingPos[1] = Vector3.up * 750;
		movingPos[2] = Vector3.right * 500 + Vector3.up * 750;
		for (int i = 0; i < 3; i++) {
			goSwordEffect[i].transform.localPosition = movingPos[i];
			// Each sword gets its own small random offset; the same offset is used for aiming in
			// Start and for the tween target, so the facing matches the flight path.
			randomPos[i] = new Vector3(UnityEngine.Random.Range(-0.2f,0.2f),UnityEngine.Random.Range(-0.15f,0.15f),0);
		}
		
	}

	IEnumerator Start()
	{
		// attackObjectInfo is assigned from outside after creation, so Start polls once per frame
		// until it is set.
		while (attackObjectInfo == null) {
			yield return null;
		}
		if(attackObjectInfo.go_Target == null) {
			Destroy(gameObject);
			yield break;
		}
		transform.parent = tranUIRoot;
		for (int i = 0; i < goSwordEffect.Length; i++) {
			float angle = Common.ContAngle2(goSwordEffect[i].transform.position, attackObjectInfo.go_Target.transform.position + randomPos[i]);
			goSwordEffect[i].transform.localRotation = Quaternion.Euler(0, 0, angle);
			ParticleSystem ps = goSwordEffect[i].transform.FindChild("Begin").GetComponent<ParticleSystem>();
			// The particle start rotation is in radians, so the sword's degree angle is converted
			// and negated before use.
			ps.startRotation = -angle * Mathf.Deg2Rad;
			ps = goSwordEffect[i].transform.FindChild("Hit").GetComponent<ParticleSystem>();
			ps.startRotation = -angle * Mathf.Deg2Rad;
		}
		Dictionary<int, GameObject> goShootOrderDic = new Dictionary<int, GameObject>();
		goShootOrderDic.Add(1, goSwordEffect[1]); // 중앙 검
		goShootOrderDic.Add(0, goSwordEffect[0]); // 왼쪽 검
		goShootOrderDic.Add(2, goSwordEffect[2]); // 오른쪽 검

		foreach (KeyValuePair<int, GameObject> shootSword in goShootOrderDic) {
			// Each sword tweens for one second to the target plus its offset, and the key passed
			// to OnComplete tells SwordHitEffect which sword landed.
			HOTween.To(shootSword.Value.transform, 1, new TweenParms().Prop("position", attackObjectInfo.go_Target.transform.position + randomPos[shootSword.Key]).Delay(0.1f).Ease(EaseType.EaseInBack).OnComplete(SwordHitEffect, shootSword.Key));
			yield return new WaitForSeconds(0.15f);
		}
		bool isDamaged = false;
		while (true) {
			// If the battle leaves gameplay, the loop exits and the object is destroyed, with no
			// damage if no explosion has finished yet.
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)// 전투종료
				break;
			if (_exploCnt == 3) {
				yield return new WaitForSeconds(0.3f);
				break;
			}
			// Damage is applied once, when the first explosion finishes.
			if(_exploCnt == 1 && !isDamaged) {
				isDamaged = true;
				if (attackObjectInfo.go_Target != null) {
					attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
				}
			}
			yield return null;
		}

		Destroy(gameObject);
	}
	
	void SwordHitEffect(TweenEvent data)
	{
		// data.parms holds the arguments given to OnComplete, so element 0 is the sword index.
		goFlySword[(int)((object[])data.parms)[0]].SetActive(false);
		goHitSword[(int)((object[])data.parms)[0]].SetActive(true);
		StartCoroutine(SwordExplosion((int)((object[])data.parms)[0], goHitSword[(int)((object[])data.parms)[0]]));
	}

	IEnumerator SwordExplosion(int swordNum, GameObject goExplosionSword)
	{
		goExplosionSword.SetActive(false);
		goExplo[swordNum].SetActive(true);
		// Waits until the explosion object compares equal to null, which Unity reports once it has
		// been destroyed.
		while (goExplo[swordNum] != null) {
			yield return null;
		}
		_exploCnt++;
	}
}
