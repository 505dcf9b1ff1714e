/*
 * Fills one mine-area list entry from the ref_area in refArea. Awake caches child widgets by their
 * hierarchy names. Start then writes the title, builds the five reward slot icons through
 * ShowRewardIcon, and fills the amount labels for the types RewardDataManager accepts. It also
 * chooses a locked or open look by comparing the player's level with the area's open rank; only an
 * open area gets a click handler, and ClickMineArea then starts mission preparation or shows a
 * popup, depending on availableShovel. CheckRewardInfo runs last, so rewards already recorded for
 * this area in MissionDataManager.playerAreaInfo restyle their slots.
 */
using UnityEngine;
using Model;
using System.Linq;

public class MineAreaListCtr : MonoBehaviour {
    GameObject buttonStart;
    GameObject rewardSlot;
    GameObject shovel;

    GameObject areaLock;
    GameObject spriteLock;
    GameObject labelStart;

    GameObject blackBG;
    UISprite slot1;
    UISprite slot2;
    UISprite slot3;
    UISprite slot4;
    UISprite finalReward;
    UILabel slot1Amount;
    UILabel slot2Amount;
    UILabel slot3Amount;
    UILabel slot4Amount;
    UILabel finalRewardAmount;
    UILabel labelTitle;
    UILabel labelShovel;

    /// <summary>
    /// Must be assigned by whoever creates this entry before Start runs; Start and ClickMineArea
    /// read it and nothing here sets it.
    /// </summary>
    public ref_area refArea;
    /// <summary>
    /// Set from outside; ClickMineArea starts a mission only when this is above zero, so zero or a
    /// negative value shows the no-shovel popup.
    /// </summary>
    public int availableShovel;

    void Awake()
    {
        // Every lookup needs the prefab's exact child names; a missing child makes FindChild
        // return null, and the following .gameObject or GetComponent call then throws.
        buttonStart = transform.FindChild("buttonStart").gameObject;
        rewardSlot = transform.FindChild("RewardSlot").gameObject;
        shovel = buttonStart.transform.FindChild("Shovel").gameObject;
        labelStart = buttonStart.transform.FindChild("Label").gameObject;

        areaLock = transform.FindChild("Lock").gameObject;
        spriteLock = buttonStart.transform.FindChild("spriteLock").gameObject;

        blackBG = transform.FindChild("spriteBlackBG").gameObject;

        // Each slot has an icon sprite and an amount label. The icon sprite is also the parent of
        // any icon prefab that ShowRewardIcon spawns, and its own parent sprite is what
        // ShowGetReward restyles.
        slot1 = rewardSlot.transform.FindChild("slot1").FindChild("spriteIcon").GetComponent<UISprite>();
        slot2 = rewardSlot.transform.FindChild("slot2").FindChild("spriteIcon").GetComponent<UISprite>();
        slot3 = rewardSlot.transform.FindChild("slot3").FindChild("spriteIcon").GetComponent<UISprite>();
        slot4 = rewardSlot.transform.FindChild("slot4").FindChild("spriteIcon").GetComponent<UISprite>();
        finalReward = rewardSlot.transform.FindChild("finalSlot").FindChild("spriteIcon").GetComponent<UISprite>();
        slot1Amount = rewardSlot.transform.FindChild("slot1").FindChild("labelAmount").GetComponent<UILabel>();
        slot2Amount = rewardSlot.transform.FindChild("slot2").FindChild("labelAmount").GetComponent<UILabel>();
        slot3Amount = rewardSlot.transform.FindChild("slot3").FindChild("labelAmount").GetComponent<UILabel>();
        slot4Amount = rewardSlot.transform.FindChild("slot4").FindChild("labelAmount").GetComponent<UILabel>();
        finalRewardAmount = rewardSlot.transform.FindChild("finalSlot").FindChild("labelAmount").GetComponent<UILabel>();
        labelTitle = transform.FindChild("spriteTitleBG").FindChild("labelTitle").GetComponent<UILabel>();
        labelShovel = shovel.transform.FindChild("labelShovel").GetComponent<UILabel>();
    }


    void Start()
    {
        // Unity calls Start later than Awake and later than code running right after Instantiate,
        // so refArea set by the creator is already in place here.
        labelTitle.text = refArea.area_name;

        //보상 아이콘
        ShowRewardIcon(refArea.reward1_type, slot1);
        ShowRewardIcon(refArea.reward2_type, slot2);
        ShowRewardIcon(refArea.reward3_type, slot3);
        ShowRewardIcon(refArea.reward4_type, slot4);
        ShowRewardIcon(refArea.final_reward_type, finalReward);


        //보상 개수,버튼상태
        //1차
        if (RewardDataManager.Ins.CheckRewardType(refArea.reward1_type))
        {
            slot1Amount.text = "x " + refArea.reward1_count.ToString("N0");
        }

        //2차
        if (RewardDataManager.Ins.CheckRewardType(refArea.reward2_type))
        {
            slot2Amount.text = "x " + refArea.reward2_count.ToString("N0");
        }

        //3차
        if (RewardDataManager.Ins.CheckRewardType(refArea.reward3_type))
        {
            slot3Amount.text = "x " + refArea.reward3_count.ToString("N0");
        }

        //4차
        if (RewardDataManager.Ins.CheckRewardType(refArea.reward4_type))
        {
            slot4Amount.text = "x " + refArea.reward4_count.ToString("N0");
        }
        //최종
        if (RewardDataManager.Ins.CheckRewardType(refArea.final_reward_type))
        {
            finalRewardAmount.text = "x " + refArea.final_reward_count.ToString("N0");
        }

        //구역 오픈 유무
        int openRank = DungeonDataManager.Ins.GetOpenRank(refArea.area_id);
        // The area opens when player_level is at least the open rank, so level 10 against rank 10
        // opens it. Only this branch registers ClickMineArea, so a locked entry gets no click
        // handler from this script.
        if (UserDataManager.Ins.userData.player_level >= openRank)
        {
            blackBG.SetActive(false);
            areaLock.SetActive(false);
            labelStart.SetActive(true);
            spriteLock.SetActive(false);
            shovel.SetActive(true);
            labelShovel.text = "1";
            UIEventListener.Get(gameObject).onClick = ClickMineArea;
        }
        else
        {
            UILabel labelLock = areaLock.transform.FindChild("labelLock").GetComponent<UILabel>();
            labelLock.text = "랭크." + openRank + "달성 시 오픈";
        }

        // Runs after the icons and labels are set up, so the claimed-reward depth changes apply to
        // finished slots.
        CheckRewardInfo();
    }

