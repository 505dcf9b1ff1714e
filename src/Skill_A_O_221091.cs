/*
 * Shows the Sub child over a target once attack data is set. It waits until Sub is destroyed or
 * the battle state stops being GAMEPLAY, then applies the hit if the target still exists and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using Model;

public class Skill_A_O_221091 : MonoBehaviour
{
    public AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goExplo;

    void Awake()
    {
        goExplo = transform.FindChild("Sub").gameObject;
        goExplo.SetActive(false);
    }

    IEnumerator Start()
    {
        // This wait has no battle-state check, so it lasts until attackObjectInfo is set.
        while (attackObjectInfo == null)
        {
            yield return null;
        }

        if (attackObjectInfo.go_Target == null)
        {
            Destroy(gameObject);
            yield break;
        }

        goExplo.SetActive(true);

        while (goExplo != null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }
            yield return null;
        }
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }
        Destroy(gameObject);
    }
}
