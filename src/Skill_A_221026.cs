/*
 * Plays a three-stage slash at the attacker, then hands off to a Skill_A_O_221026 hit effect on
 * the target. Awake caches three slash sequences and three dust sequences and hides them all.
 * Start waits for an info with a target, places the effect by the attacker's team, and reveals one
 * slash/dust pair every 0.3 s while starting the attacker's reaction coroutine. After the
 * attacker's end animation it spawns the hit object under the target and lives until that object
 * is gone or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using State;
using Model;
using Holoville.HOTween;

public class Skill_A_221026 : MonoBehaviour
{
	public AttackObjectInfo attackObjectInfo { get; set; }
	GameObject[] slashSequence = new GameObject[3];
	HTSpriteSheet[] slashSheet = new HTSpriteSheet[3];
	GameObject[] dustSequence = new GameObject[3];

	void Awake()
	{
		slashSequence[0] = transform.FindChild("Sub1").FindChild("Sequence1").gameObject;
		slashSequence[1] = transform.FindChild("Sub1").FindChild("Sequence2").gameObject;
		slashSequence[2] = transform.FindChild("Sub1").FindChild("Sequence3").gameObject;
		slashSheet[0] = slashSequence[0].GetComponent<HTSpriteSheet>();
		slashSheet[1] = slashSequence[1].GetComponent<HTSpriteSheet>();
		slashSheet[2] = slashSequence[2].GetComponent<HTSpriteSheet>();
		
		dustSequence[0] = transform.FindChild("Sub2").FindChild("Sequence1").gameObject;
		dustSequence[1] = transform.FindChild("Sub2").FindChild("Sequence2").gameObject;
		dustSequence[2] = transform.FindChild("Sub2").FindChild("Sequence3").gameObject;

		for(int i = 0; i < 3; i++)
		{
			slashSequence[i].SetActive(false);
			dustSequence[i].SetActive(false);
		}
	}

	// Use this for initialization
	IEnumerator Start ()
	{
		yield return null;

		while(attackObjectInfo == null || attackObjectInfo.go_Target == null)
		{
			if(BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
			{
				Destroy(gameObject);
				yield break;
			}
			yield return null;
		}

		BattleUnitCtr attackerBuc = attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>();
		
		if(attackerBuc.unitLife == UNIT_LIFE.DEAD)
		{
			Destroy(gameObject);
			yield break;
		}

		// For a P1 attacker the effect sits 65 units right, the three slash sheets are fixed at
		// 210, 150 and 180 degrees, and the dust group moves to (100, -50, 50). P2 mirrors the
		// offsets but keeps the sheets' own rotations.
		if (attackerBuc.unitTeam == UNIT_TEAM.P1) {
			transform.localPosition = Vector3.right * 65;
			slashSheet[0].rotationStart = 210;
			slashSheet[0].rotationEnd = 210;
			slashSheet[1].rotationStart = 150;
			slashSheet[1].rotationEnd = 150;
			slashSheet[2].rotationStart = 180;
			slashSheet[2].rotationEnd = 180;

			Transform trnsDust = dustSequence[0].transform.parent;
			trnsDust.localPosition = new Vector3(100, -50, 50);
		} else {
			transform.localPosition = Vector3.left * 65;
			Transform trnsDust = dustSequence[0].transform.parent;
			trnsDust.localPosition = new Vector3(-100, -50, 50);
		}

		for(int i = 0; i < 3; i ++) {
			slashSequence[i].SetActive(true);
			dustSequence[i].SetActive(true);

			StartCoroutine(attackerBuc.battleUnitReaction.SkillReactionFor221027());

			yield return new WaitForSeconds(0.3f);
		}

		// Yielding on AttackEndAni means the hit effect appears only after the attacker's end
		// animation has run, plus a further 0.2 s.
		yield return StartCoroutine(attackerBuc.AttackEndAni());

		yield return new WaitForSeconds(0.2f);

		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221026) as GameObject;
		go.transform.parent = attackObjectInfo.go_Target.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one * 1.5f;
		Skill_A_O_221026 ao = go.AddComponent<Skill_A_O_221026>();
		ao.attackObjectInfo = attackObjectInfo;

		// Skill_A_O_221026 destroys its own object when it finishes, after which go compares equal
		// to null and the loop ends.
		while(go != null)
		{
			if(BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
				break;
			yield return null;
		}

		Destroy(gameObject);
	}
}
