/*
 * Plays a prison effect over one target in the UI: three lines stretch in at 0.3 s intervals, and
 * each line's completion slams the prison sprite in with hit particles. After the third line the
 * prison pulses and the magic circle blinks. Start waits for that phase and the pulse to finish,
 * then fades the prison and collapses the lines before destroying the object. LineHitEffect and
 * Start share prisonTween, masicCircleTween and isFirstSequenceOver, so the callback must run
 * before Start's later waits read prisonTween. It applies no hit itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_O_224005 : MonoBehaviour
{
    UISprite sprPrison;
    GameObject[] goLine = new GameObject[3];
    UISprite sprMasicCircle;
    GameObject[] goHitEffect = new GameObject[3];
    GameObject goDust;

    /// <summary>
    /// Cached in Awake because Start reparents the object under it and scales the whole effect to
    /// 1.3.
    /// </summary>
    Transform uiRoot;
    Tweener prisonTween;
    Tweener masicCircleTween;

    /// <summary>
    /// Set only by the third line's callback; Start's first wait depends on it.
    /// </summary>
    bool isFirstSequenceOver = false;

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    void Awake()
    {
        uiRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
        sprPrison = this.transform.FindChild("Prison").GetComponent<UISprite>();
        goLine[0] = this.transform.FindChild("Line1").gameObject;
        goLine[1] = this.transform.FindChild("Line2").gameObject;
        goLine[2] = this.transform.FindChild("Line3").gameObject;
        goHitEffect[0] = this.transform.FindChild("HitEffect").FindChild("Effect1").gameObject;
        goHitEffect[1] = this.transform.FindChild("HitEffect").FindChild("Effect2").gameObject;
        goHitEffect[2] = this.transform.FindChild("HitEffect").FindChild("Effect3").gameObject;
        goDust = this.transform.FindChild("Dust").gameObject;
        sprMasicCircle = this.transform.FindChild("MasicCircle").GetComponent<UISprite>();

        sprPrison.alpha = 0;
        goLine[0].SetActive(false);
        goLine[1].SetActive(false);
        goLine[2].SetActive(false);
        sprMasicCircle.alpha = 0;
    }

    IEnumerator Start()
    {
        // Unlike the later waits, this one does not check the battle state.
        while (attackObjectInfo == null)
            yield return null;

        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
        {
            Destroy(this.gameObject);
            yield break;
        }

        this.transform.parent = uiRoot;
        this.transform.localScale = Vector3.one * 1.3f;

        goLine[0].transform.localScale = new Vector3(0, 1, 1);
        goLine[1].transform.localScale = new Vector3(0, 1, 1);
        goLine[2].transform.localScale = new Vector3(0, 1, 1);

        goLine[0].SetActive(true);
        goLine[1].SetActive(true);
        goLine[2].SetActive(true);

        // With 0.2 s tweens and delays of 0, 0.3 and 0.6 s, the lines finish at 0.2, 0.5 and 0.8
        // s, and each passes its index 1 to 3 to LineHitEffect.
        HOTween.To(goLine[0].transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).OnComplete(LineHitEffect, 1));
        HOTween.To(goLine[1].transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Delay(0.3f).OnComplete(LineHitEffect, 2));
        HOTween.To(goLine[2].transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Delay(0.6f).OnComplete(LineHitEffect, 3));

        while (!isFirstSequenceOver)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                if (prisonTween != null) prisonTween.Kill();
                if (masicCircleTween != null) masicCircleTween.Kill();
                Destroy(this.gameObject);
                yield break;
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        while (!prisonTween.isComplete)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                if (prisonTween != null) prisonTween.Kill();
                if (masicCircleTween != null) masicCircleTween.Kill();
                Destroy(this.gameObject);
                yield break;
            }

            yield return null;
        }

        prisonTween = HOTween.To(sprPrison, 0.5f, new TweenParms().Prop("alpha", 0f));
        // Vector3.right is (1, 0, 0), so the lines keep their width and flatten to zero height
        // while the prison fades over 0.5 s.
        HOTween.To(goLine[0].transform, 0.2f, new TweenParms().Prop("localScale", Vector3.right));
        HOTween.To(goLine[1].transform, 0.2f, new TweenParms().Prop("localScale", Vector3.right));
        HOTween.To(goLine[2].transform, 0.2f, new TweenParms().Prop("localScale", Vector3.right));

        while (!prisonTween.isComplete)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                if (prisonTween != null) prisonTween.Kill();
                if (masicCircleTween != null) masicCircleTween.Kill();
                break;
            }

            yield return null;
        }

        Destroy(this.gameObject);
        yield break;
    }

    /// <summary>
    /// Each call restarts the prison sprite at full alpha and shrinks it from 1.5 to 1 with an
    /// elastic ease. The line index, read from the first element of the callback's parameter array,
    /// picks which hit effect emits.
    /// </summary>
    void LineHitEffect(TweenEvent data)
    {
        // Killing the previous tween keeps an earlier line's slam from fighting the new one.
        if (prisonTween != null) prisonTween.Kill();

        sprPrison.alpha = 1;
        sprPrison.transform.localScale = Vector3.one;
        prisonTween = HOTween.From(sprPrison.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 1.5f).Ease(EaseType.EaseOutElastic));

        switch ((int)((object[])data.parms)[0])
        {
            case 1:
                goHitEffect[0].particleSystem.Emit(1);
                goDust.particleSystem.Emit(1);
                break;

            case 2:
                goHitEffect[1].particleSystem.Emit(1);
                break;

            case 3:
                goHitEffect[2].particleSystem.Emit(1);
                goDust.particleSystem.Emit(1);

                // Two 1 s yoyo loops take the prison alpha from 1 to 0.5 and back. The circle's
                // four 0.5 s loops go 0, 1, 0, 1, 0, so it ends hidden. This replaces prisonTween
                // and leaves the scale slam above to finish on its own.
                prisonTween = HOTween.To(sprPrison, 1, new TweenParms().Prop("alpha", 0.5f).Ease(EaseType.Linear).Loops(2, LoopType.Yoyo));
                masicCircleTween = HOTween.To(sprMasicCircle, 0.5f, new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.Linear).Loops(4, LoopType.Yoyo));
                isFirstSequenceOver = true;

                break;
        }
    }
}
