/*
 * Shows a raid boss skill warning banner and then casts the skill. Awake caches the panel and
 * three labels and hides them. Active starts CoActiveEffect, which flies the skill label in from
 * the right and both warning labels in from the left, drifts them, and flies them out the opposite
 * side. About 1.5 s after the call, it casts the skill on the boss unit if the unit is still
 * alive.
 */
using UnityEngine;
using System.Collections;

using Holoville.HOTween;

public class RaidBossSkillActiveEffect : MonoBehaviour
{
    private GameObject goRaidBossSkillLabel;
    private GameObject goWarningLabel_1;
    private GameObject goWarningLabel_2;

    private UIPanel panel;

    void Awake()
    {
        panel = GetComponent<UIPanel>();
        goRaidBossSkillLabel = transform.FindChild("RaidBossSkillLabel").gameObject;
        goWarningLabel_1 = transform.FindChild("WarningLabel_1").gameObject;
        goWarningLabel_2 = transform.FindChild("WarningLabel_2").gameObject;

        goRaidBossSkillLabel.SetActive(false);
        goWarningLabel_1.SetActive(false);
        goWarningLabel_2.SetActive(false);
    }

    //레이드 보스 스킬 액티브시 출력하는 함수
    public void Active(BattleUnitCtr aRaidBossBUC, A_SkillInfo aUseSkill)
    {
        StartCoroutine(CoActiveEffect(aRaidBossBUC, aUseSkill));
    }

    //강제로 끄는 함수 
    public void EffectOff()
    {
        // Only hides the panel; a running CoActiveEffect continues and still casts the skill at
        // its end.
        panel.alpha = 0.0f;
    }

    private IEnumerator CoActiveEffect(BattleUnitCtr aRaidBossBUC, A_SkillInfo aUseSkill)
    {
        // Start positions are reset on each call, so a repeated activation flies in from the same
        // off-screen points.
        goRaidBossSkillLabel.transform.localPosition = Vector3.right * 1024.0f;
        goWarningLabel_1.transform.localPosition = Vector3.left * 1600.0f;
        goWarningLabel_2.transform.localPosition = Vector3.left * 1600.0f;

        goRaidBossSkillLabel.SetActive(true);
        goWarningLabel_1.SetActive(true);
        goWarningLabel_2.SetActive(true);


        // Timing: a 0.2 s fly-in held until 0.3 s, a 1.0 s slow 50-unit drift, then a 0.2 s
        // fly-out, about 1.5 s in all.
        HOTween.To(goRaidBossSkillLabel.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.right * 25.0f).Ease(EaseType.Linear));
        HOTween.To(goWarningLabel_1.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.up * 50.0f + Vector3.left * 25.0f).Ease(EaseType.Linear));
        HOTween.To(goWarningLabel_2.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.down * 50.0f + Vector3.left * 25.0f).Ease(EaseType.Linear));

        yield return new WaitForSeconds(0.3f);

        HOTween.To(goRaidBossSkillLabel.transform, 1.0f, new TweenParms().Prop("localPosition", Vector3.left * 25.0f).Ease(EaseType.Linear));
        HOTween.To(goWarningLabel_1.transform, 1.0f, new TweenParms().Prop("localPosition", Vector3.up * 50.0f + Vector3.right * 25.0f).Ease(EaseType.Linear));
        HOTween.To(goWarningLabel_2.transform, 1.0f, new TweenParms().Prop("localPosition", Vector3.down * 50.0f + Vector3.right * 25.0f).Ease(EaseType.Linear));

        yield return new WaitForSeconds(1.0f);

        HOTween.To(goRaidBossSkillLabel.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.left * 1024.0f).Ease(EaseType.Linear));
        HOTween.To(goWarningLabel_1.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.up * 50.0f + Vector3.right * 1600.0f).Ease(EaseType.Linear));
        HOTween.To(goWarningLabel_2.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.down * 50.0f + Vector3.right * 1600.0f).Ease(EaseType.Linear));

        yield return new WaitForSeconds(0.2f);

        //죽은 상태에서는 스킬을 사용하지 않음.
        if(aRaidBossBUC != null && aRaidBossBUC.unitLife != State.UNIT_LIFE.DEAD )
        {
            aRaidBossBUC.CastSkill(aUseSkill);
        }

        // The labels are hidden only after the cast, so they also stay hidden when the cast is
        // skipped.
        goRaidBossSkillLabel.SetActive(false);
        goWarningLabel_1.SetActive(false);
        goWarningLabel_2.SetActive(false);

    }

}
