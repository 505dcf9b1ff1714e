/*
 * Skill effect that waits for its attack data and drops out if there is no target. It then shows
 * its "Sub" child and waits until that child is gone or the battle leaves gameplay. Only then does
 * it hand the attack to the target's BattleUnitCtr and remove itself.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Skill_A_O_221093 : MonoBehaviour
{
    private GameObject goExplo;

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    void Awake()
    {
        goExplo = transform.FindChild("Sub").gameObject;
        goExplo.SetActive(false);
    }

    IEnumerator Start()
    {
        // attackObjectInfo is set from outside after creation, so Start polls once per frame until
        // it appears.
        while (attackObjectInfo == null)
            yield return null;

        if (attackObjectInfo.go_Target == null)
        {
            Destroy(gameObject);
            yield break;
        }

        goExplo.SetActive(true);

        // Unity's == treats a destroyed object as null, so this loop runs until the child is
        // destroyed or gameplay ends.
        while (goExplo != null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
                break;

            yield return null;
        }

        // The target is checked again because it may have been destroyed during the wait.
        if (attackObjectInfo.go_Target != null)
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);

        Destroy(gameObject);
    }
}
