/*
 * Info panel that lists the cards of the next two summon rotations. Awake collects the pf_CardMini
 * object under each CardList child and hides the panel with alpha 0. InitPanel supplies the summon
 * type, both card lists and the button that opened the panel. Start waits for InitPanel, then
 * UpdatePanel fills the slots and shows the panel. When the panel is disabled, including when it
 * is destroyed, the opening button's collider is enabled again.
 */
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;
using Holoville.HOTween.Core;

using Model;

using UnityEngine;

public class SummongachaRotationInfo : MonoBehaviour
{
    private bool isReady;

    private UIPanel panel;
    private GameObject goCloseButton;

    private SUMMONGACHA_TYPE summonGachaType;
    private UILabel titleLabel;

    private List<ref_card> nextWeekRotationCardInfo = new List<ref_card>();
    private List<ref_card> twoWeekLaterRotationCardInfo = new List<ref_card>();

    private List<GameObject> nextWeekCardList = new List<GameObject>();
    private List<GameObject> twoWeekLaterCardList = new List<GameObject>();

    private GameObject goPanelOpenButton;
    
    void Awake()
	{
        this.panel = GetComponent<UIPanel>();
        this.goCloseButton = this.transform.FindChild("CloseButton").gameObject;
	    
        this.titleLabel = this.transform.FindChild("Title").FindChild("Label").GetComponent<UILabel>();

        Transform nextRotationCardParent = this.transform.FindChild("RotationInfoPanel").FindChild("NextRotation").FindChild("CardList");
        // Slots are kept in hierarchy child order, and card i of each data list is shown in slot
        // i.
        for (int i = 0; i < nextRotationCardParent.childCount; i++)
        {
            GameObject go = nextRotationCardParent.GetChild(i).FindChild("pf_CardMini").gameObject;
            nextWeekCardList.Add(go);
        }

        Transform twoWeekRotationCardParent = this.transform.FindChild("RotationInfoPanel").FindChild("2WeekLaterRotation").FindChild("CardList");
        for (int i = 0; i < twoWeekRotationCardParent.childCount; i++)
        {
            GameObject go = twoWeekRotationCardParent.GetChild(i).FindChild("pf_CardMini").gameObject;
            twoWeekLaterCardList.Add(go);
        }

        UIEventListener.Get(this.goCloseButton).onClick = ClickCloseButton;
        // The panel stays invisible until UpdatePanel has filled the slots.
        this.panel.alpha = 0f;
	}

    
	IEnumerator Start()
	{
        while (!isReady)
        {
            yield return null;
        }

        UpdatePanel();
	}


    public void InitPanel(SUMMONGACHA_TYPE aSummonGachaType, List<ref_card> aNextCardListInfo, List<ref_card> aTwoWeekLaterCardListInfo, GameObject aPanelOpenButton)
    {
        this.summonGachaType = aSummonGachaType;
        this.nextWeekRotationCardInfo = aNextCardListInfo;
        this.twoWeekLaterRotationCardInfo = aTwoWeekLaterCardListInfo;
        this.goPanelOpenButton = aPanelOpenButton;
        // Start polls this flag, so UpdatePanel runs only after the data set here is in place.
        isReady = true;
    }


    private void UpdatePanel()
    {
        // 타이틀 라벨 변경
        if (this.summonGachaType == SUMMONGACHA_TYPE.HERO)
        {
            this.titleLabel.text = "영웅 뽑기";
        }
        else
        {
            this.titleLabel.text = "미지 뽑기";
        }

        // The data list may not be longer than the slot list; four cards for three slots throws
        // ArgumentOutOfRangeException at index 3. With fewer cards, the trailing slots are left as
        // they are.
        for (int i = 0; i < this.nextWeekRotationCardInfo.Count; i++)
        {
            ref_card cardData = this.nextWeekRotationCardInfo[i];

            // 카드 정보 업데이트.
            this.nextWeekCardList[i].AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(cardData, 1);
            // The click handler goes on the slot's parent, the object that owns the pf_CardMini
            // child. Components are added each time UpdatePanel runs, and Start runs it once.
            this.nextWeekCardList[i].transform.parent.gameObject.AddComponent<SummongachaNomarlCardClick>().Init(cardData);
        }

        for (int i = 0; i < this.twoWeekLaterRotationCardInfo.Count; i++)
        {
            ref_card cardData = this.twoWeekLaterRotationCardInfo[i];

            // 카드 정보 업데이트.
            this.twoWeekLaterCardList[i].AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(cardData, 1);
            this.twoWeekLaterCardList[i].transform.parent.gameObject.AddComponent<SummongachaNomarlCardClick>().Init(cardData);
        }

        this.panel.alpha = 1f;
    }
    


    /// <summary>
    /// 로테이션 소환 정보 패널 닫기
    /// </summary>
    /// <param name="goButton"></param>
    void ClickCloseButton(GameObject goButton)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

        Destroy(this.gameObject);
    }

    /// <summary>
    /// OnDisable also runs when Destroy removes the panel, so closing with ClickCloseButton
    /// re-enables the opening button.
    /// </summary>
    void OnDisable()
    {
        this.goPanelOpenButton.collider.enabled = true;
    }
}
