/*
 * Shows an enemy skill's remaining cooldown as a one-decimal label, using the skill and card data
 * handed to Init. Update redraws it every frame, and hides it while the caster is stunned, asleep
 * or dead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleEnemySkillCoolTimeShow : MonoBehaviour
{
    public UILabel labelCoolTime { get; set; }

    bool isReady;

    A_SkillInfo _aSkillInfo;

    Model.player_card _cardInfo;

    Model.ref_skill _skillInfo;

    void Awake()
    {
        labelCoolTime = GetComponent<UILabel>();
    }

    public void Init(A_SkillInfo aActiveSkillInfo, Model.player_card aCardInfo, Model.ref_skill aSkillInfo)
    {
        _aSkillInfo = aActiveSkillInfo;
        _cardInfo = aCardInfo;
        _skillInfo = aSkillInfo;
        isReady = true;
    }

    IEnumerator Start()
    {
        while(!isReady)
        {
            yield return null;
        }
    }

    void Update( )
    {
        // Nothing is drawn until Init has supplied skill data.
        if(_skillInfo == null)
        {
            return;
        }

        if(_aSkillInfo.stateSkillCast == State.SKILL_STATE.STUN || _aSkillInfo.stateSkillCast == State.SKILL_STATE.SLEEP || _aSkillInfo._battleUnitCtr.unitLife == State.UNIT_LIFE.DEAD)
        {
            labelCoolTime.alpha = 0;
            return;
        }

        // Example: with maxCoolTime 10 and curCoolTime 3, ratio is 0.7 and the label shows 7.0. If
        // curCoolTime is above maxCoolTime, ratio goes negative and the label is hidden.
        float ratio = 1 - (_skillInfo.curCoolTime / _skillInfo.maxCoolTime);
        if(ratio > 1)
        {
            ratio = 1;
        }
        else if(ratio < 0)
        {
            labelCoolTime.alpha = 0;
            ratio = 0;
        }
        else
        {
            labelCoolTime.alpha = 1;
            labelCoolTime.text = (_skillInfo.maxCoolTime - _skillInfo.curCoolTime).ToString("N1");
        }
    }
}
