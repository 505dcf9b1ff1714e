using UnityEngine;
using System.Collections;
using System.Linq;
using Model;

/// <summary>
/// Small card face on a PF_CardMini: draws a player card (level, enhance count, stars, frame,
/// class, attribute, clan and art) or a reference card at a given level. A null card hides the face.
/// </summary>
public class CardMiniInfoCtr : MonoBehaviour {

	private UISprite		spr_Card;
	private UISprite		spr_Class;
	private UISprite		spr_Frame;
	private UISprite		spr_Clan;
	private UISprite		spr_Attribute;
	private UILabel			label_Level;
	private UILabel			label_Enhance;
	private GameObject[]	go_StarList;

	public	Model.player_card	_cardInfo		{ get; set; }
	public	Model.ref_card		_refCardInfo	{ get; set; }
	public	GameObject			goCardMini		{ get; set; }

	// [0] is the name of the card art sprite; callers may set it and call UpdateSpriteImg.
	public	string[]			spriteName		= new string[1];

	void Awake()
	{
		goCardMini = transform.FindChild("CardMini").gameObject;
		spr_Card = goCardMini.transform.FindChild("Spr_Card").GetComponent<UISprite>();
		spr_Class = goCardMini.transform.FindChild("Spr_Class").GetComponent<UISprite>();
		spr_Frame = goCardMini.transform.FindChild("Spr_Frame").GetComponent<UISprite>();
		spr_Clan = goCardMini.transform.FindChild("Spr_Clan").GetComponent<UISprite>();
		spr_Attribute = goCardMini.transform.FindChild("Spr_Attribute").GetComponent<UISprite>();
		label_Level = goCardMini.transform.FindChild("Label_Level").GetComponent<UILabel>();
		label_Enhance = goCardMini.transform.FindChild("Label_Enhance").GetComponent<UILabel>();

		go_StarList = new GameObject[6];
		for (int i = 0; i < go_StarList.Length; i++)
		{
			go_StarList[i] = goCardMini.transform.FindChild("Star").FindChild("Star" + i).gameObject;
			go_StarList[i].SetActive(false);
		}
	}

	/// <summary>
	/// Shows a player's card; null clears the slot and hides the face.
	/// </summary>
	public void UpdateCardInfo(Model.player_card cardInfo)
	{
		_cardInfo = cardInfo;

		if (_cardInfo == null)
		{
			_refCardInfo = null;
			StateToInit();
			goCardMini.SetActive(false);
			return;
		}

		_refCardInfo = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == _cardInfo.card_id).SingleOrDefault();

		ShowFace(_cardInfo.card_id, _cardInfo.rare_type, _cardInfo.attribute, _cardInfo.card_level);
		label_Enhance.text = _cardInfo.enhance_cnt > 0 ? "+" + _cardInfo.enhance_cnt : string.Empty;
	}

	/// <summary>
	/// Shows a reference card (a reward, a friend's leader, a raid boss) at the given level.
	/// </summary>
	public void UpdateCardInfoforRefCard(Model.ref_card refCard, int cardLevel = 1)
	{
		_cardInfo = null;
		_refCardInfo = refCard;

		if (_refCardInfo == null)
		{
			StateToInit();
			goCardMini.SetActive(false);
			return;
		}

		ShowFace(_refCardInfo.card_id, _refCardInfo.rare_type, _refCardInfo.attribute, cardLevel);
		label_Enhance.text = string.Empty;
	}

	private void ShowFace(int cardId, int rareType, int attribute, int cardLevel)
	{
		StateToInit();
		goCardMini.SetActive(true);

		spr_Frame.spriteName = CardDataManager.Ins.GetCardMiniFrame(rareType);
		spr_Attribute.spriteName = CardDataManager.Ins.GetAttributeSprName(attribute);
		if (_refCardInfo != null)
		{
			spr_Class.spriteName = CardDataManager.Ins.GetCardClass(_refCardInfo.class_type);
			spr_Clan.spriteName = CardDataManager.Ins.GetClanSprName(_refCardInfo.clan_id);
		}

		label_Level.text = "Lv." + cardLevel;

		for (int i = 0; i < rareType && i < go_StarList.Length; i++)
		{
			go_StarList[i].SetActive(true);
		}

		spriteName[0] = cardId + "_S";
		StartCoroutine(LoadCardSpr(cardId));
	}

	/// <summary>
	/// Clears the face: no stars, no level or enhance text, no art.
	/// </summary>
	public void StateToInit()
	{
		for (int i = 0; i < go_StarList.Length; i++)
		{
			go_StarList[i].SetActive(false);
		}
		label_Level.text = string.Empty;
		label_Enhance.text = string.Empty;
		spr_Card.spriteName = string.Empty;
	}

	public void UpdateSpriteImg(string aSpriteName)
	{
		spriteName[0] = aSpriteName;
		spr_Card.spriteName = aSpriteName;
	}

	/// <summary>
	/// Press handler for list cards: a press shows the card's details, a release does nothing.
	/// </summary>
	public void PressedCard(GameObject go, bool isPressed)
	{
		if (!isPressed || _cardInfo == null)
		{
			return;
		}

		CardDetailViewManager.Ins.ShowCardDetail(_cardInfo);
	}

	/// <summary>
	/// Small art is looked up in the base card bundle, then in the two add-on bundles.
	/// </summary>
	IEnumerator LoadCardSpr(int cardId)
	{
		bl_assetbundle dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 6).Where(r => r.assetbundle_name == "Card_S").SingleOrDefault();
		UIAtlas atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, cardId + "_SAtlas");

		if (atlas == null)
		{
			dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 19).Where(r => r.assetbundle_name == "Card_Add_01").SingleOrDefault();
			atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, cardId + "_SAtlas");
			if (atlas == null)
			{
				dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 23).Where(r => r.assetbundle_name == "Card_Add_02").SingleOrDefault();
				atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, cardId + "_SAtlas");
			}
		}

		spr_Card.atlas = atlas;
		spr_Card.spriteName = spriteName[0];

		yield return null;
	}
}
