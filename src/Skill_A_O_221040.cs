/*
 * Plays a two-stage explosion for one attack. Awake hides both child effects. Start waits for
 * attackObjectInfo, shifts each effect by a random offset, and shows the first. After 0.1 seconds
 * it sends the attack to the target's BattleUnitCtr and shows the second effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class Skill_A_O_221040 : MonoBehaviour {
 
	Transform tranUIRoot;
 
	GameObject goExplo1;
	GameObject goExplo2;
	
    public Model.AttackObjectInfo attackObjectInfo { get; set; }

	void Awake(){
		goExplo1				= this.transform.FindChild("Explo1").gameObject;
		goExplo2				= this.transform.FindChild("Explo2").gameObject;
		goExplo1.SetActive(false);
		goExplo2.SetActive(false);
	}
 
	IEnumerator Start(){
		
        // Polls each frame until other code assigns attackObjectInfo; with no target the object
        // destroys itself without playing anything.
        while (attackObjectInfo == null)
        { yield return null; }
        if (attackObjectInfo.go_Target == null)
        {
            Destroy(this.gameObject);
            yield break;
        }
 
		// Offsets are added to the existing local positions, so each effect lands up to 100 units
		// away on x and y, e.g. (40, -75).
		Vector3 rndPos1			= new Vector3(Random.Range(-100f,100f),Random.Range(-100f,100f),0);
		Vector3 rndPos2			= new Vector3(Random.Range(-100f,100f),Random.Range(-100f,100f),0);
		goExplo1.transform.localPosition			+= rndPos1;
		goExplo2.transform.localPosition			+= rndPos2;
		goExplo1.SetActive(true);
 
		yield return new WaitForSeconds(0.1f);
 
		// The target can be destroyed during the 0.1-second wait, so it is checked again.
		if(attackObjectInfo.go_Target != null){
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		goExplo2.SetActive(true);

		// Unity's null test turns true once a child is destroyed; the loop also quits when battle
		// leaves GAMEPLAY.
		while(goExplo1 != null || goExplo2 != null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            { break; }
            yield return null;
        }
		Destroy(gameObject);
	}
}
