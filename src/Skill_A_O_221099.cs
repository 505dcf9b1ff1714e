/*
 * Plays a two-part particle effect for one attack entry and destroys itself when both parts stop
 * or the battle leaves gameplay. The entry is assigned after creation, so Start polls for it each
 * frame. A missing target, or a target without BattleUnitCtr, ends it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_A_O_221099 : MonoBehaviour
{
    ParticleSystem goExplo1;
    ParticleSystem goExplo2;

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    void Awake ()
    {
        // The prefab needs children named Sub1 and Sub2 carrying particle systems, or these lines
        // throw.
        goExplo1 = transform.FindChild("Sub1").particleSystem;
        goExplo2 = transform.FindChild("Sub2").particleSystem;
    }

    IEnumerator Start ()
    {
        while (attackObjectInfo == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(gameObject);
                yield break;
            }

            yield return 0;
        }

        if (attackObjectInfo.go_Target == null)
        {
            Destroy(gameObject);
            yield break;
        }

        BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();

        if (targetBuc == null)
        {
            Destroy(gameObject);
            yield break;
        }

        transform.parent = null;

        goExplo1.Play();
        goExplo2.Play();

        while (goExplo1.isPlaying || goExplo2.isPlaying)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
                break;

            yield return 0;
        }

        Destroy(gameObject);
    }
}
