/*
 * Drives one hit on one target in stages. Awake hides the Sub1 and Sub2 children. Start waits for
 * its attack info, tweens over 0.1 s to the target's position plus a per-attack offset, and then
 * shows Sub1 until that object is destroyed. It then shows Sub2 and applies the hit to the target
 * if it still exists, waiting for Sub2 to disappear or play to end before removing itself.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class Skill_A_O_224001 : MonoBehaviour {

    GameObject goExpo;
    GameObject goReady;

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

	void Awake () {
        goExpo = transform.FindChild("Sub2").gameObject;
        goReady = transform.FindChild("Sub1").gameObject;

        // Both children start hidden so they appear one after the other rather than at spawn.
        goExpo.SetActive(false);
        goReady.SetActive(false);
	}

    IEnumerator Start()
    {
        while (attackObjectInfo == null)
            yield return null;
        // A target that is already gone cancels the effect before it moves.
        if (attackObjectInfo.go_Target == null)
        {
            Destroy(gameObject);
            yield break;
        }
        Vector3 targetPos = new Vector3(
            attackObjectInfo.go_Target.transform.position.x,
            attackObjectInfo.go_Target.transform.position.y,
            attackObjectInfo.go_Target.transform.position.z) + attackObjectInfo.tfAttackRandPos;
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", targetPos);
        Tweener tweener = HOTween.To(transform, 0.1f, parms);
        while (!tweener.isComplete)
        {
            yield return null;
        }

        goReady.SetActive(true);

        // The explosion stage starts only after the Sub1 object has been destroyed.
        while (goReady != null)
        {
            yield return null;
        }

        goExpo.SetActive(true);

        // The target may have been destroyed during the earlier stages, so damage is applied only
        // if it still exists.
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        while (goExpo != null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
                break;

            yield return null;
        }

        Destroy(gameObject);
    }
}
