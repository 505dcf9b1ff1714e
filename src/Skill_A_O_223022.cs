/*
 * Conditional buff effect. It plays the "Icon" particle burst on the target. When that finishes,
 * it acts only if the target's card attribute is 130302: it plays the drill and two explosion
 * bursts and then applies the hit. Otherwise it destroys itself and the target is unaffected.
 */
using UnityEngine;
using System.Collections;
using Model;

public class Skill_A_O_223022 : MonoBehaviour
{
    public AttackObjectInfo attackObjectInfo { get; set; }
    GameObject goIcon;
    GameObject goDrill;
    GameObject goExplo1;
    GameObject goExplo2;

    void Awake()
    {
        goIcon = transform.FindChild("Icon").gameObject;
        goDrill = transform.FindChild("Drill").gameObject;
        goExplo1 = transform.FindChild("Explo1").gameObject;
        goExplo2 = transform.FindChild("Explo2").gameObject;
    }
    IEnumerator Start()
    {
        while (attackObjectInfo == null)
        {
            yield return null;
        }

        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
        {
            Destroy(gameObject);
            yield break;
        }

        BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();

        // Emit(1) fires a single particle. The loop waits while the system still reports it is
        // playing.
        goIcon.particleSystem.Emit(1);
        while (goIcon.particleSystem.isPlaying)
        {
            yield return null;
        }

        // The attribute is checked after the icon plays, so a target that does not match still
        // shows the icon.
        if (targetBuc._cardInfo.attribute != 130302)
        {
            Destroy(gameObject);
            yield break;
        }

        goExplo1.particleSystem.Emit(1);
        goExplo2.particleSystem.Emit(1);
        goDrill.particleSystem.Emit(1);
        // Explo2 is not waited on. The hit lands once Explo1 and Drill have stopped.
        while (goExplo1.particleSystem.isPlaying || goDrill.particleSystem.isPlaying)
        {
            yield return null;
        }

        targetBuc.AttackObjectReceived(attackObjectInfo);
        Destroy(gameObject);
    }
}
