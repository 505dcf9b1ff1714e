/*
 * Plays a staged hit on one target. It waits for its attack info and cancels if play has stopped.
 * It emits the icon particle and waits for it to finish. Only if the target's attribute is 130301
 * does it then emit the drill and explosion particles and pass the hit to the target. It destroys
 * itself in every case.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_224002 : MonoBehaviour {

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

        BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();

        goIcon.particleSystem.Emit(1);

        while (goIcon.particleSystem.isPlaying)
            yield return null;

        // The attribute is checked only after the icon has played, so a mismatched target still
        // shows the icon but takes no hit.
        if (targetBuc._cardInfo.attribute != 130301)
        {
            Destroy(gameObject);
            yield break;
        }

        goExplo1.particleSystem.Emit(1);
        goExplo2.particleSystem.Emit(1);
        goDrill.particleSystem.Emit(1);

        // Only Explo1 and Drill are waited on. Damage is applied once both have stopped playing.
        while (goExplo1.particleSystem.isPlaying || goDrill.particleSystem.isPlaying)
            yield return null;

        targetBuc.AttackObjectReceived(attackObjectInfo);

        Destroy(gameObject);
    }
}
