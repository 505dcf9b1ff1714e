/*
 * Plays a two-stage hit effect for one attack. It waits until attackObjectInfo is assigned from
 * outside, then places both child effects at a slightly jittered point and shows the first. Damage
 * reaches the target only after the first effect object is destroyed. The second effect then runs
 * until it is gone or the battle leaves gameplay, and the camera shakes at the start of the first
 * stage and at the end of the second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Model;

public class Skill_A_O_221039 : MonoBehaviour
{
    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goExplo1;
    GameObject goExplo2;

    void Awake()
    {
        // Both children start hidden so nothing shows before Start has positioned them.
        goExplo1 = transform.FindChild("Sub1").gameObject;
        goExplo2 = transform.FindChild("Sub2").gameObject;

        goExplo1.SetActive(false);
        goExplo2.SetActive(false);
    }

    IEnumerator Start()
    {
        // Polls once per frame, because the rest of Start needs the info to be set.
        while (attackObjectInfo == null)
        {
            yield return null;
        }

        if (attackObjectInfo.go_Target == null)
        {
            Destroy(gameObject);
            yield break;
        }

        Vector3 rndPos = new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.2f,0.2f),0);
        Vector3 targetPos  = transform.position + rndPos;

        // The jitter, within ±0.2 on x and y, is stored on the info.
        attackObjectInfo.tfAttackRandPos =rndPos;

        goExplo1.transform.position = targetPos;
        goExplo2.transform.position = targetPos;
        goExplo1.SetActive(true);

        BattleDataManager.Ins.battleManager.shakeCamera.DoShakeFor221017();

        // The loop ends only when the first effect object is destroyed, which Unity's null
        // comparison reports as null.
        while (goExplo1 != null)
        {
            yield return null;
        }
            
        // The target may have been destroyed while the first effect played, so it is checked
        // again.
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        goExplo2.SetActive(true);

        while (goExplo2 != null)
        {
            if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
                break;//강제로 끝내기.
            yield return null;
        }
        BattleDataManager.Ins.battleManager.shakeCamera.DoShakeFor221017();

        Destroy(gameObject);

    }
}
