/*
 * Plays a single hit effect for one attack. Once attackObjectInfo is assigned and has a target,
 * the object moves onto the target plus a small random offset. It then shows the effect, shakes
 * the camera and delivers the attack straight away, with no delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class Skill_A_O_221041 : MonoBehaviour {
 
    public Model.AttackObjectInfo attackObjectInfo;

    GameObject goHitEffect;

	
	void Awake(){
		goHitEffect			= this.transform.FindChild("Sub1").gameObject;
		goHitEffect.SetActive(false);
	}
	 
	IEnumerator Start(){
 
        while (attackObjectInfo == null)
        { yield return null; }
        if (attackObjectInfo.go_Target == null)
        {
            Destroy(this.gameObject);
            yield break;
        }

		// The offset is at most 0.1 on x and 0.2 on y. It is also stored in tfAttackRandPos, so
		// AttackObjectReceived can see where the hit landed.
		Vector3 rndPos					= new Vector3(Random.Range(-0.1f,0.1f),Random.Range(-0.2f,0.2f),0);
        this.transform.position = attackObjectInfo.go_Target.transform.position + rndPos;
        attackObjectInfo.tfAttackRandPos = rndPos;
		goHitEffect.SetActive(true);
        BattleDataManager.Ins.battleManager.shakeCamera.DoShakeFor221017();

		if(attackObjectInfo.go_Target != null){
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}

		// The object stays alive until the effect child is destroyed, or until battle leaves
		// GAMEPLAY.
		while(goHitEffect != null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            { break; }
            yield return null;
        }
		Destroy(gameObject);
	}
}
