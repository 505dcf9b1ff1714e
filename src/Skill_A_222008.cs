/*
 * Waits for attackObjectInfo to be assigned, then shows the "Sub" child and waits until that child
 * is destroyed. It then spawns the Skill_A_O_222008 prefab under the target and hands it the same
 * info. It destroys itself once the spawned object is gone or the battle leaves GAMEPLAY, and it
 * quits early if the battle stops, the attacker is missing or the attacker is dead.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_A_222008 : MonoBehaviour {
	GameObject goReady;
	
	public Model.AttackObjectInfo attackObjectInfo { get; set; }
	
	void Awake() {
		goReady = transform.FindChild("Sub").gameObject;
		goReady.SetActive(false);
	}

	IEnumerator Start() {
		while(attackObjectInfo == null){
			// The battle-state check runs only while waiting, so a battle that ends before the
			// info arrives removes this object.
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){ Destroy(gameObject); yield break; };
			yield return null;
		}
		if(attackObjectInfo.go_Attacker == null){ Destroy(gameObject); yield break; }
		if(attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD){ Destroy(gameObject); yield break; }
		// The loop below waits until "Sub" has been destroyed, because Unity's overloaded ==
		// reports a destroyed object as null.
		goReady.SetActive(true);
		while(goReady != null) yield return null;
		GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_222008) as GameObject;
		go.transform.parent = attackObjectInfo.go_Target.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		// AddComponent runs Awake at once, but Start runs later, so the info assigned here is
		// already set when the child's Start reads it.
		go.AddComponent<Skill_A_O_222008>().attackObjectInfo = attackObjectInfo;
		while(go != null){ 
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){ break; };
			yield return null;
		}
		Destroy(gameObject);
	}
}
