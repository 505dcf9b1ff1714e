/*
 * Effect for one target, driven by Skill_A_223019. It waits for attackObjectInfo and shows its
 * "Sub" child. When the child is destroyed or the battle leaves GAMEPLAY, it applies the hit to
 * the target if the target still exists, then destroys itself.
 */
using UnityEngine;
using System.Collections;
using Model;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_O_223019 : MonoBehaviour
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
        // The driver sets the info in the same frame as AddComponent, before Start runs, so this
        // normally passes at once.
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
        
        // The hit comes after the explosion child finishes, and only if the target is still
        // present.
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }
        
        Destroy(gameObject);
    }
}
