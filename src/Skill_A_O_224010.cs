/*
 * Moves a hit object onto its target in 0.1 s. It then shows a Ready child and waits for that
 * child to be destroyed before showing Expo and reporting the hit to the target. The object is
 * destroyed once Expo is gone or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;


public class Skill_A_O_224010 : MonoBehaviour
{
	public Model.AttackObjectInfo attackObjectInfo { get; set; }

	GameObject goExpo;
	GameObject goReady;

	void Awake()
	{
		goExpo = transform.FindChild("Expo").gameObject;
		goReady = transform.FindChild("Ready").gameObject;
		goExpo.SetActive(false);
		goReady.SetActive(false);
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
		// After detaching, localPosition equals world position, so the tween below moves the
		// object in world space.
		transform.parent = null;
		// Adds any random offset stored earlier in the info to the target's position.
		Vector3 targetPos = new Vector3(attackObjectInfo.go_Target.transform.position.x, attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z)+attackObjectInfo.tfAttackRandPos;
		
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", targetPos);
		Tweener t = HOTween.To(transform, 0.1f, parms);
		while (!t.isComplete)
			yield return null;

		goReady.SetActive(true);
		// Blocks until the Ready child is destroyed, which happens outside this script.
		while(goReady != null)
			yield return null;
		
		goExpo.SetActive(true);

		// A target destroyed in the meantime is skipped, but the explosion still plays.
		if (attackObjectInfo.go_Target != null)
		{
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}

		while (goExpo != null) 
		{
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;
			yield return null;
		}

		Destroy(gameObject);
	}
}
