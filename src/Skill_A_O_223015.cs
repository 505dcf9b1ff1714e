/*
 * Effect for one target. It waits for attackObjectInfo, then plays the "Sub" child. When the child
 * is destroyed or the battle leaves GAMEPLAY, it applies the hit to the target if the target still
 * exists, then destroys itself.
 */
using UnityEngine;
using System.Collections;
using Model;

public class Skill_A_O_223015 : MonoBehaviour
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
        // Skill_A_223015 sets the info in the same frame as AddComponent, before Start first runs,
        // so this loop normally exits at once.
        while(attackObjectInfo == null)
        {
            yield return null;
        }

        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
        {
            Destroy(gameObject);
            yield break;
        }

        goExplo.SetActive(true);
        while(goExplo != null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }
            yield return null;
        }

        // The target may have been destroyed while the child played, so the hit is skipped then.
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }
        
        Destroy(gameObject);
    }
}
