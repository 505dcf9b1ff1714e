/*
 * Shows one explosion at a target's position and then applies the hit. Once attackObjectInfo is
 * assigned, it reparents itself under the UI root, moves onto the target, and sends the hit after
 * the "Explo" child has been destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_O_224009 : MonoBehaviour
{
    Transform tranUIRoot;
    GameObject goExplo;

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    void Awake()
    {
        tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
        goExplo = this.transform.FindChild("Explo").gameObject;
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

        // The parent is changed before the world position is set, so the object lands on the
        // target whatever the UI root's transform is.
        this.transform.parent = tranUIRoot;
        this.transform.position = attackObjectInfo.go_Target.transform.position;
        goExplo.SetActive(true);

        while (goExplo != null)
        {
            yield return null;
        }

        // A target destroyed during the explosion receives nothing.
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        Destroy(this.gameObject);
        yield break;
    }
}
