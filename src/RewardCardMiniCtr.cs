/*
 * Shows one reward card in miniature. Awake looks up the sprites and label under the "CardMini"
 * child, and it must run before UpdateCardInfo. UpdateCardInfo then fills them from a ref_card. It
 * resets and relights the rarity stars, sets the attribute, frame, class and clan sprite names
 * through CardDataManager, and starts LoadCardSpr to attach the card picture from an asset bundle
 * atlas.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

public class RewardCardMiniCtr : MonoBehaviour {

	private UISprite		spr_Card;
	private UISprite		spr_Class;
	private UISprite		spr_Frame;
	private UISprite		spr_Clan;
	private UISprite		spr_Attribute;
	private UILabel			label_Level;
	private UILabel			label_Enhance;
	private GameObject[]	go_StarList;
	
	public 		Model.ref_card	_refCard		{ get; set; }
	public		GameObject		goCardMini		{ get; set; }

	void Awake()
	{
		goCardMini = transform.FindChild("CardMini").gameObject;
		spr_Class = goCardMini.transform.FindChild("Spr_Class").GetComponent<UISprite>();
		spr_Frame = goCardMini.transform.FindChild("Spr_Frame").GetComponent<UISprite>();
		spr_Card = goCardMini.transform.FindChild("Spr_Card").GetComponent<UISprite>();
		spr_Clan = goCardMini.transform.FindChild("Spr_Clan").GetComponent<UISprite>();
		spr_Attribute = goCardMini.transform.FindChild("Spr_Attribute").GetComponent<UISprite>();
		label_Level = goCardMini.transform.FindChild("Label_Level").GetComponent<UILabel>();
		
		go_StarList = new GameObject[6];
		for (int i=0; i<go_StarList.Length; i++)
		{
			// Stars sit under the "Star" child as Star0 to Star5, matching the array's six slots;
			// all start hidden.
			go_StarList[i] = goCardMini.transform.FindChild("Star").FindChild("Star" + i).gameObject;
			go_StarList[i].SetActive(false);
		}
	}

	public void	UpdateCardInfo(Model.ref_card refCard)
	{
		_refCard = refCard;
		
		// All stars are hidden first so a card of lower rarity does not keep stars lit by the
		// previous card.
		for (int i=0; i<go_StarList.Length; i++)
		{
			go_StarList[i].SetActive(false);
		}
		
		goCardMini.SetActive(true);
		
		// updatespr
		StartCoroutine(LoadCardSpr());
		spr_Attribute.spriteName = CardDataManager.Ins.GetAttributeSprName(_refCard.attribute);
		spr_Frame.spriteName = CardDataManager.Ins.GetCardMiniFrame(_refCard.rare_type);
		spr_Class.spriteName = CardDataManager.Ins.GetCardClass(_refCard.class_type);
		spr_Clan.spriteName = CardDataManager.Ins.GetClanSprName(_refCard.clan_id);
		
		label_Level.text = "Lv.1";
		
		// rare_type is the number of stars to show and must lie between 0 and 6; for example,
		// rare_type 3 lights Star0, Star1 and Star2.
		for (int i=0; i <_refCard.rare_type; i++)
		{
			go_StarList[i].SetActive(true);
		}
	}

	IEnumerator	LoadCardSpr()
	{
		bl_assetbundle dba;
		// SingleOrDefault gives null when no bundle matches and throws when more than one does.
		dba = LoadAssetManager.Ins.assetInfoList.Where(r=>r.assetbundle_no == 6).Where
		(
			r=>r.assetbundle_name == "Card_S"
		).SingleOrDefault();
		// The atlas is named card_id plus "_SAtlas", and the sprite inside it is card_id plus
		// "_S".
		UIAtlas atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, _refCard.card_id + "_SAtlas");
		
		// 추가번들에서 찾아본다.
		if (atlas == null) {
			dba = LoadAssetManager.Ins.assetInfoList.Where(r=>r.assetbundle_no == 19).Where(r=>r.assetbundle_name == "Card_Add_01").SingleOrDefault();
			atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, _refCard.card_id + "_SAtlas");
			if (atlas == null) {
				dba = LoadAssetManager.Ins.assetInfoList.Where(r=>r.assetbundle_no == 23).Where(r=>r.assetbundle_name == "Card_Add_02").SingleOrDefault();
				atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, _refCard.card_id + "_SAtlas");
			}
		}
		
		// If none of the three bundles holds the atlas, the sprite gets a null atlas.
		spr_Card.atlas = atlas;
		spr_Card.spriteName = _refCard.card_id + "_S";
		
		yield return null;
	}
}
