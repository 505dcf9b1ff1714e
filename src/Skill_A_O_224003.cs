/*
 * Plays a staged hit on one target. It waits for the attack info, stops if the battle has left
 * GAMEPLAY, and plays the icon particle to completion. It then applies drill, explosions and
 * damage only when the target's attribute is 130302, and removes itself at the end of every path.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_224003 : MonoBehaviour
{
    GameObject goIcon;
    GameObject goDrill;
    GameObject goExplo1;
    GameObject goExplo2;

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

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
            yield return null;

        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
        {
            Destroy(gameObject);
            yield break;
        }

        // The target is taken from the attack info without a null check, so go_Target must be
        // present here.
        BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();

        goIcon.particleSystem.Emit(1);

        while (goIcon.particleSystem.isPlaying)
            yield return null;

        // A target with a different attribute gets only the icon. The object is destroyed without
        // dealing damage.
        if (targetBuc._cardInfo.attribute != 130302)
        {
            Destroy(gameObject);
            yield break;
        }

        goExplo1.particleSystem.Emit(1);
        goExplo2.particleSystem.Emit(1);
        goDrill.particleSystem.Emit(1);

        // Explo2 is emitted but not waited on. The hit lands when Explo1 and Drill have both
        // finished.
        while (goExplo1.particleSystem.isPlaying || goDrill.particleSystem.isPlaying)
            yield return null;

        targetBuc.AttackObjectReceived(attackObjectInfo);

        Destroy(gameObject);
    }
}
