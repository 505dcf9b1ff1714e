/*
 * Plays an effect in place with no movement. It shows the "Sub" child, waits until that child is
 * destroyed, then reports the hit to the target if the target still exists, and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class Skill_A_O_221051 : MonoBehaviour 
{
	GameObject goExplo = null;
	
	public Model.AttackObjectInfo attackObjectInfo { get; set; }
	
	void Awake()
	{
		goExplo = this.transform.FindChild("Sub").gameObject;
		goExplo.SetActive(false);
	}
	
	IEnumerator Start()
	{
		while(attackObjectInfo == null)
		{
			yield return null;
		}

		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{
			UnityEngine.GameObject.Destroy(this.gameObject);
			yield break;
		}
		goExplo.SetActive(true);

		// Ends only when Sub is destroyed; this script never destroys it.
		while(goExplo != null)
		{
			yield return null;	
		}

		if(attackObjectInfo.go_Target != null)
		{
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		UnityEngine.GameObject.Destroy(this.gameObject);
	}
}
