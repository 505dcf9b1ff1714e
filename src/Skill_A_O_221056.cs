/*
 * Shows two children together, "Sub1" and "Sub2", with Sub2 placed 100 units higher. It waits
 * until Sub1 is destroyed, then reports the hit to the target if the target still exists, and
 * destroys itself. Sub2 goes with it as a child.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class Skill_A_O_221056 : MonoBehaviour 
{
	GameObject goReady = null;
	GameObject goExplo = null;
	
	public Model.AttackObjectInfo attackObjectInfo { get; set; }
	
	void Awake()
	{
		goReady = this.transform.FindChild("Sub1").gameObject;
		goExplo = this.transform.FindChild("Sub2").gameObject;
		
		goReady.SetActive(false);
		goExplo.SetActive(false);
		// Runs once in Awake, so Sub2 is raised 100 units above the local position it has on
		// creation.
		goExplo.transform.localPosition += Vector3.up * 100.0f;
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
		goReady.SetActive(true);
		goExplo.SetActive(true);
		
		// Only Sub1 is awaited; Sub2 may still be playing when this object and its children are
		// destroyed below.
		while(goReady != null)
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
