/*
 * Plays a gunship skill sequence. The gunship slides in while a white sprite fades out, then a
 * rotating main-gun turret fires paired shots, and a parallel coroutine fires bursts from three
 * sub-guns. Awake caches child objects and resets their visuals. Start waits for
 * attackObjectInfoList to be assigned from outside, runs the whole sequence, then waits for every
 * main-gun projectile object to be gone before sliding the gunship back and destroying itself.
 * Shots with attack data get a Skill_A_O_221042 holding a new AttackObjectInfo scaled from the
 * source entry. Other shots get a Skill_A_O2_221042 aimed at a fixed board slot position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Model;
public class Skill_A_221042 : MonoBehaviour
{
	/// <summary>
	/// Assigned by another component after creation; Start polls it every frame until it is
	/// non-null. Entry 0 decides the attacker checks and the firing layout. Start may reverse the
	/// list when the first target is on team P1, and SubGunFire then sees the reversed order.
	/// </summary>
	public List<AttackObjectInfo> attackObjectInfoList;
	/// <summary>
	/// FirePoint sits under Sub2, so tranMainGunFirePoint.parent is the Sub2 transform that gets
	/// rotated to aim. Projectiles spawn at FirePoint's world position after each rotation.
	/// </summary>
	private Transform tranMainGunFirePoint;

	/// <summary>
	/// Four muzzle-flash objects, used two per target group as index i + 2 * targetCnt. With
	/// targetCnt 0 and 1 this gives indexes 0,1 then 2,3.
	/// </summary>
	private GameObject[] goMainGunFire = new GameObject[4];
	/// <summary>
	/// Three sub-gun flash sprites, picked in turn by i % 3 in SubGunFire.
	/// </summary>
	private UISprite[] sprSgFire = new UISprite[3];

	private UISprite sprGunship;
	private UISprite sprMainGun;
	private UISprite sprWhite;
	/// <summary>
	/// Its relativeOffset is tweened to slide the gunship. Awake sets (-0.15, 0), Start moves it to
	/// (0.25, -0.13), and the exit tween returns it to (-0.15, 0).
	/// </summary>
	private UIAnchor anchorGunship;
	private BattleBgManager bgm;

	/// <summary>
	/// Child paths are fixed. If any named child or component is absent, the chained FindChild or
	/// GetComponent result is null and the next member access throws.
	/// </summary>
	private void Awake() {
		bgm = BattleDataManager.Ins.battleManager.battleBgManager;

		tranMainGunFirePoint = transform.FindChild ("Sub2").FindChild ("FirePoint");
		goMainGunFire[0] = tranMainGunFirePoint.FindChild ("Fire1").gameObject;
		goMainGunFire[1] = tranMainGunFirePoint.FindChild ("Fire2").gameObject;
		goMainGunFire[2] = tranMainGunFirePoint.FindChild ("Fire3").gameObject;
		goMainGunFire[3] = tranMainGunFirePoint.FindChild ("Fire4").gameObject;

		// Each sub-gun lookup walks from the root again through Sub3.
		sprSgFire[0] = transform.FindChild("Sub3").FindChild("SubGun1").GetComponent<UISprite>();
		sprSgFire[1] = transform.FindChild("Sub3").FindChild("SubGun2").GetComponent<UISprite>();
		sprSgFire[2] = transform.FindChild("Sub3").FindChild("SubGun3").GetComponent<UISprite>();

		sprGunship = transform.FindChild ("Sub1").GetComponent<UISprite> ();
		sprMainGun = transform.FindChild ("Sub2").FindChild ("Gun").GetComponent<UISprite> ();
		sprWhite = transform.FindChild ("Sub4").GetComponent<UISprite> ();

		// Flashes stay hidden until the shot that uses them; each one is switched on once and
		// never switched off here.
		for (int i = 0; i < goMainGunFire.Length; i++) {
			GameObject go = goMainGunFire [i];
			go.SetActive (false);
		}
		// Sub-gun flashes start invisible; SubGunFire sets each to 1 and tweens it back to 0.
		sprSgFire[0].alpha = 0.0f;
		sprSgFire[1].alpha = 0.0f;
		sprSgFire[2].alpha = 0.0f;

		// sprWhite starts opaque. It fades to 0 during the slide-in and is tweened back toward 1
		// before the object is destroyed.
		sprGunship.alpha = 1.0f;
		sprMainGun.alpha = 1.0f;
		sprWhite.alpha = 1.0f;
	
		anchorGunship = GetComponent<UIAnchor> ();
		anchorGunship.relativeOffset = new Vector2 (-0.15f, 0f);
	}


	/// <summary>
	/// Runs as a coroutine, so every yield hands control back for a frame or a timed wait. The
	/// order is fixed: wait for data, validate the attacker, slide in, fire, wait for projectiles,
	/// slide out, self-destroy.
	/// </summary>
	private IEnumerator Start() {
		// If the battle leaves GAMEPLAY before the list arrives, the skill object removes itself
		// without showing anything.
		while (attackObjectInfoList == null) {
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
				Destroy (gameObject);
				yield break;
			}
			yield return null;
		}

		// Only entry 0's attacker is checked. A missing or dead attacker aborts before any tween
		// or projectile is created.
		if (attackObjectInfoList [0].go_Attacker == null) {
			Destroy (gameObject);
			yield break;
		}

		if (attackObjectInfoList [0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD) {
			Destroy (gameObject);
			yield break;
		}

		// Tracks only main-gun projectiles. Sub-gun projectiles are not added, so the final wait
		// ignores them.
		List<GameObject> bulletList = new List<GameObject>();

		// Single-target path. Besides the real target, it fires one pair of shots at a board slot
		// position picked from the target's team and lane, for four main-gun shots in total.
		if (attackObjectInfoList.Count == 1) {
			BattleUnitCtr targetBuc = attackObjectInfoList [0].go_Target.GetComponent<BattleUnitCtr>();
			if (targetBuc.unitTeam == State.UNIT_TEAM.P1) {
				attackObjectInfoList.Reverse ();
			}

			// parms1 is reused below; NewProp replaces the property list for the turret rotation
			// tweens.
			TweenParms parms1 = new TweenParms();
			parms1.Prop ("relativeOffset", new Vector2(0.25f, -0.13f));
			
			Tweener fTweener = HOTween.To (anchorGunship, 2f, parms1);
			// The white fade runs alongside the 2 s slide with the same duration, and only the
			// slide tweener is awaited.
			HOTween.To (sprWhite, 2f, new TweenParms().Prop ("alpha", 0f));

			while (!fTweener.isComplete) {
				yield return null;
			}
			sprMainGun.alpha = 1.0f;
			// Sub-gun fire starts now and runs on its own, overlapping the main-gun shots below.
			StartCoroutine (SubGunFire ());

			// For L1 lanes the slot index is the lane's number plus 2, so L1_1, L1_2, L1_3 map to
			// slots 3, 4, 5. For a P1 target the slot pair fires first, using flashes 0,1, and the
			// real target pair second, using flashes 2,3. For any other team the order is swapped
			// and the p2 slots are used.
			if (targetBuc.unitPosition == State.UNIT_POSITION.L1_1
				|| targetBuc.unitPosition == State.UNIT_POSITION.L1_2
				|| targetBuc.unitPosition == State.UNIT_POSITION.L1_3) {
				if (targetBuc.unitTeam == State.UNIT_TEAM.P1) {
					AttackObjectInfo aoi = attackObjectInfoList [0];
					int targetCnt = 0;

					// Stays Vector3.zero if unitPosition is not one of the three L1 values tested.
					Vector3 _1stPos = Vector3.zero;
					if (targetBuc.unitPosition == State.UNIT_POSITION.L1_1) {
						_1stPos = bgm.p1_Position[3].transform.position;
					} else if (targetBuc.unitPosition == State.UNIT_POSITION.L1_2) {
						_1stPos = bgm.p1_Position[4].transform.position;
					} else if (targetBuc.unitPosition == State.UNIT_POSITION.L1_3) {
						_1stPos = bgm.p1_Position[5].transform.position;
					}
					// Each pair aims at offsets (-0.1, -0.1, 0) then (0.1, 0.1, 0) around the aim
					// point, so the two shots land apart diagonally.
					for (int i = 0; i < 2; i++) {
						Vector3 rndPos = Vector3.zero;
						if (i == 0) {
							rndPos = new Vector3 (-0.1f, -0.1f, 0f);
						} else {
							rndPos = new Vector3 (0.1f, 0.1f, 0f);
						}
						// The angle from the turret pivot to the offset point becomes the z
						// rotation tweened over 0.2 s. The loop waits for it to finish so the
						// flash and spawn use the final barrel direction.
						float angle = Common.ContAngle2 (this.tranMainGunFirePoint.parent.position, _1stPos + rndPos);
						parms1.NewProp ("localEulerAngles", new Vector3 (0, 0, angle));
						fTweener = HOTween.To (this.tranMainGunFirePoint.parent, 0.2f, parms1);
						
						while (!fTweener.isComplete) {
							yield return null;
						}
						
						// The flash's rotation range is shifted by the turret's current z angle so
						// the sprite sheet lines up with the barrel. The += adds onto whatever
						// values the component already holds.
						HTSpriteSheet effect = goMainGunFire [i + 2 * targetCnt].GetComponent<HTSpriteSheet> ();
						effect.rotationStart += this.tranMainGunFirePoint.parent.localEulerAngles.z;
						effect.rotationEnd += this.tranMainGunFirePoint.parent.localEulerAngles.z;
						goMainGunFire[i + 2 * targetCnt].SetActive (true);
						
						// Both shot kinds use the same PF_Skill_A_O2_221042 prefab; only the
						// component added afterwards differs.
						GameObject go = Instantiate (PrefabManager.Ins.PF_Skill_A_O2_221042) as GameObject;			
						go.transform.parent = this.transform;
						go.transform.position = tranMainGunFirePoint.position;
						go.transform.localScale = Vector3.one;
						
						// Gets only a world position and offset, with no AttackObjectInfo, unlike
						// the shots aimed at the real target.
						Skill_A_O2_221042 sao = go.AddComponent<Skill_A_O2_221042>();
						sao.targetPosition = _1stPos;
						sao.randPosition = rndPos;
						sao.isReady = true;
						
						bulletList.Add (go);
						
						yield return new WaitForSeconds (0.05f);
					}
					// Moves to flash indexes 2 and 3 for the second pair.
					targetCnt++;
					for (int i = 0; i < 2; i++) {
						Vector3 rndPos = Vector3.zero;
						if (i == 0) {
							rndPos = new Vector3 (-0.1f, -0.1f, 0f);
						} else {
							rndPos = new Vector3 (0.1f, 0.1f, 0f);
						}
						float angle = Common.ContAngle2 (this.tranMainGunFirePoint.parent.position, aoi.go_Target.transform.position + rndPos);
						parms1.NewProp ("localEulerAngles", new Vector3 (0, 0, angle));
						fTweener = HOTween.To (this.tranMainGunFirePoint.parent, 0.2f, parms1);
						
						while (!fTweener.isComplete) {
							yield return null;
						}
						
						HTSpriteSheet effect = goMainGunFire [i + 2 * targetCnt].GetComponent<HTSpriteSheet> ();
						effect.rotationStart += this.tranMainGunFirePoint.parent.localEulerAngles.z;
						effect.rotationEnd += this.tranMainGunFirePoint.parent.localEulerAngles.z;
						goMainGunFire[i + 2 * targetCnt].SetActive (true);

						GameObject go = Instantiate (PrefabManager.Ins.PF_Skill_A_O2_221042) as GameObject;			
						go.transform.parent = this.transform;
						go.transform.position = tranMainGunFirePoint.position;
						go.transform.localScale = Vector3.one;
						
						// Each real-target shot carries 20% of the source attack and the source
						// crit, marked as a skill attack from the main gun. For example, atk 1000
						// gives 200 per shot, and shot_cnt 2 matches the two shots in the pair.
						Skill_A_O_221042 sao = go.AddComponent<Skill_A_O_221042>();
						sao.attackObjectInfo = new AttackObjectInfo ();
						sao.attackObjectInfo.atk = aoi.atk * 0.2f;
						sao.attackObjectInfo.cri = aoi.cri;
						sao.attackObjectInfo.shot_cnt = 2;
						sao.turretNumber = TURRET_NUMBER.MAINGUN;
						sao.attackObjectInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
						sao.attackObjectInfo.tfAttackRandPos = rndPos;
						sao.attackObjectInfo.go_Target = aoi.go_Target;
						sao.isReady = true;
						
						bulletList.Add (go);
						
						yield return new WaitForSeconds (0.05f);
					}
				} else {
					// Non-P1 target in an L1 lane: two shots at the real target first, then two at
					// the matching p2 slot.
					AttackObjectInfo aoi = attackObjectInfoList [0];
					int targetCnt = 0;
					for (int i = 0; i < 2; i++) {
						Vector3 rndPos = Vector3.zero;
						if (i == 0) {
							rndPos = new Vector3 (-0.1f, -0.1f, 0f);
						} else {
							rndPos = new Vector3 (0.1f, 0.1f, 0f);
						}
						float angle = Common.ContAngle2 (this.tranMainGunFirePoint.parent.position, aoi.go_Target.transform.position + rndPos);
						parms1.NewProp ("localEulerAngles", new Vector3 (0, 0, angle));
						fTweener = HOTween.To (this.tranMainGunFirePoint.parent, 0.2f, parms1);
						
						while (!fTweener.isComplete) {
							yield return null;
						}
						
						HTSpriteSheet effect = goMainGunFire [i + 2 * targetCnt].GetComponent<HTSpriteSheet> ();
						effect.rotationStart += this.tranMainGunFirePoint.parent.localEulerAngles.z;
						effect.rotationEnd += this.tranMainGunFirePoint.parent.localEulerAngles.z;
						goMainGunFire[i + 2 * targetCnt].SetActive (true);

						GameObject go = Instantiate (PrefabManager.Ins.PF_Skill_A_O2_221042) as GameObject;			
						go.transform.parent = this.transform;
						go.transform.position = tranMainGunFirePoint.position;
						go.transform.localScale = Vector3.one;
						
						Skill_A_O_221042 sao = go.AddComponent<Skill_A_O_221042>();
						sao.attackObjectInfo = new AttackObjectInfo ();
						sao.attackObjectInfo.atk = aoi.atk * 0.2f;
						sao.attackObjectInfo.cri = aoi.cri;
						sao.attackObjectInfo.shot_cnt = 2;
						sao.turretNumber = TURRET_NUMBER.MAINGUN;
						sao.attackObjectInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
						sao.attackObjectInfo.tfAttackRandPos = rndPos;
						sao.attackObjectInfo.go_Target = aoi.go_Target;
						sao.isReady = true;
						
						bulletList.Add (go);
						
						yield return new WaitForSeconds (0.05f);
					}
					targetCnt++;

					// Same 3, 4, 5 slot mapping as above, taken from p2_Position. It stays zero
					// for any other lane value.
					Vector3 _2ndPos = Vector3.zero;
					if (targetBuc.unitPosition == State.UNIT_POSITION.L1_1) {
						_2ndPos = bgm.p2_Position[3].transform.position;
					} else if (targetBuc.unitPosition == State.UNIT_POSITION.L1_2) {
						_2ndPos = bgm.p2_Position[4].transform.position;
					} else if (targetBuc.unitPosition == State.UNIT_POSITION.L1_3) {
						_2ndPos = bgm.p2_Position[5].transform.position;
					}
					for (int i = 0; i < 2; i++) {
						Vector3 rndPos = Vector3.zero;
						if (i == 0) {
							rndPos = new Vector3 (-0.1f, -0.1f, 0f);
						} else {
							rndPos = new Vector3 (0.1f, 0.1f, 0f);
						}
						float angle = Common.ContAngle2 (this.tranMainGunFirePoint.parent.position, _2ndPos + rndPos);
						parms1.NewProp ("localEulerAngles", new Vector3 (0, 0, angle));
						fTweener = HOTween.To (this.tranMainGunFirePoint.parent, 0.2f, parms1);
						
						while (!fTweener.isComplete) {
							yield return null;
						}
						
						HTSpriteSheet effect = goMainGunFire [i + 2 * targetCnt].GetComponent<HTSpriteSheet> ();
						effect.rotationStart += this.tranMainGunFirePoint.parent.localEulerAngles.z;
						effect.rotationEnd += this.tranMainGunFirePoint.parent.localEulerAngles.z;
						goMainGunFire[i + 2 * targetCnt].SetActive (true);
						
						GameObject go = Instantiate (PrefabManager.Ins.PF_Skill_A_O2_221042) as GameObject;			
						go.transform.parent = this.transform;
						go.transform.position = tranMainGunFirePoint.position;
						go.transform.localScale = Vector3.one;
						
						Skill_A_O2_221042 sao = go.AddComponent<Skill_A_O2_221042>();
						sao.targetPosition = _2ndPos;
						sao.randPosition = rndPos;
						sao.isReady = true;
						
						bulletList.Add (go);
						
						yield return new WaitForSeconds (0.05f);
					}
				}
			} else if (targetBuc.unitTeam == State.UNIT_TEAM.P1) {
				// P1 target outside the L1 lanes: the real target pair comes first, then a pair at
				// p1 slots 0 to 2.
				AttackObjectInfo aoi = attackObjectInfoList [0];
				int targetCnt = 0;
				for (int i = 0; i < 2; i++) {
					Vector3 rndPos = Vector3.zero;
					if (i == 0) {
						rndPos = new Vector3 (-0.1f, -0.1f, 0f);
					} else {
						rndPos = new Vector3 (0.1f, 0.1f, 0f);
					}
					float angle = Common.ContAngle2 (this.tranMainGunFirePoint.parent.position, aoi.go_Target.transform.position + rndPos);
					parms1.NewProp ("localEulerAngles", new Vector3 (0, 0, angle));
					fTweener = HOTween.To (this.tranMainGunFirePoint.parent, 0.2f, parms1);
					
					while (!fTweener.isComplete) {
						yield return null;
					}
					
					HTSpriteSheet effect = goMainGunFire [i + 2 * targetCnt].GetComponent<HTSpriteSheet> ();
					effect.rotationStart += this.tranMainGunFirePoint.parent.localEulerAngles.z;
					effect.rotationEnd += this.tranMainGunFirePoint.parent.localEulerAngles.z;
					goMainGunFire[i + 2 * targetCnt].SetActive (true);

					GameObject go = Instantiate (PrefabManager.Ins.PF_Skill_A_O2_221042) as GameObject;			
					go.transform.parent = this.transform;
					go.transform.position = tranMainGunFirePoint.position;
					go.transform.localScale = Vector3.one;
					
					Skill_A_O_221042 sao = go.AddComponent<Skill_A_O_221042>();
					sao.attackObjectInfo = new AttackObjectInfo ();
					sao.attackObjectInfo.atk = aoi.atk * 0.2f;
					sao.attackObjectInfo.cri = aoi.cri;
					sao.attackObjectInfo.shot_cnt = 2;
					sao.turretNumber = TURRET_NUMBER.MAINGUN;
					sao.attackObjectInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
					sao.attackObjectInfo.tfAttackRandPos = rndPos;
					sao.attackObjectInfo.go_Target = aoi.go_Target;
					sao.isReady = true;
					
					bulletList.Add (go);
					
					yield return new WaitForSeconds (0.05f);
				}
				targetCnt++;

				Vector3 _2ndPos = Vector3.zero;
				// Only L2_1, L2_2 and L2_3 are mapped, to slots 0, 1, 2; any other position leaves
				// _2ndPos at zero.
				if (targetBuc.unitPosition == State.UNIT_POSITION.L2_1) {
					_2ndPos = bgm.p1_Position[0].transform.position;
				} else if (targetBuc.unitPosition == State.UNIT_POSITION.L2_2) {
					_2ndPos = bgm.p1_Position[1].transform.position;
				} else if (targetBuc.unitPosition == State.UNIT_POSITION.L2_3) {
					_2ndPos = bgm.p1_Position[2].transform.position;
				}
				for (int i = 0; i < 2; i++) {
					Vector3 rndPos = Vector3.zero;
					if (i == 0) {
						rndPos = new Vector3 (-0.1f, -0.1f, 0f);
					} else {
						rndPos = new Vector3 (0.1f, 0.1f, 0f);
					}
					float angle = Common.ContAngle2 (this.tranMainGunFirePoint.parent.position, _2ndPos + rndPos);
					parms1.NewProp ("localEulerAngles", new Vector3 (0, 0, angle));
					fTweener = HOTween.To (this.tranMainGunFirePoint.parent, 0.2f, parms1);
					
					while (!fTweener.isComplete) {
						yield return null;
					}
					
					HTSpriteSheet effect = goMainGunFire [i + 2 * targetCnt].GetComponent<HTSpriteSheet> ();
					effect.rotationStart += this.tranMainGunFirePoint.parent.localEulerAngles.z;
					effect.rotationEnd += this.tranMainGunFirePoint.parent.localEulerAngles.z;
					goMainGunFire[i + 2 * targetCnt].SetActive (true);
					
					GameObject go = Instantiate (PrefabManager.Ins.PF_Skill_A_O2_221042) as GameObject;			
					go.transform.parent = this.transform;
					go.transform.position = tranMainGunFirePoint.position;
					go.transform.localScale = Vector3.one;
					
					Skill_A_O2_221042 sao = go.AddComponent<Skill_A_O2_221042>();
					sao.targetPosition = _2ndPos;
					sao.randPosition = rndPos;
					sao.isReady = true;
					
					bulletList.Add (go);
					
					yield return new WaitForSeconds (0.05f);
				}
			} else {
				// Non-P1 target outside the L1 lanes: a pair at the matching p2 slot 0 to 2 comes
				// first, then the real target pair.
				AttackObjectInfo aoi = attackObjectInfoList [0];
				int targetCnt = 0;

				// Uses the same L2-to-slot mapping as the P1 branch, but from p2_Position.
				Vector3 _1stPos = Vector3.zero;
				if (targetBuc.unitPosition == State.UNIT_POSITION.L2_1) {
					_1stPos = bgm.p2_Position[0].transform.position;
				} else if (targetBuc.unitPosition == State.UNIT_POSITION.L2_2) {
					_1stPos = bgm.p2_Position[1].transform.position;
				} else if (targetBuc.unitPosition == State.UNIT_POSITION.L2_3) {
					_1stPos = bgm.p2_Position[2].transform.position;
				}
				for (int i = 0; i < 2; i++) {
					Vector3 rndPos = Vector3.zero;
					if (i == 0) {
						rndPos = new Vector3 (-0.1f, -0.1f, 0f);
					} else {
						rndPos = new Vector3 (0.1f, 0.1f, 0f);
					}
					float angle = Common.ContAngle2 (this.tranMainGunFirePoint.parent.position, _1stPos + rndPos);
					parms1.NewProp ("localEulerAngles", new Vector3 (0, 0, angle));
					fTweener = HOTween.To (this.tranMainGunFirePoint.parent, 0.2f, parms1);
					
					while (!fTweener.isComplete) {
						yield return null;
					}
					
					HTSpriteSheet effect = goMainGunFire [i + 2 * targetCnt].GetComponent<HTSpriteSheet> ();
					effect.rotationStart += this.tranMainGunFirePoint.parent.localEulerAngles.z;
					effect.rotationEnd += this.tranMainGunFirePoint.parent.localEulerAngles.z;
					goMainGunFire[i + 2 * targetCnt].SetActive (true);
					
					GameObject go = Instantiate (PrefabManager.Ins.PF_Skill_A_O2_221042) as GameObject;			
					go.transform.parent = this.transform;
					go.transform.position = tranMainGunFirePoint.position;
					go.transform.localScale = Vector3.one;
					
					Skill_A_O2_221042 sao = go.AddComponent<Skill_A_O2_221042>();
					sao.targetPosition = _1stPos;
					sao.randPosition = rndPos;
					sao.isReady = true;
					
					bulletList.Add (go);
					
					yield return new WaitForSeconds (0.05f);
				}
				targetCnt++;
				for (int i = 0; i < 2; i++) {
					Vector3 rndPos = Vector3.zero;
					if (i == 0) {
						rndPos = new Vector3 (-0.1f, -0.1f, 0f);
					} else {
						rndPos = new Vector3 (0.1f, 0.1f, 0f);
					}
					float angle = Common.ContAngle2 (this.tranMainGunFirePoint.parent.position, aoi.go_Target.transform.position + rndPos);
					parms1.NewProp ("localEulerAngles", new Vector3 (0, 0, angle));
					fTweener = HOTween.To (this.tranMainGunFirePoint.parent, 0.2f, parms1);
					
					while (!fTweener.isComplete) {
						yield return null;
					}
					
					HTSpriteSheet effect = goMainGunFire [i + 2 * targetCnt].GetComponent<HTSpriteSheet> ();
					effect.rotationStart += this.tranMainGunFirePoint.parent.localEulerAngles.z;
					effect.rotationEnd += this.tranMainGunFirePoint.parent.localEulerAngles.z;
					goMainGunFire[i + 2 * targetCnt].SetActive (true);

					GameObject go = Instantiate (PrefabManager.Ins.PF_Skill_A_O2_221042) as GameObject;			
					go.transform.parent = this.transform;
					go.transform.position = tranMainGunFirePoint.position;
					go.transform.localScale = Vector3.one;
					
					Skill_A_O_221042 sao = go.AddComponent<Skill_A_O_221042>();
					sao.attackObjectInfo = new AttackObjectInfo ();
					sao.attackObjectInfo.atk = aoi.atk * 0.2f;
					sao.attackObjectInfo.cri = aoi.cri;
					sao.attackObjectInfo.shot_cnt = 2;
					sao.turretNumber = TURRET_NUMBER.MAINGUN;
					sao.attackObjectInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
					sao.attackObjectInfo.tfAttackRandPos = rndPos;
					sao.attackObjectInfo.go_Target = aoi.go_Target;
					sao.isReady = true;
					
					bulletList.Add (go);
					
					yield return new WaitForSeconds (0.05f);
				}
			}
		} else {
			print ("____________2명타격 로직 실행!!!!!!!!!!!!!!!!!!!!");
			// Multi-target path. Every list entry gets one pair of shots at its own target, with
			// no board-slot shots. Entry j uses flashes 2j and 2j+1, so two entries use all four.
			BattleUnitCtr targetBuc = attackObjectInfoList [0].go_Target.GetComponent<BattleUnitCtr>();
			if (targetBuc.unitTeam == State.UNIT_TEAM.P1) {
				attackObjectInfoList.Reverse ();
			}

			// Same slide-in and white fade as the single-target path.
			TweenParms parms1 = new TweenParms();
			parms1.Prop ("relativeOffset", new Vector2(0.25f, -0.13f));
			
			Tweener fTweener = HOTween.To (anchorGunship, 2f, parms1);
			HOTween.To (sprWhite, 2f, new TweenParms().Prop ("alpha", 0f));
			
			while (!fTweener.isComplete) {
				yield return null;
			}
			
			sprMainGun.alpha = 1.0f;
			StartCoroutine (SubGunFire ());

			// Counts finished entries so that each entry's pair picks the next two flash objects.
			int targetCnt = 0;
			// Both team branches run the same per-entry loop. The team only mattered for the
			// earlier Reverse, which sets the firing order.
			if (targetBuc.unitTeam == State.UNIT_TEAM.P2) {
				for (int j = 0; j < attackObjectInfoList.Count; j++) {
					AttackObjectInfo aoi = attackObjectInfoList [j];
					for (int i = 0; i < 2; i++) {
						Vector3 rndPos = Vector3.zero;
						if (i == 0) {
							rndPos = new Vector3 (-0.1f, -0.1f, 0f);
						} else {
							rndPos = new Vector3 (0.1f, 0.1f, 0f);
						}
						float angle = Common.ContAngle2 (this.tranMainGunFirePoint.parent.position, aoi.go_Target.transform.position + rndPos);
						parms1.NewProp ("localEulerAngles", new Vector3 (0, 0, angle));
						fTweener = HOTween.To (this.tranMainGunFirePoint.parent, 0.2f, parms1);
						
						while (!fTweener.isComplete) {
							yield return null;
						}
						
						HTSpriteSheet effect = goMainGunFire [i + 2 * targetCnt].GetComponent<HTSpriteSheet> ();
						effect.rotationStart += this.tranMainGunFirePoint.parent.localEulerAngles.z;
						effect.rotationEnd += this.tranMainGunFirePoint.parent.localEulerAngles.z;
						goMainGunFire[i + 2 * targetCnt].SetActive (true);

						GameObject go = Instantiate (PrefabManager.Ins.PF_Skill_A_O2_221042) as GameObject;			
						go.transform.parent = this.transform;
						go.transform.position = tranMainGunFirePoint.position;
						go.transform.localScale = Vector3.one;
						
						Skill_A_O_221042 sao = go.AddComponent<Skill_A_O_221042>();
						sao.attackObjectInfo = new AttackObjectInfo ();
						// Same scaling as the single-target shots: 20% of each entry's attack,
						// crit copied, aimed at that entry's target.
						sao.attackObjectInfo.atk = aoi.atk * 0.2f;
						sao.attackObjectInfo.cri = aoi.cri;
						sao.attackObjectInfo.shot_cnt = 2;
						sao.turretNumber = TURRET_NUMBER.MAINGUN;
						sao.attackObjectInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
						sao.attackObjectInfo.tfAttackRandPos = rndPos;
						sao.attackObjectInfo.go_Target = aoi.go_Target;
						sao.isReady = true;
						
						bulletList.Add (go);
						
						yield return new WaitForSeconds (0.05f);
					}
					targetCnt++;
				}
			} else {
				for (int j = 0; j < attackObjectInfoList.Count; j++) {
					AttackObjectInfo aoi = attackObjectInfoList [j];
					for (int i = 0; i < 2; i++) {
						Vector3 rndPos = Vector3.zero;
						if (i == 0) {
							rndPos = new Vector3 (-0.1f, -0.1f, 0f);
						} else {
							rndPos = new Vector3 (0.1f, 0.1f, 0f);
						}
						float angle = Common.ContAngle2 (this.tranMainGunFirePoint.parent.position, aoi.go_Target.transform.position + rndPos);
						parms1.NewProp ("localEulerAngles", new Vector3 (0, 0, angle));
						fTweener = HOTween.To (this.tranMainGunFirePoint.parent, 0.2f, parms1);
						
						while (!fTweener.isComplete) {
							yield return null;
						}
						
						HTSpriteSheet effect = goMainGunFire [i + 2 * targetCnt].GetComponent<HTSpriteSheet> ();
						effect.rotationStart += this.tranMainGunFirePoint.parent.localEulerAngles.z;
						effect.rotationEnd += this.tranMainGunFirePoint.parent.localEulerAngles.z;
						goMainGunFire[i + 2 * targetCnt].SetActive (true);

						GameObject go = Instantiate (PrefabManager.Ins.PF_Skill_A_O2_221042) as GameObject;			
						go.transform.parent = this.transform;
						go.transform.position = tranMainGunFirePoint.position;
						go.transform.localScale = Vector3.one;
						
						Skill_A_O_221042 sao = go.AddComponent<Skill_A_O_221042>();
						sao.attackObjectInfo = new AttackObjectInfo ();
						sao.attackObjectInfo.atk = aoi.atk * 0.2f;
						sao.attackObjectInfo.cri = aoi.cri;
						sao.attackObjectInfo.shot_cnt = 2;
						sao.turretNumber = TURRET_NUMBER.MAINGUN;
						sao.attackObjectInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
						sao.attackObjectInfo.tfAttackRandPos = rndPos;
						sao.attackObjectInfo.go_Target = aoi.go_Target;
						sao.isReady = true;
						
						bulletList.Add (go);
						
						yield return new WaitForSeconds (0.05f);
					}
					targetCnt++;
				}
			}
		}

		// A fresh TweenParms for the exit slide, independent of the one used for aiming.
		TweenParms parms = new TweenParms();
		
		int cnt = 0;
		// Every frame this first checks the battle state; leaving GAMEPLAY destroys the object at
		// once and skips the exit slide.
		while (true) {
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
				Destroy (gameObject);
				yield break;
			}
			
			// Destroyed Unity objects compare equal to null, so this counts how many tracked
			// projectiles have already been removed.
			for (int i = 0; i < bulletList.Count; i++) {
				GameObject goBullet = bulletList [i];
				if (goBullet == null) {
					cnt++;
				}
			}

			// Exits only when every tracked projectile is gone. Otherwise the counter resets so
			// the next frame counts from zero.
			if (cnt == bulletList.Count) {
				break;
			} else {
				cnt = 0;
			}

			yield return null;

		}

		// The white sprite fade back to opaque is started but not awaited.
		HOTween.To (sprWhite, 1.5f, new TweenParms().Prop ("alpha", 1f));

		// Slides back to the starting offset set in Awake, over 0.8 s.
		parms.NewProp ("relativeOffset", new Vector2(-0.15f, 0f));
		Tweener fTweener2 = HOTween.To (anchorGunship, 0.8f, parms);
		
		while (!fTweener2.isComplete) {
			yield return null;
		}

		// Runs only after the exit slide completes; destroying this object also removes its child
		// sprites and any projectile objects still parented to it.
		Destroy (gameObject);

	}

	/// <summary>
	/// Fires twelve rounds. Each round spawns one sub-gun projectile per list entry, with 0.04 s
	/// between spawns. Two entries give 24 spawns and at least 0.96 s of waiting. Started from
	/// Start, it stops when this object is destroyed.
	/// </summary>
	private IEnumerator SubGunFire() {
		TweenParms parms1 = new TweenParms();
		for (int i = 0; i < 12; i++) {
			for (int j = 0; j < attackObjectInfoList.Count; j++) {
				AttackObjectInfo aoi = attackObjectInfoList [j];
				// Rounds cycle the barrels 0, 1, 2, 0, 1, 2 and so on. Within a round every entry
				// fires from the same barrel.
				int tcnt = i % 3;
				sprSgFire[tcnt].alpha = 1f;
				
				// The flash is shown at full alpha, then after a 0.1 s delay fades to 0 over 0.1
				// s. parms1 is reused, so NewProp and Delay are set again before each tween.
				parms1.NewProp ("alpha", 0f);
				parms1.Delay (0.1f);
				HOTween.To (sprSgFire[tcnt], 0.1f, parms1);
				GameObject go = Instantiate (PrefabManager.Ins.PF_Skill_A_O1_221042) as GameObject;			
				go.transform.parent = this.transform;
				// The projectile spawns at the chosen barrel's flash sprite position.
				go.transform.position = sprSgFire[tcnt].transform.position;
				go.transform.localScale = Vector3.one;
				
				// Random spread of up to ±0.1 horizontally and ±0.2 vertically around the target.
				Vector3 rndPos = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.2f, 0.2f), 0f);
				Skill_A_O_221042 sao = go.AddComponent<Skill_A_O_221042>();
				sao.attackObjectInfo = new AttackObjectInfo ();
				// Each sub-gun shot carries 80% of the entry's attack, so atk 1000 gives 800.
				// shot_cnt 12 matches the twelve rounds aimed at each target.
				sao.attackObjectInfo.atk = aoi.atk * 0.8f;
				sao.attackObjectInfo.shot_cnt = 12;
				sao.attackObjectInfo.tfAttackRandPos = rndPos;
				sao.attackObjectInfo.cri = aoi.cri;
				sao.attackObjectInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
				sao.attackObjectInfo.go_Target = aoi.go_Target;
				// The barrel index 0 to 2 is cast directly to TURRET_NUMBER, so the first three
				// enum values must stand for the sub-guns.
				sao.turretNumber = (TURRET_NUMBER)tcnt;
				sao.isReady = true;
				
				// Spacing is per spawn, not per round, so a longer list stretches the burst.
				yield return new WaitForSeconds (0.04f);
			}
		}
	}
}
