/*
 * Plays the "Sub" effect, waits until it has been destroyed, then reports the hit to the target
 * and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_222005 : MonoBehaviour {
	private GameObject goExplo;
	
	public Model.AttackObjectInfo attackObjectInfo { get; set; }
	
	void Awake() {
		goExplo = transform.FindChild("Sub").gameObject;
		goExplo.SetActive(false);
	}

	IEnumerator Start() {
		while(attackObjectInfo == null){ yield return null; }
		goExplo.SetActive(true);
		
		// The hit is reported only after the effect object has been removed.
		while(goExplo != null){ yield return null; }
		attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		Destroy(gameObject);
	}
}
