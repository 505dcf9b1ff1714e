/*
 * Effect for one target, created by Skill_A_223020. It shows the "Sub" child, waits for it to be
 * destroyed or for the battle to leave GAMEPLAY, applies the hit to the target if the target still
 * exists, and destroys itself.
 */
using UnityEngine;
using System.Collections;
using Model;

public class Skill_A_O_223020 : MonoBehaviour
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
        // The info is assigned in the frame the component is added, before Start first runs.
        while (attackObjectInfo == null)
        {
            yield return null;
        }

        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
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

        // Skipped if the target was destroyed while the child was playing.
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        Destroy(gameObject);
    }
}
