/*
 * Moves to the target's position in 0.1 s, activates an explosion child and reports the hit. It
 * destroys itself once that child is gone or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_A_O_224013 : MonoBehaviour
{
	public Model.AttackObjectInfo attackObjectInfo { get; set; }

	GameObject goExplo;

	void Awake()
	{
		goExplo = transform.FindChild ("Sub").gameObject;
		goExplo.SetActive (false);
	}

	IEnumerator Start()
	{
		while (attackObjectInfo == null)
		{
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				Destroy(gameObject);
				yield break;
			}
			yield return null;
		}

		// The target's BattleUnitCtr is fetched before the move and used after it without a null
		// check.
		BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();


		// Detached so that localPosition is world position for the tween.
		transform.parent = null;
		Vector3 targetPos = attackObjectInfo.go_Target.transform.position;

		TweenParms parms = new TweenParms ();
		parms.Prop("localPosition", targetPos);
		Tweener t  = HOTween.To(transform, 0.1f, parms);
		while (!t.isComplete)
			yield return null;
		
		goExplo.SetActive(true);


		targetBuc.AttackObjectReceived(attackObjectInfo);


		// Waits until the explosion child is destroyed, or for gameplay to end.
		while (goExplo != null) 
		{
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;
			yield return null;
		}

		Destroy(gameObject);
	}
}
