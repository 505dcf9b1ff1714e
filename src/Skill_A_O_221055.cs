/*
 * Shows the "Sub" child in place if there is a target, and waits until Sub is destroyed or the
 * battle leaves GAMEPLAY. It then reports the hit if the target still exists, and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class Skill_A_O_221055 : MonoBehaviour 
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
		
		if(attackObjectInfo.go_Target == null)
		{
			UnityEngine.GameObject.Destroy(this.gameObject);
			yield break;
		}
		
		goExplo.SetActive(true);
		
		// Leaving GAMEPLAY ends the wait early, but the hit is still reported below whenever the
		// target exists.
		while(goExplo != null)
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				break;;
			}
			yield return null;	
		}	
		
		if(attackObjectInfo.go_Target != null)
		{
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		UnityEngine.GameObject.Destroy(this.gameObject);
	}
}
