/*
 * Stages a single-target skill in two steps. Once attackObjectInfo is assigned and the attacker is
 * still alive, it shows its "Sub" child as a ready effect and waits until that child has been
 * destroyed. It then spawns a Skill_A_O_224008 on the target, which applies the hit, and destroys
 * itself when that object is gone or the battle leaves GAMEPLAY.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_224008 : MonoBehaviour
{
    GameObject goReady;

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    void Awake()
    {
        goReady = this.transform.FindChild("Sub").gameObject;
        goReady.SetActive(false);
    }

    IEnumerator Start()
    {
        while (attackObjectInfo == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(this.gameObject);
                yield break;
            }

            yield return null;
        }

        // Both checks run only once, before the ready effect starts; the attacker dying later does
        // not cancel the skill.
        if (attackObjectInfo.go_Attacker == null)
        {
            Destroy(this.gameObject);
            yield break;
        }

        if (attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
        {
            Destroy(this.gameObject);
            yield break;
        }

        goReady.SetActive(true);

        // This wait has no battle-state check, so the skill continues only after the child object
        // is destroyed.
        while (goReady != null)
        {
            yield return null;
        }

        GameObject go = Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_O_224008) as GameObject;
        go.transform.parent = attackObjectInfo.go_Target.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.AddComponent<Skill_A_O_224008>().attackObjectInfo = attackObjectInfo;

        // The comparison to null becomes true once the spawned object has been destroyed.
        while (go != null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
                break;

            yield return null;
        }

        Destroy(this.gameObject);
        yield break;
    }
}
