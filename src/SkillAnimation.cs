using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Model;
using State;

/// <summary>
/// What the skill animations (Skill_A_N) share: the wait for the members their SkilId_ class sets,
/// the check that ends a cast (the battle has left GAMEPLAY, or the attacker is gone or dead), and
/// the hand-over of the hits, by AttackObjectReceived or by one hit object (Skill_A_O_N) a hit.
/// </summary>
public static class SkillAnimation
{
    /// <summary>
    /// True while a member the cast waits for is unset and the battle is still in play.
    /// </summary>
    public static bool IsWaiting(object member)
    {
        return member == null && BattleDataManager.Ins.battleState == BATTLE_STATE.GAMEPLAY;
    }

    public static bool IsStopped(AttackObjectInfo aoi)
    {
        if (aoi == null || aoi.go_Attacker == null || BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
        {
            return true;
        }
        return aoi.go_Attacker.GetComponent<BattleUnitCtr>().unitLife == UNIT_LIFE.DEAD;
    }

    /// <summary>
    /// The first entry's attacker stands for the whole list, as in the other list animations.
    /// </summary>
    public static bool IsStopped(List<AttackObjectInfo> aoiList)
    {
        return aoiList == null || aoiList.Count == 0 || IsStopped(aoiList[0]);
    }

    /// <summary>
    /// Instantiates the prefab under parent, at its origin and scale one.
    /// </summary>
    public static GameObject Place(GameObject prefab, Transform parent)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>
    /// Hands one hit to its target, if the target is still there.
    /// </summary>
    public static void Hit(AttackObjectInfo aoi)
    {
        if (aoi.go_Target != null)
        {
            aoi.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(aoi);
        }
    }

    /// <summary>
    /// Hands each entry's shot_cnt hits to its target by AttackObjectReceived, one round of hits
    /// every interval seconds, until the rounds are done or the cast stops.
    /// </summary>
    public static IEnumerator Shots(List<AttackObjectInfo> aoiList, float interval)
    {
        int rounds = 0;
        foreach (AttackObjectInfo aoi in aoiList)
        {
            rounds = Mathf.Max(rounds, aoi.shot_cnt);
        }
        for (int i = 0; i < rounds && !IsStopped(aoiList); i++)
        {
            foreach (AttackObjectInfo aoi in aoiList)
            {
                if (i < aoi.shot_cnt)
                {
                    Hit(aoi);
                }
            }
            yield return new WaitForSeconds(interval);
        }
    }

    public static IEnumerator Shots(AttackObjectInfo aoi, float interval)
    {
        return Shots(new List<AttackObjectInfo> { aoi }, interval);
    }

    /// <summary>
    /// Makes the hit objects (make gives one for an entry; an entry gets one for each of its
    /// shot_cnt hits when perShot, else one), interval seconds apart, skipping entries whose target
    /// is gone; then waits until every hit object has destroyed itself or the battle leaves
    /// GAMEPLAY.
    /// </summary>
    public static IEnumerator HandOn(List<AttackObjectInfo> aoiList, bool perShot, float interval, Func<AttackObjectInfo, GameObject> make)
    {
        List<GameObject> goAttackList = new List<GameObject>();
        foreach (AttackObjectInfo aoi in aoiList)
        {
            for (int i = 0; i < (perShot ? aoi.shot_cnt : 1) && aoi.go_Target != null; i++)
            {
                goAttackList.Add(make(aoi));
                yield return new WaitForSeconds(interval);
            }
        }
        while (BattleDataManager.Ins.battleState == BATTLE_STATE.GAMEPLAY && goAttackList.Exists(go => go != null))
        {
            yield return null;
        }
    }

    public static IEnumerator HandOn(AttackObjectInfo aoi, bool perShot, float interval, Func<AttackObjectInfo, GameObject> make)
    {
        return HandOn(new List<AttackObjectInfo> { aoi }, perShot, interval, make);
    }
}
