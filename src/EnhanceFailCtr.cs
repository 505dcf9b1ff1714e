/*
 * Shows the enhance-fail result. Awake caches the child objects and sets them to hidden,
 * transparent or zero scale. UpdateFailInfo then fills in the card and bonus values, and the Start
 * coroutine animates everything in. UpdateFailInfo must run after Awake and before Start because
 * it uses the cached objects, which EnhanceConfirmCtr does by calling it right after AddComponent.
 * Confirm reads the base card back from the local list into the enhance screen and closes the
 * panel.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using Holoville.HOTween;

public class EnhanceFailCtr : MonoBehaviour 
{
	public EnhanceFailCtr()
	{
	}

	// 기본카드 정보가 들어가는 칸
	private GameObject go_Card;	

	private UISprite sprite_EnhanceFail_Title;
	private UISprite sprite_Title_Background;
	private UISprite sprite_Card_Background;
	private UISprite sprite_CardWhite;
	
	private GameObject goNextProbability;
	private GameObject go_Label_EnhanceProbabilityTextValue;
	private GameObject go_Label_NextProbabilityValue;
	private GameObject go_ConfirmButton;
	private GameObject go_WhiteBack;

	//================================================
	private Model.player_card _baseCardInfo;
	//================================================

	private UISprite spriteBG;

	void Awake()
	{
		go_Label_EnhanceProbabilityTextValue = transform.FindChild("EnhanceFail").FindChild("Bottom").FindChild("NextProbability").FindChild("Label_EnhanceProbabilityTextValue").gameObject;
		go_Label_NextProbabilityValue = transform.FindChild("EnhanceFail").FindChild("Bottom").FindChild("NextProbability").FindChild("Label_NextProbabilityValue").gameObject;
		goNextProbability = transform.FindChild("EnhanceFail").FindChild("Bottom").FindChild("NextProbability").gameObject;
		
		go_ConfirmButton = transform.FindChild("EnhanceFail").FindChild("Bottom").FindChild("ConfirmButton").gameObject;
		UIEventListener.Get(go_ConfirmButton).onClick = ClickConfirmButton;

		go_WhiteBack = transform.FindChild("WhiteBack").gameObject;
		//======================================================================
		spriteBG = transform.FindChild("EnhanceFail").FindChild("spriteMainBG").GetComponent<UISprite>();
		sprite_EnhanceFail_Title = transform.FindChild("EnhanceFail").FindChild("Top").FindChild("SprTitle").GetComponent<UISprite>();
		sprite_Title_Background = transform.FindChild("EnhanceFail").FindChild("Top").FindChild("Sprite").GetComponent<UISprite>();
		sprite_Card_Background = transform.FindChild("EnhanceFail").FindChild("spriteCardBG").GetComponent<UISprite>();

		go_Card = transform.FindChild("EnhanceFail").FindChild("_BaseCard").FindChild("pf_Card").gameObject;
		sprite_CardWhite = transform.FindChild("EnhanceFail").FindChild("_BaseCard").FindChild("CardWhite").GetComponent<UISprite>();

		// These start at zero scale or zero alpha so that Start can tween them in.
		goNextProbability.transform.localScale = Vector3.zero;
		go_ConfirmButton.transform.localScale = Vector3.zero;

		sprite_Card_Background.gameObject.SetActive(false);
		sprite_EnhanceFail_Title.alpha = 0;
		sprite_Title_Background.alpha = 0;
		sprite_CardWhite.alpha = 0;
	}

	IEnumerator Start()
	{
		// HOTween.From goes from the given value to the current one, so over one second the card
		// spins three full turns (1080 degrees) while it grows from zero.
		HOTween.From(go_Card.transform, 1, new TweenParms().Prop("localEulerAngles", Vector3.up * 1080).Ease(EaseType.Linear));
		HOTween.From(go_Card.transform, 1, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.Linear));

		// The title and buttons wait until the card animation has finished.
		yield return new WaitForSeconds(1);

		// The title background fades in 0.15 seconds after the title.
		HOTween.To(sprite_Title_Background, 0.3f, new TweenParms().Prop("alpha", 1f).Delay(0.15f));
		HOTween.To(sprite_EnhanceFail_Title, 0.3f, new TweenParms().Prop("alpha", 1f));
		
		HOTween.To(go_ConfirmButton.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one));
		HOTween.To(goNextProbability.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one));
		// The white card overlay starts fully opaque and fades back to its Awake alpha of 0, which
		// gives a flash.
		HOTween.From(sprite_CardWhite, 0.5f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear));
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_ITEM_GET_960103));
	}


	public void UpdateFailInfo(Model.player_card baseCardInfo, float aBonusPoint)
	{
		_baseCardInfo = baseCardInfo;

		StartCoroutine(GachaDataManager.Ins.LoadSpriteBG(spriteBG));
		CardFrontInfoCtr cardFrontInfoCtr = go_Card.AddComponent<CardFrontInfoCtr>();
		cardFrontInfoCtr.UpdateCardInfo(_baseCardInfo);

		// This stores the server's updated card locally. ClickConfirmButton later finds it by
		// card_uid.
		CardDataManager.Ins.UpdateCardInfoData(_baseCardInfo);

		// The cast cuts off the fraction rather than rounding, so a bonus of 1.8 shows as "+1%".
		go_Label_EnhanceProbabilityTextValue.GetComponent<UILabel>().text = "+" + (int)aBonusPoint + "%";
		go_Label_NextProbabilityValue.GetComponent<UILabel>().text = "+" + _baseCardInfo.enhance_bpoint + "%";

		// The white backing fades to transparent over one second.
		TweenAlpha.Begin(go_WhiteBack, 1, 0f);
	}

	// 확인버튼 클릭시
	private void ClickConfirmButton(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		// Single throws unless exactly one card in the list has this uid. That entry is the one
		// UpdateFailInfo stored.
		Model.player_card enhancedBaseCardInfo = CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == _baseCardInfo.card_uid).Single();
		CardDeckDataManager.Ins.cardDeckManager.enhanceManager.UpdateBaseCardInfo(enhancedBaseCardInfo);
		// Once the updated base card is in place, the material selection is reset with null and 0.
		CardDeckDataManager.Ins.cardDeckManager.enhanceManager.UpdateMaterialCardInfo(null, 0);

		CardDeckDataManager.Ins.cardDeckManager.cardDeckListManager.baseCardFromEnhance = enhancedBaseCardInfo;
		CardDeckDataManager.Ins.cardDeckManager.cardDeckListManager.UpdateCardList();

		OperatorDataManager.Ins.OperatorNoticePopup(null);

		if (this.gameObject != null)
		{
			Destroy(this.gameObject);
		}

	}
}
