/*
 * Runs a ring-barrage skill: three circles of bullet children are laid out at 750 times their
 * authored positions, shuffled, and revealed circle by circle as each bullet flies out from the
 * centre. After a short pause it spawns one falling projectile per entry in attackObjectInfoList.
 * Each projectile is parented to its entry's target and carries the info it uses to apply the hit.
 * The object then stays alive until all those projectiles are gone or the battle leaves GAMEPLAY,
 * and destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_224007 : MonoBehaviour
{
    GameObject goAttackCircle1;
    GameObject goAttackCircle2;
    GameObject goAttackCircle3;

    /// <summary>
    /// Each list holds its circle's children in the order they will be revealed, which Awake
    /// randomizes.
    /// </summary>
    List<GameObject> bulletArray1 = new List<GameObject>();
    List<GameObject> bulletArray2 = new List<GameObject>();
    List<GameObject> bulletArray3 = new List<GameObject>();

    public List<Model.AttackObjectInfo> attackObjectInfoList = new List<Model.AttackObjectInfo>();

    void Awake()
    {
        goAttackCircle1 = this.transform.FindChild("AttackCircle1").gameObject;
        goAttackCircle2 = this.transform.FindChild("AttackCircle2").gameObject;
        goAttackCircle3 = this.transform.FindChild("AttackCircle3").gameObject;

        // Multiplying by 750 spreads the children out from the circle centre, so a child at (0.5,
        // 0, 0) ends up at (375, 0, 0).
        foreach (Transform tran in goAttackCircle1.transform)
        {
            tran.localPosition *= 750f;
            bulletArray1.Add(tran.gameObject);
        }

        foreach (Transform tran in goAttackCircle2.transform)
        {
            tran.localPosition *= 750f;
            bulletArray2.Add(tran.gameObject);
        }

        foreach (Transform tran in goAttackCircle3.transform)
        {
            tran.localPosition *= 750f;
            bulletArray3.Add(tran.gameObject);
        }

        // Circles stay hidden until Start reveals them one after another.
        goAttackCircle1.SetActive(false);
        goAttackCircle2.SetActive(false);
        goAttackCircle3.SetActive(false);

        // A light shuffle: ten times, one child is moved to the end of the list. Integer
        // Random.Range excludes its maximum, so the picked index runs from 0 to Count - 2 and the
        // current last element is never the one moved.
        for (int i = 0; i < 10; i++)
        {
            int rnd = UnityEngine.Random.Range(0, bulletArray1.Count - 1);
            GameObject go = bulletArray1[rnd];

            bulletArray1.Remove(go);
            bulletArray1.Add(go);
        }

        for (int i = 0; i < 10; i++)
        {
            int rnd = UnityEngine.Random.Range(0, bulletArray2.Count - 1);
            GameObject go = bulletArray2[rnd];

            bulletArray2.Remove(go);
            bulletArray2.Add(go);
        }

        for (int i = 0; i < 10; i++)
        {
            int rnd = UnityEngine.Random.Range(0, bulletArray3.Count - 1);
            GameObject go = bulletArray3[rnd];

            bulletArray3.Remove(go);
            bulletArray3.Add(go);
        }
    }

    IEnumerator Start()
    {
        // attackObjectInfoList starts as an empty list, so this wait only loops if a caller
        // assigns null; an empty list goes straight on and spawns no projectiles.
        while (attackObjectInfoList == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(this.gameObject);
                yield return null;
            }

            yield return null;
        }

        goAttackCircle1.SetActive(true);
        for (int i = 0; i < bulletArray1.Count; i++)
        {
            GameObject bullet = bulletArray1[i];
            // HOTween.From animates from the zero position to the scaled position set in Awake, so
            // each bullet flies outward over 0.3 s, with a new one starting every 0.05 s.
            HOTween.From(bullet.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
            yield return new WaitForSeconds(0.05f);
        }

        goAttackCircle2.SetActive(true);
        for (int i = 0; i < bulletArray2.Count; i++)
        {
            GameObject bullet = bulletArray2[i];
            HOTween.From(bullet.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
            yield return new WaitForSeconds(0.05f);
        }

        goAttackCircle3.SetActive(true);
        for (int i = 0; i < bulletArray3.Count; i++)
        {
            GameObject bullet = bulletArray3[i];
            HOTween.From(bullet.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(0.5f);

        List<GameObject> attackList = new List<GameObject>();
        for (int i = 0; i < attackObjectInfoList.Count; i++)
        {
            Model.AttackObjectInfo aoi = attackObjectInfoList[i];
            // Projectiles are placed at their target's local origin and spawned 0.1 s apart;
            // Skill_A_O_224007 then runs the fall and the hit.
            GameObject go = Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_O_224007) as GameObject;
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.AddComponent<Skill_A_O_224007>().attackObjectInfo = aoi;

            yield return new WaitForSeconds(0.1f);

            attackList.Add(go);
        }

        // Destroyed projectiles compare equal to null under Unity's rules, so cnt counts finished
        // ones; once every one is gone, or the list was empty (0 == 0), the loop ends.
        while (true)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
                break;

            int cnt = 0;
            for (int i = 0; i < attackList.Count; i++)
            {
                GameObject attack = attackList[i];
                if (attack == null)
                    cnt++;
            }

            if (cnt == attackList.Count)
                break;

            yield return null;
        }

        Destroy(this.gameObject);
        yield break;
    }
}
