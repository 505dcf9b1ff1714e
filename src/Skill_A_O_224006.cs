/*
 * Animates one meteor: it waits until the spawner sets isReady, then drops from 1000 units above
 * its position down to it over one second. On landing it swaps the bullet for two explosion
 * effects and a missile sound. It destroys itself once both explosion objects are gone or the
 * battle leaves GAMEPLAY, and applies no hit of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_O_224006 : MonoBehaviour
{
    GameObject goExplo1;
    GameObject goExplo2;
    GameObject goBullet;

    public bool isReady { get; set; }

    void Awake()
    {
        goExplo1 = this.transform.FindChild("Explo1").gameObject;
        goExplo2 = this.transform.FindChild("Explo2").gameObject;
        goBullet = this.transform.FindChild("bullet").gameObject;

        goExplo1.SetActive(false);
        goExplo2.SetActive(false);
        goBullet.SetActive(false);
    }

    IEnumerator Start()
    {
        while (!isReady)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(this.gameObject);
                yield return null;
            }

            yield return null;
        }

        goBullet.SetActive(true);
        // HOTween.From starts at the raised position and tweens back, so the meteor ends where the
        // spawner placed it; this wait does not check the battle state.
        Tweener tweener = HOTween.From(this.transform, 1.0f, new TweenParms().Prop("localPosition", this.transform.localPosition + Vector3.up * 1000f).Ease(EaseType.Linear));
        while (!tweener.isComplete)
        {
            yield return null;
        }

        // The offset is in world units, up to 0.1 horizontally and 0.2 vertically, so the second
        // burst does not sit exactly on the first.
        Vector3 rndPos = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.2f, 0.2f), 0);
        goExplo2.transform.position += rndPos;

        goBullet.SetActive(false);
        goExplo1.SetActive(true);
        goExplo2.SetActive(true);
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_ATTACK_MISSILE));

        // Unless the battle state changes, this loop ends only when the explosion children have
        // destroyed themselves.
        while (goExplo1 != null || goExplo2 != null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
                break;
            yield return null;
        }

        Destroy(this.gameObject);
        yield break;
    }
}
