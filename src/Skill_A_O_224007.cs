/*
 * Runs one projectile against one target, starting as a child at the target's origin. It falls
 * from 750 units above over 0.3 s and explodes, and once the explosion particles stop it applies
 * the hit through the target's BattleUnitCtr. It then plays a light and a demon effect, and
 * destroys itself when those finish or the battle leaves GAMEPLAY.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_O_224007 : MonoBehaviour
{
    GameObject goBullet;
    GameObject goExplo;
    GameObject goDemon;
    GameObject goLightEffect;

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    void Awake()
    {
        goBullet = this.transform.FindChild("Bullet").gameObject;
        goExplo = this.transform.FindChild("Explo").gameObject;
        goDemon = this.transform.FindChild("Demon").gameObject;
        goLightEffect = this.transform.FindChild("LightEffect").gameObject;

        goBullet.SetActive(false);
        goExplo.SetActive(false);
        goDemon.SetActive(false);
        goLightEffect.SetActive(false);
    }

    IEnumerator Start()
    {
        // Leaving GAMEPLAY before the info arrives destroys the object without any hit.
        while (attackObjectInfo == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(this.gameObject);
                yield break;
            }

            yield return null;
        }

        Tweener tweener = HOTween.From(this.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.up * 750f).Ease(EaseType.Linear));

        goBullet.SetActive(true);
        while (!tweener.isComplete)
        {
            yield return null;
        }

        // Stopping emission instead of deactivating keeps the bullet's live particles visible
        // while the explosion plays.
        goBullet.particleSystem.enableEmission = false;
        goExplo.SetActive(true);
        goExplo.particleSystem.Play();
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_ATTACK_MISSILE));

        // This wait does not check the battle state; the hit happens only after the explosion
        // system stops.
        while (goExplo.particleSystem.isPlaying)
        {
            yield return null;
        }

        // A target destroyed mid-flight is skipped, and the after-effects still play.
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        goLightEffect.SetActive(true);
        goDemon.SetActive(true);
        goLightEffect.particleSystem.Play();
        goDemon.particleSystem.Play();

        while (goLightEffect.particleSystem.isPlaying || goDemon.particleSystem.isPlaying)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
                break;
            yield return null;
        }

        Destroy(this.gameObject);
        yield break;
    }
}
