/*
 * Handles a single target. Once attackObjectInfo is assigned and its attacker exists and is alive,
 * Start spawns one Skill_A_O_223019 effect under the target and passes the info on. It destroys
 * itself when that effect is gone or the battle leaves GAMEPLAY. The spawned effect, not this
 * object, applies the hit.
 */
using UnityEngine;
using System.Collections;
using Model;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_223019 : MonoBehaviour
{
    public AttackObjectInfo attackObjectInfo { get; set; }


    IEnumerator Start()
    {
        while (attackObjectInfo == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(gameObject);
                yield break;
            }
            yield return null;
        }

        // A destroyed or dead attacker cancels the skill before any effect is created.
        if (attackObjectInfo.go_Attacker == null)
        {
            Destroy(gameObject);
            yield break;
        }

        if (attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
        {
            Destroy(gameObject);
            yield break;
        }


        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223019) as GameObject;
        go.transform.parent = attackObjectInfo.go_Target.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.AddComponent<Skill_A_O_223019>().attackObjectInfo = attackObjectInfo;

        // go compares equal to null once the spawned effect has destroyed itself, and that ends
        // this wait.
        while (go != null)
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
