/*
 * Plays a particle burst in place and reports the hit to the target when the burst finishes. It
 * checks the target only, not the battle state, before showing the "Sub" particle system. It waits
 * until that system reports stopped, then reports the hit if the target still exists, and destroys
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class Skill_A_O_221053 : MonoBehaviour 
{
	GameObject goExplo = null;
	ParticleSystem parExplo = null;
	
	public Model.AttackObjectInfo attackObjectInfo { get; set; }
	
	void Awake()
	{
		parExplo = this.transform.FindChild("Sub").GetComponent<ParticleSystem>();
		parExplo.gameObject.SetActive(false);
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
		
		parExplo.gameObject.SetActive(true);

		// Unlike the other effects, completion is read from the particle system's stopped state
		// rather than from the child being destroyed.
		while(parExplo.isStopped == false)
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
