using UnityEngine;
using System.Collections;
using System.Linq;
using Model;

/// <summary>
/// Large card face on a PF_Card: art, frame, class, attribute, name, level and stars, for a
/// player's card or for a reference card. A tap on it (CardExpand) opens the card's details.
/// </summary>
public class CardFrontInfoCtr : MonoBehaviour {

	private UISprite		spr_Card;
	private UISprite		spr_CardFrame;
	private UISprite		spr_Class;
	private UISprite		spr_Attribute;
	private UILabel			label_Name;
	private UILabel			label_Level;
	private GameObject[]	go_StarList;

	public	Model.player_card	_cardInfo	{ get; set; }
	public	Model.ref_card		_refCard	{ get; set; }

	void Awake()
	{
		spr_Card = transform.FindChild("Spr_Card").GetComponent<UISprite>();
		spr_CardFrame = transform.FindChild("Spr_CardFrame").GetComponent<UISprite>();
		spr_Class = transform.FindChild("Spr_Class").GetComponent<UISprite>();
		spr_Attribute = transform.FindChild("Spr_Attribute").GetComponent<UISprite>();
		label_Name = transform.FindChild("Label").FindChild("Label_Name").GetComponent<UILabel>();
		label_Level = transform.FindChild("Label").FindChild("Label_Lv").GetComponent<UILabel>();

		go_StarList = new GameObject[6];
		for (int i = 0; i < go_StarList.Length; i++)
		{
			go_StarList[i] = transform.FindChild("Star").FindChild("Star" + i).gameObject;
			go_StarList[i].SetActive(false);
		}
	}

	/// <summary>
	/// Shows a player's card at its own level.
	/// </summary>
	public void UpdateCardInfo(Model.player_card cardInfo)
	{
		_cardInfo = cardInfo;
		if (_cardInfo == null)
		{
			ShowFace(null, 0);
			return;
		}
		ShowFace(InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == _cardInfo.card_id).SingleOrDefault(), _cardInfo.card_level);
	}

	/// <summary>
	/// Shows a reference card at the given level; level 0 shows no level text.
	/// </summary>
	public void UpdateCardInfo(Model.ref_card refCard, int cardLevel)
	{
		_cardInfo = null;
		ShowFace(refCard, cardLevel);
	}

	/// <summary>
	/// The card a mix gives: shown at level 1, with no owner's card behind it.
	/// </summary>
	public void UpdateCardForCardMix(Model.ref_card refCard)
	{
		_cardInfo = null;
		ShowFace(refCard, 1);
	}

	private void ShowFace(Model.ref_card refCard, int cardLevel)
	{
		_refCard = refCard;

		spr_CardFrame.spriteName = string.Empty;
		spr_Class.spriteName = string.Empty;
		spr_Attribute.spriteName = string.Empty;
		label_Name.text = string.Empty;
		label_Level.text = string.Empty;
		for (int i = 0; i < go_StarList.Length; i++)
		{
			go_StarList[i].SetActive(false);
		}

		if (_refCard == null)
		{
			spr_Card.spriteName = "card_frame_back_loading";
			return;
		}

		StartCoroutine(SceneManager.Ins.LoadSpriteCard_L(3, "Card_L", _refCard.card_id.ToString(), spr_Card));
		spr_CardFrame.spriteName = CardDataManager.Ins.GetCardFrame(_refCard.rare_type);
		spr_Class.spriteName = CardDataManager.Ins.GetCardClass(_refCard.class_type);
		spr_Attribute.spriteName = CardDataManager.Ins.GetAttributeSprName(_refCard.attribute);
		label_Name.text = _refCard.name;
		if (cardLevel > 0)
		{
			label_Level.text = "Lv." + cardLevel;
		}

		int stars = _cardInfo != null ? _cardInfo.rare_type : _refCard.rare_type;
		for (int i = 0; i < stars && i < go_StarList.Length; i++)
		{
			go_StarList[i].SetActive(true);
		}
	}

	/// <summary>
	/// Click handler: opens the detail view of the player's card shown here.
	/// </summary>
	public void CardExpand(GameObject go)
	{
		if (_cardInfo == null)
		{
			return;
		}
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		CardDetailViewManager.Ins.ShowCardDetail(_cardInfo);
	}
}
