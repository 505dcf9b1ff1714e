/*
 * Drives the card awakening screen. It shows a chosen base card and a material card as mini cards,
 * and it enables up to three ways to request an awakening. UpdateBaseCardInfo fills in the base
 * card, its luna price, its current and required awake points and the remaining wait, then
 * switches the buttons to match. Each click handler disables its button, checks the player's luna
 * or lon and the base card's skill levels, and records the chosen awake type in
 * CardDeckDataManager. It then starts a coroutine that opens one confirmation popup on the top
 * panel, kept in PF_AwakeConfirm.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;
using UnityEngine;
using Object = System.Object;

public class AwakeManager : MonoBehaviour
{
    /// <summary>
    /// Base and material mini-card instances. The price, wait time and skill checks read the base
    /// card back from this slot's CardMiniInfoCtr component.
    /// </summary>
    private GameObject go_BaseCard;
    private GameObject go_SubCard;

    public UILabel currentAwakePoint;
    private UILabel needAwakePoint;
    public UILabel needAwakeRon;
    public UILabel labelTime;
    /// <summary>
    /// Seconds still to wait before the point awake opens. Zero or below means the wait is over.
    /// </summary>
    private double enableTime;

    public GameObject awakeCardButton;
    public GameObject awakePointButton;
    public GameObject awakeInstantlyButton;
    private GameObject awakeHelpButton;

    public GameObject awakeInstantlyBackground;
    public GameObject awakeCardBackground;
    public GameObject awakePointBackground;

    private GameObject awakePrice;

    public Model.player_card _plCard;
    /// <summary>
    /// Awake point row for the base card's rarity. It is null when the table has no row for that
    /// rarity, and only UpdateBaseCardInfo sets it, so the point and instant paths expect a base
    /// card to have been set first.
    /// </summary>
    private ref_awake_point refAwakePoint;

    /// <summary>
    /// Confirmation popup that is currently open. While it is non-null, each awake coroutine
    /// returns without opening another.
    /// </summary>
    private GameObject PF_AwakeConfirm;

    /// <summary>
    /// Luna cost of an awakening for the base card's rarity. It stays 0 until UpdateAwakePrice
    /// runs, so until then the luna checks compare against 0.
    /// </summary>
    private int needAwakeLuna;

    private void Awake()
    {
        // Both mini cards are instantiated under their Card slots with zero local position and
        // unit scale so they sit exactly in the slot. Each one gets the info and rarity
        // controllers that the update methods call.
        go_BaseCard = Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;
        go_BaseCard.transform.parent = transform.FindChild("Card").FindChild("BaseCard");
        go_BaseCard.transform.localPosition = Vector3.zero;
        go_BaseCard.transform.localScale = Vector3.one;
        go_BaseCard.AddComponent<CardMiniInfoCtr>();
        go_BaseCard.AddComponent<CardMiniInfoRareCtr>();

        go_SubCard = Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;
        go_SubCard.transform.parent = transform.FindChild("Card").FindChild("SubCard");
        go_SubCard.transform.localPosition = Vector3.zero;
        go_SubCard.transform.localScale = Vector3.one;
        go_SubCard.AddComponent<CardMiniInfoCtr>();
        go_SubCard.AddComponent<CardMiniInfoRareCtr>();

        currentAwakePoint = transform.FindChild("AwakePoint/labelCurrentPoint").GetComponent<UILabel>();
        needAwakePoint = transform.FindChild("AwakePoint/labelNeedPoint").GetComponent<UILabel>();
        needAwakeRon = transform.FindChild("AwakePoint/buttonInstantlyAwake/labelAmount").GetComponent<UILabel>();
        labelTime = transform.FindChild("AwakePoint/spriteTimeBG/labelTime").GetComponent<UILabel>();

        awakeHelpButton = transform.FindChild("buttonHelp").gameObject;
        UIEventListener.Get(awakeHelpButton).onClick = ClickAwakeHelp;

        // Each confirm button starts with its Background2 overlay shown and its collider off, so
        // nothing can be clicked until a later call turns a button on.
        awakeCardButton = transform.FindChild("ConfirmCardButton").gameObject;
        awakeCardBackground = awakeCardButton.transform.FindChild("Background2").gameObject;
        awakeCardBackground.SetActive(true);
        UIEventListener.Get(awakeCardButton).onClick = ClickAwakeCard;
        awakeCardButton.GetComponent<BoxCollider>().enabled = false;

        awakePointButton = transform.FindChild("ConfirmPointButton").gameObject;
        awakePointBackground = awakePointButton.transform.FindChild("Background2").gameObject;
        awakePointBackground.SetActive(true);
        awakePointButton.GetComponent<BoxCollider>().enabled = false;
        UIEventListener.Get(awakePointButton).onClick = ClickAwakePoint;

        awakeInstantlyButton = transform.FindChild("AwakePoint/buttonInstantlyAwake").gameObject;
        awakeInstantlyBackground = awakeInstantlyButton.transform.FindChild("Background2").gameObject;
        awakeInstantlyBackground.SetActive(true);
        awakeInstantlyButton.GetComponent<BoxCollider>().enabled = false;

        awakePrice = transform.FindChild("Price/LabelPrice").gameObject;
    }

    private void Update()
    {
    }

    private void Start()
    {
    }

    public IEnumerator UpdateBaseCardInfo(player_card cardInfo)
    {
        // The card is stored and tagged as the awake base card before the slot is refreshed. The
        // awake coroutines reset this tag to NONE once the confirmation popup is open.
        _plCard = cardInfo;
        cardInfo.cardDeckInState = State.CARDDECK_LIST.BASECARD_AWAKE;
        go_BaseCard.GetComponent<CardMiniInfoCtr>().UpdateCardInfo(cardInfo);
        go_BaseCard.GetComponent<CardMiniInfoRareCtr>().UpdateRareInfo();

        // The price is computed after the slot update because UpdateAwakePrice looks up the card
        // through the base slot's controller, not through cardInfo.
        UpdateAwakePrice();
        // With a base card set, the card awake can be asked for (its checks follow the click).
        awakeCardBackground.SetActive(false);
        awakeCardButton.GetComponent<BoxCollider>().enabled = true;
        // The point awake opens once the card's wait (the rarity's points, in hours) has passed.
        refAwakePoint = InitGameManager.Ins.ref_awake_pointList.FirstOrDefault(r => r.rare_type == cardInfo.rare_type);
        // With no point row for this rarity, the point labels and the point button are left as
        // they were.
        if (refAwakePoint != null)
        {
            currentAwakePoint.text = cardInfo.awake_point.ToString();
            needAwakePoint.text = refAwakePoint.point.ToString();
            UpdateAwakeTime();
            // Example: 24 required points give an 86,400 second wait. If 10 hours have passed
            // since awake_point_date, enableTime is 50,400, so the overlay stays shown and the
            // collider stays off.
            awakePointBackground.SetActive(enableTime > 0);
            awakePointButton.GetComponent<BoxCollider>().enabled = enableTime <= 0;
        }

        // All the work happens before this single yield, so the display is updated on the
        // coroutine's first step.
        yield return null;
    }

    public void UpdateMaterialCardInfo(player_card cardInfo)
    {
        go_SubCard.GetComponent<CardMiniInfoCtr>().UpdateCardInfo(cardInfo);
        go_SubCard.GetComponent<CardMiniInfoRareCtr>().UpdateRareInfo();
    }

    /// <summary>
    /// The rarity comes from the reference card whose card_id matches the base card's origin_id.
    /// Single throws unless exactly one such card exists. SingleOrDefault leaves the price at 0
    /// when no price row matches the rarity, and it throws on duplicate rows.
    /// </summary>
    private void UpdateAwakePrice()
    {
        var rare_type = InitGameManager.Ins.data_ref_card_list
            .Where(r => r.card_id == go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo.origin_id).Single()
            .rare_type;
        needAwakeLuna = InitGameManager.Ins.ref_awakepriceList.Where(r => r.rare_type == rare_type)
            .Select(r => r.price).SingleOrDefault();
        // N0 formats with no decimals and with group separators, so 12000 shows as 12,000 under a
        // culture that uses commas.
        awakePrice.GetComponent<UILabel>().text = needAwakeLuna.ToString("N0");
    }

    private void UpdateAwakeTime()
    {
        // Required points are treated as hours and converted to seconds. The seconds elapsed since
        // the card's awake_point_date, measured on the local clock, are then subtracted, so the
        // result goes negative once the wait is over.
        enableTime = refAwakePoint.point*60*60 -
                     (DateTime.Now -
                      go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo.awake_point_date).TotalSeconds;
    }

    public void ClickAwakeCard(GameObject go)
    {
        // The collider is turned off first so that repeated taps do nothing while the checks run.
        // Every branch that does not start the awake coroutine turns it back on.
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        // Luna equal to the price is enough. Only a shortfall opens the yes-or-no prompt that can
        // lead to the luna shop.
        if (UserDataManager.Ins.userData.luna < needAwakeLuna)
        {
            PopUpManager.Instance.PopUp_YesORNo(Message.Ins.SHOP_NO_LUNA, ShopDataManager.Ins.LoadShopForLuna);
            go.collider.enabled = true;
        }
        else
        {
            // IsSkillMaxLevel returns true while any skill of the base card is not at its max
            // level. Only then does the awake go ahead; otherwise the AWAKE_SKILL_MAXLEVEL message
            // is shown.
            if (IsSkillMaxLevel())
            {
                CardDeckDataManager.Ins.awakeType = State.AWAKE_TYPE.CARD;
                StartCoroutine(CoAwakeCard(go));
            }
            else
            {
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.AWAKE_SKILL_MAXLEVEL, null);
                go.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    /// <summary>
    /// A card awake needs both slots filled. It passes the luna price and both cards to the
    /// confirmation popup.
    /// </summary>
    private IEnumerator CoAwakeCard(GameObject go)
    {
        var baseCardInfo = go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo;
        var materialCardInfo = go_SubCard.GetComponent<CardMiniInfoCtr>()._cardInfo;

        if (baseCardInfo == null || materialCardInfo == null)
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CARDDECK_EXCEPTION_NOCARD, null);
            go.GetComponent<BoxCollider>().enabled = true;
            yield break;
        }

        // Only one confirmation popup exists at a time, so a second request is dropped here.
        if (PF_AwakeConfirm != null)
            yield break;

        // The popup is parented to the top panel so it shows above this screen. AwakeConfirmCtr is
        // added at run time and given its values before UpdateConfirmCtr is called.
        PF_AwakeConfirm = Instantiate(PrefabManager.Ins.PF_AwakeConfirm) as GameObject;
        PF_AwakeConfirm.transform.parent = SceneManager.Ins.topPanel.transform;
        PF_AwakeConfirm.transform.localPosition = Vector3.zero;
        PF_AwakeConfirm.transform.localScale = new Vector3(1, 1, 1);
        var awakeConfirmCtr = PF_AwakeConfirm.AddComponent<AwakeConfirmCtr>();
        awakeConfirmCtr.luna = needAwakeLuna;
        awakeConfirmCtr.UpdateConfirmCtr(baseCardInfo, materialCardInfo);

        // Clears the BASECARD_AWAKE tag set in UpdateBaseCardInfo once the popup holds the card.
        baseCardInfo.cardDeckInState = State.CARDDECK_LIST.NONE;
        go.GetComponent<BoxCollider>().enabled = true;
    }

    private void ClickAwakePoint(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        if (UserDataManager.Ins.userData.luna < needAwakeLuna)
        {
            PopUpManager.Instance.PopUp_YesORNo(Message.Ins.SHOP_NO_LUNA, ShopDataManager.Ins.LoadShopForLuna);
            go.collider.enabled = true;
        }
        else
        {
            if (IsSkillMaxLevel())
            {
                CardDeckDataManager.Ins.awakeType = State.AWAKE_TYPE.POINT;
                StartCoroutine(CoAwakePoint(go));
            }
            else
            {
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.AWAKE_SKILL_MAXLEVEL, null);
                go.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    /// <summary>
    /// A point awake uses no material card. The popup gets null in its place, and it gets the full
    /// required point count both as point and as refAwakePoint.
    /// </summary>
    private IEnumerator CoAwakePoint(GameObject go)
    {
        yield return null;
        var baseCardInfo = go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo;
        player_card materialCardInfo = null;

        if (PF_AwakeConfirm != null)
            yield break;

        PF_AwakeConfirm = Instantiate(PrefabManager.Ins.PF_AwakeConfirm) as GameObject;
        PF_AwakeConfirm.transform.parent = SceneManager.Ins.topPanel.transform;
        PF_AwakeConfirm.transform.localPosition = Vector3.zero;
        PF_AwakeConfirm.transform.localScale = new Vector3(1, 1, 1);
        var awakeConfirmCtr = PF_AwakeConfirm.AddComponent<AwakeConfirmCtr>();
        awakeConfirmCtr.point = refAwakePoint.point;
        awakeConfirmCtr.refAwakePoint = refAwakePoint.point;
        awakeConfirmCtr.luna = needAwakeLuna;
        awakeConfirmCtr.UpdateConfirmCtr(baseCardInfo, materialCardInfo);

        baseCardInfo.cardDeckInState = State.CARDDECK_LIST.NONE;
        go.GetComponent<BoxCollider>().enabled = true;
    }

    private void ClickAwakeInstantly(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        // Buys the missing points with lon. The cost is the required points minus the card's
        // current points: for example, 24 required and 10 held cost 14 lon.
        if (UserDataManager.Ins.userData.lon < refAwakePoint.point - _plCard.awake_point)
        {
            PopUpManager.Instance.PopUp_YesORNo(Message.Ins.AWAKE_NORON, ShopDataManager.Ins.LoadShopForLon);
            go.collider.enabled = true;
        }
        else
        {
            if (IsSkillMaxLevel())
            {
                CardDeckDataManager.Ins.awakeType = State.AWAKE_TYPE.POINT_WITH_LON;
                StartCoroutine(CoAwakeInstantly(go));
            }
            else
            {
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.AWAKE_SKILL_MAXLEVEL, null);
                go.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    private IEnumerator CoAwakeInstantly(GameObject go)
    {
        yield return null;
        var baseCardInfo = go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo;
        player_card materialCardInfo = null;

        if (PF_AwakeConfirm != null)
            yield break;

        PF_AwakeConfirm = Instantiate(PrefabManager.Ins.PF_AwakeConfirm) as GameObject;
        PF_AwakeConfirm.transform.parent = SceneManager.Ins.topPanel.transform;
        PF_AwakeConfirm.transform.localPosition = Vector3.zero;
        PF_AwakeConfirm.transform.localScale = new Vector3(1, 1, 1);
        var awakeConfirmCtr = PF_AwakeConfirm.AddComponent<AwakeConfirmCtr>();
        // The popup uses the same setup as the point awake, but point carries the card's current
        // points, and lon carries the same difference that ClickAwakeInstantly checked.
        awakeConfirmCtr.point = _plCard.awake_point;
        awakeConfirmCtr.refAwakePoint = refAwakePoint.point;
        awakeConfirmCtr.lon = refAwakePoint.point - _plCard.awake_point;
        awakeConfirmCtr.luna = needAwakeLuna;
        awakeConfirmCtr.UpdateConfirmCtr(baseCardInfo, materialCardInfo);

        baseCardInfo.cardDeckInState = State.CARDDECK_LIST.NONE;
        go.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Returns false only when every skill the base card has is at its max level. That means skill1
    /// alone when skill2_id is 0, and both skills otherwise. Single throws if a skill id has no
    /// row, or more than one row, in data_ref_skill.
    /// </summary>
    private bool IsSkillMaxLevel()
    {
        var skill1_id = go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo.skill1_id;
        var skill1_level = go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo.skill1_level;
        var skill1_max = InitGameManager.Ins.data_ref_skill.Where(r => r.skill_id == skill1_id).Single().max_Skill_lv;
        var skill2_id = 0;
        var skill2_level = 0;
        var skill2_max = 0;

        if (go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo.skill2_id != 0)
        {
            skill2_id = go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo.skill2_id;
            skill2_level = go_BaseCard.GetComponent<CardMiniInfoCtr>()._cardInfo.skill2_level;
            skill2_max = InitGameManager.Ins.data_ref_skill.Where(r => r.skill_id == skill2_id).Single().max_Skill_lv;
        }

        // Example: skill1 at 5 of 5 and skill2 at 3 of 5 returns true, while both at 5 of 5
        // returns false.
        if (skill2_id != 0)
        {
            if (skill1_level == skill1_max && skill2_level == skill2_max)
            {
                return false;
            }
        }
        else
        {
            if (skill1_level == skill1_max)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The help button stays disabled until the tooltip is shown one frame later.
    /// </summary>
    private void ClickAwakeHelp(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(CoAwakeHelp());
    }

    /// <summary>
    /// Shows the awakening help text at the help button's world position, then turns the button's
    /// collider back on.
    /// </summary>
    private IEnumerator CoAwakeHelp()
    {
        yield return null;
        ToolTipManager.Ins.ShowText("각성이란", Message.Ins.HELP_AWAKE, awakeHelpButton.transform.position);
        awakeHelpButton.GetComponent<BoxCollider>().enabled = true;
    }
}
