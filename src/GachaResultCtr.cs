using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

/// <summary>
/// Result window of a card draw. The drawn cards are shown one at a time on the result
/// background; Ok moves to the next card, and after the last one the window closes. A card that
/// opens a card story shows its notice as the player moves past it. The window is kept by
/// GachaDataManager and filled again by InitGachaResult for the next draw while it lives.
/// </summary>
public class GachaResultCtr : MonoBehaviour
{
	ref_gacha _ref_gacha;
	List<ref_card> _gachaRefCardList;
	int _curCardIdx;
	bool isQuestChecked;

	GameObject go_Button_Ok;
	GameObject go_GachaCard;
	GameObject go_WhiteBackGround;
	UILabel labelCardCount;
	UISprite spriteBG;
	UISprite spriteEffect;

	void Awake()
	{
		go_Button_Ok = transform.FindChild("Gacha").FindChild("Button_Ok").gameObject;
		labelCardCount = transform.FindChild("Gacha").FindChild("labelCardCount").GetComponent<UILabel>();
		go_WhiteBackGround = transform.FindChild("WhiteBackGround").gameObject;
		spriteBG = transform.FindChild("spriteBG").GetComponent<UISprite>();
		spriteEffect = transform.FindChild("spriteEffect").GetComponent<UISprite>();

		UIEventListener.Get(go_Button_Ok).onClick = ClickButtonOk;

		go_GachaCard = Instantiate(PrefabManager.Ins.PF_Card) as GameObject;
		go_GachaCard.transform.parent = transform.FindChild("Gacha").FindChild("GachaCard");
		go_GachaCard.transform.localPosition = Vector3.zero;
		go_GachaCard.transform.localScale = new Vector3(.75f, .75f, 1f);
		go_GachaCard.AddComponent<CardFrontInfoCtr>();

		StartCoroutine(GachaDataManager.Ins.LoadSpriteBG(spriteBG));
		StartCoroutine(GachaDataManager.Ins.LoadSpriteEffect(spriteEffect));
	}

	/// <summary>
	/// The Ok button is hidden while a card is revealed; the draw shows from its first card.
	/// </summary>
	public void InitGachaResult(ref_gacha ref_gacha, List<ref_card> gachaRefCardList)
	{
		_ref_gacha = ref_gacha;
		_gachaRefCardList = gachaRefCardList;
		_curCardIdx = 0;
		// A four-star card (id under 120000, as the MC shop counts it) brings the popup shop's offer 201 after the draw.
		GachaDataManager.Ins.get4StarCard = gachaRefCardList != null && gachaRefCardList.Exists(r => r.card_id < 120000);

		gameObject.SetActive(true);

		if (_ref_gacha == null || _gachaRefCardList == null || _gachaRefCardList.Count == 0)
		{
			go_Button_Ok.SetActive(true);
			return;
		}

		// The light behind the card is shown for bought draws, not for the friend point draw.
		spriteEffect.alpha = (_ref_gacha.gacha_type == 1) ? 0f : 1f;

		StartCoroutine(ShowGachaCard(_gachaRefCardList[_curCardIdx]));
	}

	IEnumerator ShowGachaCard(ref_card cardInfo)
	{
		go_Button_Ok.SetActive(false);
		go_Button_Ok.GetComponent<BoxCollider>().enabled = true;

		labelCardCount.text = (_curCardIdx + 1).ToString() + " / " + _gachaRefCardList.Count.ToString();

		go_WhiteBackGround.GetComponent<UIPanel>().alpha = 1f;
		go_GachaCard.GetComponent<CardFrontInfoCtr>().UpdateCardInfo(cardInfo, 1);
		TweenAlpha.Begin(go_WhiteBackGround, .5f, 0f);

		isQuestChecked = false;
		yield return StartCoroutine(QuestDataManager.Ins.FindQuestForPlayerCardInGachar(cardInfo.card_id));
		isQuestChecked = true;

		yield return new WaitForSeconds(.5f);

		go_Button_Ok.SetActive(true);
	}

	void ClickButtonOk(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		// The story notice of the card being left is shown once its check has finished.
		if (isQuestChecked && _gachaRefCardList != null && _curCardIdx < _gachaRefCardList.Count)
		{
			QuestDataManager.Ins.OpenQuestNotice(_gachaRefCardList[_curCardIdx]);
		}

		ref_card nextCard = (_gachaRefCardList == null) ? null : _gachaRefCardList.ElementAtOrDefault(++_curCardIdx);
		if (nextCard != null)
		{
			StartCoroutine(ShowGachaCard(nextCard));
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
