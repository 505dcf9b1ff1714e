/*
 * Applies one hit without any flight. It waits for the attack info and destroys itself if there is
 * no target. It then jumps to a jittered point on the target, stores that offset in the shared
 * info, and shows the explosion in the same frame as it reports the hit. It destroys itself once
 * the explosion object is gone or gameplay ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_A_O_221013 : MonoBehaviour {

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goExplo;
    void Awake()
    {
        goExplo = transform.FindChild("Sub").gameObject;
        goExplo.SetActive(false);

    }

    IEnumerator Start()
    {
        while (attackObjectInfo == null)
        {
            yield return null;
        }
        if (attackObjectInfo.go_Target == null)
        {
            Destroy(gameObject);
            yield break;
        }
        //標的のオブジェクトから、わざとブレた目標位置を作る
        Vector3 rndPos = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.2f, 0.2f), 0);
        Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
        attackObjectInfo.tfAttackRandPos = rndPos;
        // The world position is set directly, so the hit lands in the same frame the object
        // starts.
        transform.position = targetPos;
        goExplo.SetActive(true);
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }
        // The loop ends when the explosion object has been destroyed.
        while (goExplo != null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }
            yield return null;
        }
        Destroy(gameObject);
    }
}
