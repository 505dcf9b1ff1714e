/*
 * Shows the child "Sub" explosion and waits for the battle to be in GAMEPLAY state before applying
 * the attack to the target and destroying itself. Start polls every frame until the spawner
 * assigns attackObjectInfo.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Model;
using LitJson;

public class Skill_A_O_221034 : MonoBehaviour {

	private GameObject goExplo;

	public AttackObjectInfo attackObjectInfo { get; set; }

	void Awake() {
		goExplo = transform.FindChild("Sub").gameObject;
		goExplo.SetActive(false);
	}

	IEnumerator Start() {
		while(attackObjectInfo == null){
			yield return null;
		}
		if(attackObjectInfo.go_Target == null){
			Object.Destroy(this.gameObject);
			yield break;
		}
		goExplo.SetActive(true);
		
		// The wait also ends if the explosion object is destroyed.
		while(goExplo != null){
			if(BattleDataManager.Ins.battleState == State.BATTLE_STATE.GAMEPLAY){
				break;
			}
			yield return null;
		}
		if(attackObjectInfo.go_Target != null){
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		Object.Destroy(this.gameObject);
	}








}
