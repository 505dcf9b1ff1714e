/*
 * Plays the raid boss intro cut scene and then hands control back to the battle. Awake loads the
 * boss sprite from an asset bundle, choosing one of two atlases by BattleDataManager's
 * awakened-boss flag, hides the sprite and sets Time.timeScale to 1. Start chains the tweens by
 * waiting on each one's completion: the background and lines fade in, then the boss appears and
 * bobs while WarnigAnimation and LineAnimation run alongside. Finally the boss slides out, and its
 * fade's OnComplete calls FinishCutScene, which fades the panel, sets the battle time scale and
 * destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core;

using Model;

public class RaidBossCutScene : MonoBehaviour
{
    public UIPanel panel;
    public UISprite backgroundSpr;
    public UISprite upperLineSpr;
    public UISprite bottomLineSpr;
    public UISprite bossSprite;
    public UISprite warningSprite;
    public UISprite wakeBossLabel;
    public UISprite wakeBossLabelBG;

    private float originGameSpeed;

    private UIAtlas bossAtlas; //각성 여부따라 아틀라스 변경

	// Use this for initialization
	void Awake ()
	{
        // SingleOrDefault gives null if no entry matches and throws if several do.
        bl_assetbundle ShooterFor = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 39).Where(r => r.assetbundle_name == "Card_G").SingleOrDefault();

        if (BattleDataManager.Ins.isWakeRaidBoss == true)
        {
            bossAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(ShooterFor, "174081_gAtlas");

            bossSprite.atlas = bossAtlas;
            bossSprite.spriteName = "174081_g";
        }
        else
        {
            bossAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(ShooterFor, "174071_gAtlas");

            bossSprite.atlas = bossAtlas;
            bossSprite.spriteName = "174071_g";
        }
        
        // Pixel-perfect sizing comes first and the 1.3 scale after it, so the enlargement applies
        // to the sprite's native size.
        bossSprite.MakePixelPerfect();
        bossSprite.transform.localScale = Vector3.one * 1.3f;
        bossSprite.alpha = 0.0f;
        
        originGameSpeed = BattleDataManager.Ins.battleSpeed;

        // WaitForSeconds in this class runs on scaled time. Setting the scale to 1 plays the scene
        // at normal speed whatever the battle speed is, until CoFinishCutScene sets it again.
        Time.timeScale = 1.0f;

        //프로토타입용 BGM끄기
        Destroy(GameObject.Find("PLAY_BGM"));
	}
	
	IEnumerator Start ()
	{
        yield return null;

        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_RAID_CUTSCENE_960110));

	    HOTween.To(backgroundSpr, 0.3f, new TweenParms().Prop("alpha", 0.3f));
        Tweener upperLineTweener = HOTween.To(upperLineSpr, 0.5f, new TweenParms().Prop("alpha", 1.0f));
        HOTween.To(bottomLineSpr, 0.3f, new TweenParms().Prop("alpha", 1.0f));
        // The upper line fade is the longest of the three fades at 0.5 s, so waiting on it waits
        // for all of them.
        while(!upperLineTweener.isComplete)
        {
            yield return null;
        }

        StartCoroutine(LineAnimation());

        HOTween.To(bossSprite, 0.3f, new TweenParms().Prop("alpha", 1.0f));
        // The variable is reused for the boss move, so the next wait covers the 0.3 s entrance.
        upperLineTweener = HOTween.To(bossSprite.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.one));
        HOTween.To(bossSprite.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 1.3f));

        StartCoroutine(WarnigAnimation());
        while (!upperLineTweener.isComplete)
        {
            yield return null;
        }

        // Six yoyo loops of 0.5 s bob the boss for 3 s. An even loop count ends it back at its
        // start position.
        upperLineTweener = HOTween.To(bossSprite.transform, 0.5f, new TweenParms().Prop("localPosition", Vector3.up * 10.0f).Loops(6, LoopType.Yoyo));

        while (!upperLineTweener.isComplete)
        {
            yield return null;
        }

        upperLineTweener = HOTween.To(bossSprite.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(-100.0f, -50.0f, 0.0f)));
        // The cut scene ends from this fade's OnComplete callback, not from the coroutine.
        HOTween.To(bossSprite, 0.2f, new TweenParms().Prop("alpha", 0.0f).OnComplete(FinishCutScene));

    }

    //WARNING 관련
    private IEnumerator WarnigAnimation()
    {
        yield return new WaitForSeconds(0.25f);
        Tweener tweener = HOTween.To(warningSprite.transform, 0.5f, new TweenParms().Prop("localPosition", Vector3.zero));

        //각성 레이드 일때
        if (BattleDataManager.Ins.isWakeRaidBoss == true)
        {
            wakeBossLabel.alpha = 1.0f;
            HOTween.To(wakeBossLabel.transform, 0.5f, new TweenParms().Prop("localPosition", Vector3.zero));
        }
        

        while (!tweener.isComplete)
        {
            yield return null;
        }

        // Eight yoyo loops of 0.3 s pulse the warning for 2.4 s and leave its alpha where it
        // started.
        tweener = HOTween.To(warningSprite, 0.3f, new TweenParms().Prop("alpha", 0.3f).Loops(8, LoopType.Yoyo));
        if (BattleDataManager.Ins.isWakeRaidBoss == true)
        {
            HOTween.To(wakeBossLabelBG, 0.3f, new TweenParms().Prop("alpha", 1.0f));
        }

        while (!tweener.isComplete)
        {
            yield return null;
        }

        // The warning and the awakened-boss label leave in opposite directions.
        HOTween.To(warningSprite.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(870.0f, 0.0f, 0.0f)));

        if (BattleDataManager.Ins.isWakeRaidBoss == true)
        {
            HOTween.To(wakeBossLabel.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-870.0f, 0.0f, 0.0f)));

            HOTween.To(wakeBossLabelBG, 0.3f, new TweenParms().Prop("alpha", 0.0f));
        }
        

    }

    //라인 연출
    private IEnumerator LineAnimation()
    {
        yield return null;//같은 프레임에 2개의 애니메이션시 버그나는 현상 방지

        HOTween.To(upperLineSpr.transform, 0.05f, new TweenParms().Prop("localPosition", Vector3.right, true).Ease(EaseType.Linear).Loops(-1, LoopType.Incremental));
        HOTween.To(bottomLineSpr.transform, 0.05f, new TweenParms().Prop("localPosition", Vector3.left, true).Ease(EaseType.Linear).Loops(-1, LoopType.Incremental));
    }

    private void FinishCutScene()
    {
        StartCoroutine(CoFinishCutScene());
        BattleDataManager.Ins.battleManager.battleBgManager.SetRaidBossBgEffect();
    }

    private IEnumerator CoFinishCutScene()
    {
        TweenParms param = new TweenParms();
        param.Prop("alpha", 0.0f);
        param.Ease(EaseType.Linear);
        
        Tweener tweener = HOTween.To(panel, 0.1f, param);
        while(!tweener.isComplete)
        {
            yield return null;
        }

        // The time scale is set to BATTLE_TIME_SCALE only after the panel has faded, and then the
        // object is destroyed.
        Time.timeScale = BattleDataManager.Ins.battleManager.BATTLE_TIME_SCALE;
        Destroy(gameObject);

    }
    
	
}
