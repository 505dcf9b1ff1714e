/*
 * Plays one projectile hit: an attack flash with sound and a brief camera shake, then blood 0.3
 * seconds later, then the hit burst 0.1 seconds after that. It then hands the entry to the
 * target's BattleUnitCtr. The entry is assigned after creation, so Start polls for it. The object
 * destroys itself when all three effects stop or gameplay ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_A_O_221104 : MonoBehaviour
{
    ParticleSystem attack;
    ParticleSystem blood;
    ParticleSystem hit;

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    void Awake ()
    {
        attack = transform.FindChild("Sub1").particleSystem;
        blood = transform.FindChild("Sub2").particleSystem;
        hit = transform.FindChild("Sub3").particleSystem;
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

        // Detached so that destroying its parent, such as the target it may be spawned under, does
        // not remove the effect.
        transform.parent = null;

        attack.particleSystem.Play();
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_ARMS_940117));
        BattleDataManager.Ins.battleManager.shakeCamera.DoShake(0.1f);

        yield return new WaitForSeconds(0.3f);

        blood.particleSystem.Play();

        yield return new WaitForSeconds(0.1f);

        hit.particleSystem.Play();

        // The target can be destroyed during the 0.4 seconds of waits. A destroyed component
        // compares equal to null, which skips the hit report.
        if (targetBuc == null)
        {
            Destroy(gameObject);
            yield break;
        }

        targetBuc.AttackObjectReceived(attackObjectInfo);

        while (attack.particleSystem.isPlaying || blood.particleSystem.isPlaying || hit.particleSystem.isPlaying)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
                break;

            yield return 0;
        }

        Destroy(gameObject);
    }
}
