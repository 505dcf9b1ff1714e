/*
 * Shows the "Sub" child in place and waits until it is destroyed. It then reports the hit to the
 * target if the target still exists, and destroys itself. It gives up immediately if there is no
 * target.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class Skill_A_O_221054 : MonoBehaviour 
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
		
		// The body always exits, so this loop runs at most once and acts as an if.
		while(attackObjectInfo.go_Target == null)
		{
			UnityEngine.GameObject.Destroy(this.gameObject);
			yield break;
		}
		goExplo.SetActive(true);
		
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
