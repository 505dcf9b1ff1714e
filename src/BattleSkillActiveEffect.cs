/*
 * Plays the cut-in banner shown when a unit fires a skill. It slides a background, the unit's
 * portrait and a skill label onto the screen, pops a speech bubble with the skill name and level,
 * holds for a second, then slides everything out. ActiveSkillEffect starts the sequence. The
 * coroutine loads the portrait atlas, fills the label text and runs timed HOTween steps.
 * Afterwards it restores the starting positions cached in Awake and hides the panel again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Model;
using State;
using Holoville.HOTween;
using System;

public class BattleSkillActiveEffect : MonoBehaviour
{
    public A_SkillInfo skillInfo { get; set; }

    #region private memebers
    private bool _isActive;

    private UIPanel panel;
    private UISprite sprSkillEffectBg;
    private UISprite sprSkillLabel;
    private UISprite sprSkillActiveCharacter;
    private UISprite sprSpeechBublle;
    private UILabel skillNameLabel;

    private CameraLookAndScaleControll battleCamera;

    /// <summary>
    /// Collects the messages of NullReferenceExceptions raised while filling the skill text; each
    /// one aborts that run of the banner.
    /// </summary>
    private List<string> exceptionList = new List<string>();

    /// <summary>
    /// World positions of the background, skill label and character sprites, in that order, used by
    /// ResetPosition.
    /// </summary>
    private Vector3[] originPos = new Vector3[3];
    #endregion

    #region public property
    /// <summary>
    /// True from just after the skill text is filled until the exit animation ends and positions
    /// are reset.
    /// </summary>
    public bool IsActive
    {
        get
        {
            return _isActive;
        }
    }
    #endregion

    void Awake()
    {
        battleCamera = BattleDataManager.Ins.battleManager.cameraLookAndScaleControll;

        panel = transform.GetComponent<UIPanel>();
        sprSkillEffectBg = transform.FindChild("Background").GetComponent<UISprite>();
        sprSkillLabel = transform.FindChild("SkillLabel").GetComponent<UISprite>();
        sprSkillActiveCharacter = transform.FindChild("SkillActiveCharacter").GetComponent<UISprite>();
        sprSpeechBublle = transform.FindChild("SpeechBublle").FindChild("BublleSprite").GetComponent<UISprite>();
        skillNameLabel = transform.FindChild("SpeechBublle").FindChild("Label").GetComponent<UILabel>();

        // Every part starts invisible, and the panel alpha is zeroed as well, so nothing shows
        // until a skill fires.
        sprSkillEffectBg.alpha = 0.0f;
        sprSkillLabel.alpha = 0.0f;
        sprSkillActiveCharacter.alpha = 0.0f;

        skillNameLabel.alpha = 0.0f;
        sprSpeechBublle.alpha = 0.0f;

        originPos[0] = sprSkillEffectBg.transform.position;
        originPos[1] = sprSkillLabel.transform.position;
        originPos[2] = sprSkillActiveCharacter.transform.position;

        panel.alpha = 0.0f;
    }


    /// <summary>
    /// A null skill is ignored. Otherwise the skill is stored before the coroutine starts, so the
    /// coroutine's wait loop passes at once.
    /// </summary>
    public void ActiveSkillEffect(A_SkillInfo aActiveSkill)
    {
        if (aActiveSkill == null)
            return;

        skillInfo = aActiveSkill;

        StartCoroutine(CoActiveSkillEffect());
    }

    IEnumerator CoActiveSkillEffect()
    {
        while (skillInfo == null)
            yield return null;

        // LoadAtlas runs outside the try, so a null reference while resolving the portrait is not
        // caught there.
        yield return StartCoroutine(LoadAtlas());

        #region Load Skill Data
        try
        {
            LoadSkillData();
        }
        catch (NullReferenceException e)
        {
            string exceptionString = e.Message;
            exceptionList.Add(exceptionString);

            // On failure the banner never shows: _isActive stays false and the panel alpha stays
            // 0.
            yield break;
        }
        #endregion

        _isActive = true;
        // The bubble's parent starts with zero height (scale 1,0,0), so the later tween to (1,1,1)
        // with EaseOutBack pops it open vertically with a slight overshoot.
        sprSpeechBublle.transform.parent.localScale = Vector3.right;

        panel.alpha = 1.0f;
        sprSkillEffectBg.alpha = 1.0f;
        // From tweens start at the given absolute local position, here (-200,0,0), and move back
        // to the sprite's current position.
        HOTween.From(sprSkillEffectBg.transform, 0.15f, new TweenParms().Prop("localPosition", Vector3.left * 200.0f)
            .Ease(EaseType.Linear));
        // WaitForSeconds uses scaled time, so the entries are staggered 0.03 s apart and the
        // sequence stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(0.03f);
        HOTween.From(sprSkillActiveCharacter.transform, 0.15f, new TweenParms().Prop("localPosition", Vector3.right * 200.0f)
            .Ease(EaseType.Linear));
        HOTween.To(sprSkillActiveCharacter, 0.15f, new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.Linear));
        
        yield return new WaitForSeconds(0.03f);
        // The label enters from local position (200,-52,0) after a further 0.03 s delay. Its alpha
        // tween has no delay, so it starts fading in before it moves.
        HOTween.From(sprSkillLabel.transform, 0.1f, new TweenParms().Delay(0.03f).Prop("localPosition", Vector3.right * 200.0f + Vector3.down * 52.0f)
            .Ease(EaseType.Linear));
        HOTween.To(sprSkillLabel, 0.1f, new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.Linear));


        yield return new WaitForSeconds(0.03f);
        sprSpeechBublle.alpha = 1.0f;
        skillNameLabel.alpha = 1.0f;
        HOTween.To(sprSpeechBublle.transform.parent, 0.1f, new TweenParms().Prop("localScale", Vector3.one)
            .Ease(EaseType.EaseOutBack));
        

        // Timeline: about 0.09 s of staggered entry, a 1.0 s hold, then the exit. The whole run is
        // roughly 1.25 s plus the frame spent in LoadAtlas.
        yield return new WaitForSeconds(1.0f);
        HOTween.To(sprSkillEffectBg.transform, 0.15f, new TweenParms().Prop("localPosition", Vector3.left * 200.0f)
            .Ease(EaseType.Linear));
        HOTween.To(sprSkillEffectBg, 0.15f, new TweenParms().Prop("alpha", 0.0f).Ease(EaseType.Linear));
        
        HOTween.To(sprSkillActiveCharacter.transform, 0.15f, new TweenParms().Prop("localPosition", Vector3.right * 200.0f)
            .Ease(EaseType.Linear));
        HOTween.To(sprSkillActiveCharacter, 0.15f, new TweenParms().Prop("alpha", 0.0f).Ease(EaseType.Linear));

        HOTween.To(sprSkillLabel.transform, 0.15f, new TweenParms().Prop("localPosition", Vector3.right * 200.0f + Vector3.down * 52.0f)
            .Ease(EaseType.Linear));
        HOTween.To(sprSkillLabel, 0.15f, new TweenParms().Prop("alpha", 0.0f).Ease(EaseType.Linear));

        // The bubble exits by collapsing to zero width (scale 0,1,0). Its sprite and text alphas
        // stay 1, so the panel alpha in ResetPosition is what hides them.
        HOTween.To(sprSpeechBublle.transform.parent, 0.15f, new TweenParms().Prop("localScale",Vector3.up)
            .Ease(EaseType.Linear));


        // 0.16 s is just longer than the 0.15 s exit tweens, so the reset happens after they end.
        yield return new WaitForSeconds(0.16f);
        _isActive = false;
        skillInfo = null;
        ResetPosition();
    }

    /// <summary>
    /// Restores the cached world positions and the bubble's scale. It hides only by panel alpha;
    /// sprite alphas are left as the exit tweens set them.
    /// </summary>
    void ResetPosition()
    {
        panel.alpha = 0.0f;
        sprSkillEffectBg.transform.position = originPos[0];
        sprSkillLabel.transform.position = originPos[1];
        sprSkillActiveCharacter.transform.position = originPos[2];

        sprSpeechBublle.transform.parent.localScale = Vector3.one;
    }

    #region load data
    /// <summary>
    /// These only change panel alpha and do not stop a running sequence. The coroutine itself sets
    /// alpha to 1 at its start and to 0 at reset.
    /// </summary>
    public void UnseenEffect()
    {
        panel.alpha = 0.0f;
    }

    public void ShowEffect()
    {
        panel.alpha = 1.0f;
    }

    /// <summary>
    /// Looks for an atlas named card_id + "_MAtlas" in bundle 4 "Card_M", then 19 "Card_Add_01",
    /// then 23 "Card_Add_02". For card_id 1001 that is atlas "1001_MAtlas" with sprite "1001_M". If
    /// all three miss, a null atlas is assigned.
    /// </summary>
    IEnumerator LoadAtlas()
    {
        // SingleOrDefault gives null when no bundle entry matches and throws when more than one
        // does.
        bl_assetbundle dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 4)
                                                               .Where(r => r.assetbundle_name == "Card_M").SingleOrDefault();

        UIAtlas atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, skillInfo._battleUnitCtr._cardInfo.card_id + "_MAtlas");

        if (atlas == null)
        {
            dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 19)
                                                        .Where(r => r.assetbundle_name == "Card_Add_01").SingleOrDefault();

            atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, skillInfo._battleUnitCtr._cardInfo.card_id + "_MAtlas");

            if (atlas == null)
            {
                dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 23)
                                                            .Where(r => r.assetbundle_name == "Card_Add_02").SingleOrDefault();

                atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, skillInfo._battleUnitCtr._cardInfo.card_id + "_MAtlas");
            }
        }

        sprSkillActiveCharacter.atlas = atlas;
        sprSkillActiveCharacter.spriteName = skillInfo._battleUnitCtr._cardInfo.card_id + "_M";
        sprSkillActiveCharacter.MakePixelPerfect();

        // All loading above is synchronous; this only yields a single frame.
        yield return null;
    }

    void LoadSkillData()
    {
        // Builds text such as "Fireball\n Lv.3". A null skill record here raises the
        // NullReferenceException caught by the coroutine.
        skillNameLabel.text = skillInfo._skillInfo.skill_name + "\n Lv." + skillInfo._skillInfo.skill_lv;
    }
    #endregion
}
