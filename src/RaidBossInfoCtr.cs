/*
 * Shows a raid boss image that bobs up and down without end, and picks its atlas and sprite by the
 * damage level held in RaidBossDataManager. Awake finds the child objects, and Start starts the
 * looping tween. The public update methods either hide the boss or run a coroutine that loads an
 * atlas from the asset bundle entry numbered 12 and named "Card_R". Sprite names are the card's
 * origin_id plus a suffix chosen by damage level: 0 gives "_a_R", 1 gives "_b_R" and 2 gives
 * "_c_R". BossImageChange repeats that choice for _bossCardInfo, so _bossCardInfo must be set
 * before it is called.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class RaidBossInfoCtr : MonoBehaviour
{
    public UISprite spr_RaidBoss;

    public Model.player_card _bossCardInfo { get; set; }
    public GameObject goRaidBoss { get; set; }

    void Awake()
    {
        goRaidBoss = transform.FindChild("RaidBoss").gameObject;
        spr_RaidBoss = goRaidBoss.transform.FindChild("RaidBossSprite").GetComponent<UISprite>();
    }

    void Start()
    {
        // Moves localPosition to 10 units up over 3 seconds, then back again; a loop count of -1
        // repeats this yoyo forever.
        TweenParms parms = new TweenParms().Prop("localPosition", Vector3.up * 10).Loops(-1, LoopType.Yoyo);
        HOTween.To(spr_RaidBoss.transform, 3, parms);
    }

    public void UpdateRaidBossInfoFromRefCard(Model.ref_card refCard)
    { 
        goRaidBoss.SetActive(true);

        StartCoroutine(LoadRaidBossSprFromRefCard(refCard));
    }

    public void UpdateRaidBossInfoFromCardInfo(Model.player_card cardInfo)
    {
        // A null card hides the boss object and loads nothing.
        if (cardInfo == null)
        {
            goRaidBoss.SetActive(false);
            return;
        }

        goRaidBoss.SetActive(true);

        // When _bossCardInfo is already set, that card is drawn instead of the one passed in;
        // cardInfo only supplies the image while _bossCardInfo is null.
        if (_bossCardInfo != null)
        {
            StartCoroutine(LoadRaidBossSpr());
        }
        else
        {
            StartCoroutine(LoadRaidBossSpr(cardInfo));
        }
        
    }

    /// <summary>
    /// Chooses one of two prefab atlases by card_id: 174001 gets its own atlas and every other id
    /// gets the 173002 one. The suffix then follows the damage level, and a level outside 0 to 2
    /// keeps the previous sprite name.
    /// </summary>
    void TmpSpriteSet(Model.player_card cardInfo)
    {
        if (cardInfo.card_id == 174001)
            spr_RaidBoss.atlas = PrefabManager.Ins.PF_Atlas_174001.GetComponent<UIAtlas>();
        else
            spr_RaidBoss.atlas = PrefabManager.Ins.PF_Atlas_173002.GetComponent<UIAtlas>();

        switch (RaidBossDataManager.Ins.raidBossDamageLevel)
        {
            case 0:
                spr_RaidBoss.spriteName = cardInfo.origin_id + "_a_R";
                break;
            case 1:
                spr_RaidBoss.spriteName = cardInfo.origin_id + "_b_R";
                break;
            case 2:
                spr_RaidBoss.spriteName = cardInfo.origin_id + "_c_R";
                break;
        }
        

        spr_RaidBoss.MakePixelPerfect();
    }

    IEnumerator LoadRaidBossSprFromRefCard(Model.ref_card refCard)
    {
        // SingleOrDefault returns null when no entry matches and throws when more than one does.
        Model.bl_assetbundle dba
          = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 12)
                                              .Where(r => r.assetbundle_name == "Card_R")
                                              .SingleOrDefault();

        UIAtlas atlas = null;

        // One atlas per card, named origin_id + "_RAtlas", serves every damage level here, unlike
        // the player-card loaders, which load a separate atlas for each level.
        atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, refCard.origin_id + "_RAtlas");

        spr_RaidBoss.atlas = atlas;

        // This plain "_R" name stays only when the damage level is not 0, 1 or 2; for example,
        // origin_id 5001 at level 1 ends as "5001_b_R".
        spr_RaidBoss.spriteName = refCard.origin_id + "_R";

        switch (RaidBossDataManager.Ins.raidBossDamageLevel)
        {
            case 0:
                spr_RaidBoss.spriteName = refCard.origin_id + "_a_R";
                break;
            case 1:
                spr_RaidBoss.spriteName = refCard.origin_id + "_b_R";
                break;
            case 2:
                spr_RaidBoss.spriteName = refCard.origin_id + "_c_R";
                break;
        }

        spr_RaidBoss.MakePixelPerfect();
        // All the work happens before the first yield, so the sprite is already set when
        // StartCoroutine returns.
        yield return null;
    }

    IEnumerator LoadRaidBossSpr(Model.player_card plCard)
    {

        Model.bl_assetbundle dba
         = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 12)
                                             .Where(r => r.assetbundle_name == "Card_R")
                                             .SingleOrDefault();

        // Each level loads its own atlas; for example, level 2 loads origin_id + "_c_RAtlas" with
        // sprite origin_id + "_c_R". An unmatched level leaves both the atlas and the name
        // unchanged.
        switch (RaidBossDataManager.Ins.raidBossDamageLevel)
        {
            case 0:
                spr_RaidBoss.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, plCard.origin_id + "_a_RAtlas");
                spr_RaidBoss.spriteName = plCard.origin_id + "_a_R";
                break;
            case 1:
                spr_RaidBoss.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, plCard.origin_id + "_b_RAtlas");
                spr_RaidBoss.spriteName = plCard.origin_id + "_b_R";
                break;
            case 2:
                spr_RaidBoss.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, plCard.origin_id + "_c_RAtlas");
                spr_RaidBoss.spriteName = plCard.origin_id + "_c_R";
                break;
        }

        spr_RaidBoss.MakePixelPerfect();
        yield return null;
    }

    /// <summary>
    /// Works the same as the overload above but reads _bossCardInfo, which must not be null.
    /// </summary>
    IEnumerator LoadRaidBossSpr()
    {
        Model.bl_assetbundle dba
         = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 12)
                                             .Where(r => r.assetbundle_name == "Card_R")
                                             .SingleOrDefault();

        switch (RaidBossDataManager.Ins.raidBossDamageLevel)
        {
            case 0:
                spr_RaidBoss.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, _bossCardInfo.origin_id + "_a_RAtlas");
                spr_RaidBoss.spriteName = _bossCardInfo.origin_id + "_a_R";
                break;
            case 1:
                spr_RaidBoss.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, _bossCardInfo.origin_id + "_b_RAtlas");
                spr_RaidBoss.spriteName = _bossCardInfo.origin_id + "_b_R";
                break;
            case 2:
                spr_RaidBoss.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, _bossCardInfo.origin_id + "_c_RAtlas");
                spr_RaidBoss.spriteName = _bossCardInfo.origin_id + "_c_R";
                break;
        }

        spr_RaidBoss.MakePixelPerfect();
        yield return null;
    }


    /// <summary>
    /// Swaps the image straight away, without a coroutine, for use after the damage level changes.
    /// MakePixelPerfect is not called, so the widget is not refit to the new sprite here.
    /// </summary>
    public void BossImageChange()
    {
        Model.bl_assetbundle dba
         = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 12)
                                             .Where(r => r.assetbundle_name == "Card_R")
                                             .SingleOrDefault();

        switch (RaidBossDataManager.Ins.raidBossDamageLevel)
        {
            case 0:
                spr_RaidBoss.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, _bossCardInfo.origin_id + "_a_RAtlas");
                spr_RaidBoss.spriteName = _bossCardInfo.origin_id + "_a_R";
                break;
            case 1:
                spr_RaidBoss.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, _bossCardInfo.origin_id + "_b_RAtlas");
                spr_RaidBoss.spriteName = _bossCardInfo.origin_id + "_b_R";
                break;
            case 2:
                spr_RaidBoss.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, _bossCardInfo.origin_id + "_c_RAtlas");
                spr_RaidBoss.spriteName = _bossCardInfo.origin_id + "_c_R";
                break;
        }
    }
}
