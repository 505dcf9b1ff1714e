/*
 * Plays an explosion on a target and applies the hit when it ends. Start waits for
 * attackObjectInfo, shows Sub, waits until Sub is destroyed or the battle leaves GAMEPLAY, then
 * hits the target if it still exists and removes itself.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_221058 : MonoBehaviour {

	public Model.AttackObjectInfo attackObjectInfo{ get; set; }
	
	GameObject goExplo;
	
	void Awake(){
		goExplo = transform.FindChild ("Sub").gameObject;
		goExplo.SetActive (false);
	}
	
	IEnumerator Start ()
	{
		while (attackObjectInfo == null)
						yield return null;

		if (attackObjectInfo.go_Target == null) {
			Destroy (gameObject);
			yield break;
		}
		
		goExplo.SetActive (true);

		while (goExplo!=null){
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;
			
			yield return null;
		}
		
		if (attackObjectInfo.go_Target != null) {
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr> ().AttackObjectReceived (attackObjectInfo);
		}
		
		Destroy(gameObject);
	}
}
