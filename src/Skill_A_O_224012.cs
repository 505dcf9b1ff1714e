/*
 * Plays two hit effects on a target and then a single-particle explosion, and reports the hit when
 * the explosion fires. The object is destroyed once the explosion stops or gameplay ends.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_224012 : MonoBehaviour
{
	public Model.AttackObjectInfo attackObjectInfo { get; set; }

	GameObject goHitEffect1;
	GameObject goHitEffect2;
	GameObject goExplo;

	void Awake()
	{
		goHitEffect1 = transform.FindChild ("Sub1").gameObject;
		goHitEffect2 = transform.FindChild ("Sub2").gameObject;
		goExplo = transform.FindChild ("Sub3").gameObject;
	}

	IEnumerator Start()
	{
		// Unlike the other hit objects, this waits for its info without checking the battle state.
		// It checks the state only once the info is assigned.
		while (attackObjectInfo == null)
		{
			yield return null;
		}

		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{
			Destroy(gameObject);
			yield break;
		}

		goHitEffect1.particleSystem.Play ();
		goHitEffect2.particleSystem.Play ();

		// The explosion and damage report wait until both hit effects have stopped playing.
		while (goHitEffect1.particleSystem.isPlaying || goHitEffect2.particleSystem.isPlaying) 
		{
			yield return null;
		}

		goExplo.particleSystem.Emit (1);

		if (attackObjectInfo.go_Target != null)
		{
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}

		while (goExplo.particleSystem.isPlaying) 
		{
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;

			yield return null;
		}

		Destroy (gameObject);
	}
}