    void CheckRewardInfo()
    {
        // Every entry whose area_id matches is applied; duplicates only repeat the same depth
        // changes.
        for (int i = 0; i < MissionDataManager.Ins.playerAreaInfo.Count; i++)
			{
			    if(MissionDataManager.Ins.playerAreaInfo[i].area_id == refArea.area_id)
                {
                    ShowGetReward(MissionDataManager.Ins.playerAreaInfo[i]);
                }
			}
    }

    void ClickMineArea(GameObject go)
    {
        // The collider is off only while this method runs: it is turned back on before returning,
        // while the started coroutines continue on later frames.
        gameObject.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        if(availableShovel > 0)
        {
            StartCoroutine(MissionDataManager.Ins.CoCreateMissionReady(refArea));
            // Slides the scene object named PF_TopInfoDungeon(Clone) to local y 90 over 0.2
            // seconds; GameObject.Find only finds it while it is active.
            TweenPosition.Begin(GameObject.Find("PF_TopInfoDungeon(Clone)").gameObject, 0.2f, new Vector3(0, 90, 0));
        }
        else
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NO_SHOVEL, null);
        }
        gameObject.GetComponent<BoxCollider>().enabled = true;
    }


    /// <summary>
    /// For each reward in the player record with a nonzero type, sets the slot's parent sprite (the
    /// widget above the icon sprite) to depth 0, which changes its NGUI draw order. Slots with type
    /// 0 keep their prefab depth.
    /// </summary>
    void ShowGetReward(PlayerAreaInfo mineAreaInfo)
    {
        PlayerAreaInfo info = mineAreaInfo;
        if (info.reward1_type != 0)
        {
            slot1.transform.parent.GetComponent<UISprite>().depth = 0;
        }
        if (info.reward2_type != 0)
        {
            slot2.transform.parent.GetComponent<UISprite>().depth = 0;
        }
        if (info.reward3_type != 0)
        {
            slot3.transform.parent.GetComponent<UISprite>().depth = 0;
        }
        if (info.reward4_type != 0)
        {
            slot4.transform.parent.GetComponent<UISprite>().depth = 0;
        }
        if (info.final_reward_type != 0)
        {
            finalReward.transform.parent.GetComponent<UISprite>().depth = 0;
        }
    }

    /// <summary>
    /// Chooses how to draw a reward from the first two characters of the type's decimal text.
    /// Prefixes 11, 12 and 18 get a card-mini prefab, 74 a recipe icon and 75 an equipment icon;
    /// anything else uses the number as the sprite name. The text must be at least two characters
    /// long or Substring throws; 7501, for example, reads as "75".
    /// </summary>
    void ShowRewardIcon(int _rewardType, UISprite _sprite)
    {
        int rewardType = _rewardType;
        UISprite sprite = _sprite;

        if (rewardType.ToString().Substring(0, 2) == "11" || rewardType.ToString().Substring(0, 2) == "12" || rewardType.ToString().Substring(0, 2) == "18")
        {
            GameObject go = Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;
            go.transform.parent = sprite.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = new Vector3(0.49f, 0.44f, 1);

            // Single needs exactly one card with this id in data_ref_card_list; none or several
            // throws InvalidOperationException.
            ref_card refCard =  InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == rewardType).Single();

            go.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(refCard);
        }
        else if (rewardType.ToString().Substring(0, 2) == "74")
        {
            GameObject go = Instantiate(PrefabManager.Ins.PF_RecipeIcon) as GameObject;
            go.transform.parent = sprite.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = new Vector3(0.37f, 0.37f, 1);
            go.AddComponent<RewardRecipeIconCtr>().rewardType = rewardType;
        }
        else if (rewardType.ToString().Substring(0, 2) == "75")
        {
            GameObject go = Instantiate(PrefabManager.Ins.PF_EquipmentNeoIcon) as GameObject;
            go.transform.parent = sprite.transform;
            go.transform.localPosition = Vector3.zero;
            // The final slot gets a larger equipment icon than the four regular slots, chosen by
            // the name of the icon sprite's parent.
            if (sprite.gameObject.transform.parent.name == "finalSlot")
            {
                go.transform.localScale = new Vector3(0.82f, 0.83f, 1);
            }       
            else
            {
                go.transform.localScale = new Vector3(0.6f, 0.6f, 1);
            }
            go.AddComponent<RewardEquipmentIconCtr>().UpdateEquipment(rewardType);
        }
        else
        {
            sprite.spriteName = rewardType.ToString();
        }
    }

}
