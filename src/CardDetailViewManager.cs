/*
 * Builds a detail popup for one player card from a Resources prefab under the scene's top panel: a
 * card face, level against its max, enhance count, five stats with the equipment's share, and two
 * skill names. The manager is a singleton that survives scene loads and keeps at most one popup,
 * so a new ShowCardDetail destroys the old one. In the card deck scene, when the card is in the
 * player's card list and the deck manager is registered, a button row closes the popup and hands
 * the card to that manager's enhance, awake, evolution, equipment or support panel. detailCard
 * carries the card from showing to the button click.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using Model;

/// <summary>
/// Shows the detail of one of the player's cards over the screen: the card, its level and enhance,
/// its stats (the equipment's share apart) and skills, until it is closed.
/// </summary>
public class CardDetailViewManager : MonoBehaviour
{
	/// <summary>
	/// The detail popup's prefab, under Resources.
	/// </summary>
	private const string CARD_DETAIL_VIEW_PATH = "Prefab/CardDeck/PF_CardDetailView";

	private static CardDetailViewManager instance = null;

	/// <summary>
	/// Looks for a manager already in the scene first, and only if none is found creates a new
	/// GameObject with one; Awake then keeps that object across scene loads.
	/// </summary>
	public static CardDetailViewManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(CardDetailViewManager)) as CardDetailViewManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_CardDetailViewManager");
				instance = go.AddComponent(typeof(CardDetailViewManager)) as CardDetailViewManager;
			}

			return instance;
		}
	}

	void OnApplicationQuit()
	{
		instance = null;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The popup shown, if any; a new card replaces it.
	/// </summary>
	private GameObject goCardDetail;

	/// <summary>
	/// Opens the detail of aCard (nothing for null).
	/// </summary>
	public void ShowCardDetail(player_card aCard)
	{
		if (aCard == null)
		{
			return;
		}

		// Before a new popup is built, any earlier one is destroyed, so at most one exists.
		if (goCardDetail != null)
		{
			Destroy(goCardDetail);
		}

		goCardDetail = Instantiate(Resources.Load(CARD_DETAIL_VIEW_PATH) as GameObject) as GameObject;
		goCardDetail.transform.parent = SceneManager.Ins.topPanel.transform;
		goCardDetail.transform.localPosition = Vector3.zero;
		goCardDetail.transform.localScale = Vector3.one;

		Transform root = goCardDetail.transform;

		GameObject card = Instantiate(PrefabManager.Ins.PF_Card) as GameObject;
		card.transform.parent = root.FindChild("Card");
		card.transform.localPosition = Vector3.zero;
		card.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
		card.AddComponent<CardFrontInfoCtr>().UpdateCardInfo(aCard);

		EquNeo_stat equStat = CardDataManager.Ins.CalCulateEquNeoStat(aCard, null);

		Transform info = root.FindChild("Info");
		// The max level comes from the card's rarity and enhance count, e.g. level 12 shows "Lv.12
		// / " followed by that max.
		SetLabel(info, "LevelLabel", "Lv." + aCard.card_level + " / " + CardDeckDataManager.Ins.GetCardMaxLevel(aCard.rare_type, aCard.enhance_cnt));
		SetLabel(info, "EnhanceLabel", "+" + aCard.enhance_cnt);
		SetLabel(info, "AtkLabel", StatText(aCard.atk, equStat.atk));
		SetLabel(info, "DefLabel", StatText(aCard.def, equStat.def));
		SetLabel(info, "HpLabel", StatText(aCard.hp, equStat.hp));
		SetLabel(info, "SpeedLabel", StatText(aCard.speed, equStat.speed));
		SetLabel(info, "CriLabel", StatText(aCard.cri, equStat.cri));
		SetLabel(info, "Skill1Label", SkillText(aCard.skill1_id, aCard.skill1_level));
		SetLabel(info, "Skill2Label", SkillText(aCard.skill2_id, aCard.skill2_level));

		UIEventListener.Get(root.FindChild("CloseButton").gameObject).onClick = ClickClose;

		// In the card deck scene, one of the player's cards can be enhanced, awaked, evolved or supported
		// from here.
		bool isDeckScene = SceneManager.Ins.s_currentScene == "CardInvenScene" && CardDeckDataManager.Ins.cardDeckManager != null
			&& CardDataManager.Ins.cardInfoList.Contains(aCard);
		Transform buttons = root.FindChild("Buttons");
		// The handlers below are set even when the row is hidden; they only act on the deck
		// manager through a visible button.
		buttons.gameObject.SetActive(isDeckScene);
		detailCard = aCard;
		UIEventListener.Get(buttons.FindChild("EnhanceButton").gameObject).onClick = ClickEnhance;
		UIEventListener.Get(buttons.FindChild("AwakeButton").gameObject).onClick = ClickAwake;
		UIEventListener.Get(buttons.FindChild("SupportButton").gameObject).onClick = ClickSupport;
		UIEventListener.Get(buttons.FindChild("EvolutionButton").gameObject).onClick = ClickEvolution;
		UIEventListener.Get(buttons.FindChild("EquipmentButton").gameObject).onClick = ClickEquipment;
	}

	/// <summary>
	/// The card whose detail is shown.
	/// </summary>
	private player_card detailCard;

	private void ClickEnhance(GameObject go)
	{
		// Takes the card and closes the popup with the button sound before the deck manager opens
		// its panel; the other four button handlers follow the same order.
		player_card card = detailCard;
		CloseDetail();
		CardDeckDataManager.Ins.cardDeckManager.OpenEnhance(card);
	}

	private void ClickAwake(GameObject go)
	{
		player_card card = detailCard;
		CloseDetail();
		CardDeckDataManager.Ins.cardDeckManager.OpenAwake(card);
	}

	private void ClickEvolution(GameObject go)
	{
		player_card card = detailCard;
		CloseDetail();
		CardDeckDataManager.Ins.cardDeckManager.OpenEvolution(card);
	}

	private void ClickEquipment(GameObject go)
	{
		player_card card = detailCard;
		CloseDetail();
		CardDeckDataManager.Ins.cardDeckManager.OpenEquipment(card);
	}

	private void ClickSupport(GameObject go)
	{
		player_card card = detailCard;
		CloseDetail();
		CardDeckDataManager.Ins.cardDeckManager.OpenSupport(card);
	}

	private void CloseDetail()
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		Destroy(goCardDetail);
		goCardDetail = null;
	}

	private static void SetLabel(Transform aParent, string aName, string aText)
	{
		aParent.FindChild(aName).GetComponent<UILabel>().text = aText;
	}

	/// <summary>
	/// "total (+equipment)", or the total alone when the equipment adds nothing.
	/// </summary>
	private static string StatText(float aTotal, float aEquipment)
	{
		// Stats are rounded to whole numbers with group separators. In an en-US culture, a total
		// of 1200 with 150 from equipment gives "1,200 [00A5FF](+150)[-]", the bracketed part
		// being coloured label markup; with 0 from equipment it gives just "1,200".
		if (aEquipment == 0f)
		{
			return aTotal.ToString("N0");
		}
		return aTotal.ToString("N0") + " [00A5FF](+" + aEquipment.ToString("N0") + ")[-]";
	}

	private static string SkillText(int aSkillId, int aSkillLevel)
	{
		// A skill id of 0, a missing skill table or an id not found in it gives an empty label; a
		// found skill at level 3 gives its name followed by " Lv.3".
		if (aSkillId == 0 || InitGameManager.Ins.data_ref_skill == null)
		{
			return string.Empty;
		}
		ref_skill skill = InitGameManager.Ins.data_ref_skill.FirstOrDefault(r => r.skill_id == aSkillId);
		return skill != null ? skill.skill_name + " Lv." + aSkillLevel : string.Empty;
	}

	/// <summary>
	/// Unlike CloseDetail, plays the cancel sound and turns off the close button's collider before
	/// destroying the popup.
	/// </summary>
	private void ClickClose(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		Destroy(goCardDetail);
		goCardDetail = null;
	}
}
