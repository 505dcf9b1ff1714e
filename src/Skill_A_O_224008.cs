/*
 * Shows one explosion on a target and then applies the hit: the "Sub" child is activated, and the
 * hit is sent only after that child has been destroyed. It waits with no time limit for
 * attackObjectInfo, then checks the battle state once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_O_224008 : MonoBehaviour
{
    GameObject goExplo;

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    void Awake()
    {
        goExplo = this.transform.FindChild("Sub").gameObject;
        goExplo.SetActive(false);
    }

    IEnumerator Start()
    {
        while (attackObjectInfo == null)
        {
            yield return null;
        }

        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
        {
            Destroy(this.gameObject);
            yield break;
        }

        goExplo.SetActive(true);

        while (goExplo != null)
        {
            yield return null;
        }

        // The hit is sent only while the attacker object still exists.
        if (attackObjectInfo.go_Attacker != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        Destroy(this.gameObject);
        yield break;
    }
}
