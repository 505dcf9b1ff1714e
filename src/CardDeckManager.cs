using UnityEngine;
using System.Collections;
using System.Linq;
using Model;

/// <summary>
/// The card deck scene (CardDeckScene): the deck shown (CardDeckInfoManager), the player's cards
/// (CardDeckListManager), and the panels that replace the deck for one card: enhance, awake,
/// evolution, support, and selling cards. Registers itself as CardDeckDataManager.cardDeckManager, through
/// which the panels and popups reach each other.
/// </summary>
public class CardDeckManager : MonoBehaviour
{
	public AwakeManager awakeManager;
	public CardDeckInfoManager cardDeckInfoManager;
	public CardDeckListManager cardDeckListManager;
	public CardSellManager cardSellManager;
	public CardSupportManager cardSupportManager;
	public EnhanceManager enhanceManager;
	public TopInfoCtr topInfoCtr;

	private Transform uiRoot;
	private GameObject goDeckInfo;
	private GameObject goCardList;
	private GameObject goSell;
	private GameObject goEnhance;
	private GameObject goAwake;
	private GameObject goEvolution;
	private GameObject goSellButton;

	void Awake()
	{
		CardDeckDataManager.Ins.cardDeckManager = this;

		uiRoot = GameObject.Find("UIRoot").transform;
		Transform anchorCenter = uiRoot.FindChild("AnchorCenter");

		goDeckInfo = anchorCenter.FindChild("CardDeckInfo").gameObject;
		goCardList = anchorCenter.FindChild("PF_CardList").gameObject;
		goSell = anchorCenter.FindChild("CardSell").gameObject;
		goEnhance = anchorCenter.FindChild("EnhanceCard").gameObject;
		goAwake = anchorCenter.FindChild("Awake").gameObject;
		goSellButton = anchorCenter.FindChild("ButtonSell").gameObject;
		goEvolution = anchorCenter.FindChild("PF_FixedEvolution").gameObject;

		cardDeckInfoManager = goDeckInfo.AddComponent<CardDeckInfoManager>();
		cardDeckListManager = goCardList.AddComponent<CardDeckListManager>();
		cardSellManager = goSell.AddComponent<CardSellManager>();
		enhanceManager = goEnhance.AddComponent<EnhanceManager>();
		awakeManager = goAwake.AddComponent<AwakeManager>();

		UIEventListener.Get(goSellButton).onClick = ClickSellButton;
	}

	IEnumerator Start()
	{
		SceneManager.Ins.s_currentScene = "CardInvenScene";

		if (CardDataManager.Ins.cardInfoList.Count == 0)
		{
			yield return StartCoroutine(CardDataManager.Ins.UpdateCardInfoDataList());
		}
		if (CardDeckDataManager.Ins.isPVPDeck == (int)State.isPVP.TRUE)
		{
			CardDeckDataManager.Ins.cardDeckInfoList = PVPDataManager.Ins.pvpCardDeck_List;
			CardDeckDataManager.Ins.selectedCardDeckNo = PVPDataManager.Ins.selectedPVPCardDeckNo;
			CardDeckDataManager.Ins.cardDeckType = State.CARDDECK_TYPE.PVP;
		}
		else if (CardDeckDataManager.Ins.cardDeckInfoList == null || CardDeckDataManager.Ins.cardDeckInfoList.Count == 0 || CardDeckDataManager.Ins.cardDeckRefresh)
		{
			yield return StartCoroutine(CardDeckDataManager.Ins.GetNormalCardDeck());
			CardDeckDataManager.Ins.cardDeckRefresh = false;
		}

		GameObject goTopInfo = Instantiate(PrefabManager.Ins.PF_TopInfo) as GameObject;
		goTopInfo.name = "PF_TopInfoMain(Clone)";
		goTopInfo.transform.parent = uiRoot.FindChild("AnchorTopLeft");
		goTopInfo.transform.localPosition = Vector3.zero;
		goTopInfo.transform.localScale = Vector3.one;
		topInfoCtr = goTopInfo.AddComponent<TopInfoCtr>();
		UIEventListener.Get(goTopInfo.transform.FindChild("BackButton").gameObject).onClick = ClickBackButton;

		cardDeckInfoManager.UpdateDeck();
		cardDeckListManager.UpdateCardList();
		MainDeckOn(true);

		SceneManager.Ins.SetScaleScreenSize(uiRoot.FindChild("AnchorCenter").gameObject);
		SceneManager.Ins.SetScaleScreenSize(uiRoot.FindChild("AnchorTopLeft").gameObject);
		SceneManager.Ins.CompleteToLoadScene();
	}

	/// <summary>
	/// aOn: back to the deck and the card list (the card panels hidden, the choices of sale and
	/// enhance undone); off: the deck hidden for a card panel.
	/// </summary>
	public void MainDeckOn(bool aOn)
	{
		goDeckInfo.SetActive(aOn);
		goCardList.SetActive(true);
		goSellButton.SetActive(aOn);
		if (aOn)
		{
			goSell.SetActive(false);
			goEnhance.SetActive(false);
			goAwake.SetActive(false);
			goEvolution.SetActive(false);
			CardDeckDataManager.Ins.selectedCardListInfoState = State.CARDDECK_INFO_LIST_TYPE.CARDDECK;
			cardDeckInfoManager._cardDeckSetState = State.CARDDECK_IN_SET_TYPE.IDLE;
			cardDeckListManager.InitCardStateForSell();
			// The enhance's card and materials are free again.
			if (cardDeckListManager.baseCardFromEnhance != null)
			{
				cardDeckListManager.InitEnhance();
				cardDeckListManager.InitCardState(cardDeckListManager.baseCardFromEnhance.card_uid);
				cardDeckListManager.baseCardFromEnhance = null;
			}
			cardDeckListManager.UpdateCardList();
		}
	}

	/// <summary>
	/// Opens the enhance panel with aCard as the card to enhance.
	/// </summary>
	public void OpenEnhance(player_card aCard)
	{
		MainDeckOn(false);
		goEnhance.SetActive(true);
		CardDeckDataManager.Ins.selectedCardListInfoState = State.CARDDECK_INFO_LIST_TYPE.ENHANCE;
		enhanceManager.UpdateBaseCardInfo(aCard);
		enhanceManager.UpdateMaterialCardInfo(null, 0);
		cardDeckListManager.baseCardFromEnhance = aCard;
		cardDeckListManager.UpdateCardList();
	}

	/// <summary>
	/// Opens the awake panel with aCard as the card to awake.
	/// </summary>
	public void OpenAwake(player_card aCard)
	{
		MainDeckOn(false);
		goAwake.SetActive(true);
		CardDeckDataManager.Ins.selectedCardListInfoState = State.CARDDECK_INFO_LIST_TYPE.AWAKE;
		StartCoroutine(awakeManager.UpdateBaseCardInfo(aCard));
	}

	/// <summary>
	/// Opens the evolution panel (the scene's PF_FixedEvolution) with aCard as the base card; its
	/// other tab synthesizes materials.
	/// </summary>
	public void OpenEvolution(player_card aCard)
	{
		MainDeckOn(false);
		goEvolution.SetActive(true);
		CardDeckDataManager.Ins.selectedCardListInfoState = State.CARDDECK_INFO_LIST_TYPE.EVOLUTION;
		goEvolution.GetComponent<FixedEvolutionManager>().UpdateBaseCardInfo(aCard);
	}

	/// <summary>
	/// Opens the equipment screen (CardDeck/PF_EquipmentNeo) with aCard's slots and the inventory.
	/// </summary>
	public void OpenEquipment(player_card aCard)
	{
		MainDeckOn(false);
		goCardList.SetActive(false);
		GameObject goEquipment = GameObject.Find("CardDeck").transform.FindChild("PF_EquipmentNeo").gameObject;
		goEquipment.SetActive(true);
		goEquipment.GetComponent<EquipmentNeoUIManager>().Init_EnterEquipmentNeoInven(aCard);
	}

	/// <summary>
	/// Opens the support panel of aCard (a popup of its own, which closes itself).
	/// </summary>
	public void OpenSupport(player_card aCard)
	{
		MainDeckOn(false);
		CardDeckDataManager.Ins.selectedCardListInfoState = State.CARDDECK_INFO_LIST_TYPE.SUPPORT;

		GameObject goSupport = Instantiate(Resources.Load("Prefab/CardDeck/PF_CardSupport") as GameObject) as GameObject;
		goSupport.transform.parent = SceneManager.Ins.topPanel.transform;
		goSupport.transform.localPosition = Vector3.zero;
		goSupport.transform.localScale = Vector3.one;
		cardSupportManager = goSupport.AddComponent<CardSupportManager>();
		StartCoroutine(cardSupportManager.LoadSupportList(aCard));
	}

	private void ClickSellButton(GameObject go)
	{
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		MainDeckOn(false);
		goSell.SetActive(true);
		CardDeckDataManager.Ins.selectedCardListInfoState = State.CARDDECK_INFO_LIST_TYPE.CARD_SELL;
		cardSellManager.ResetSell();
		cardDeckListManager.UpdateCardList();
	}

	private void ClickBackButton(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

		if (CardDeckDataManager.Ins.selectedCardListInfoState != State.CARDDECK_INFO_LIST_TYPE.CARDDECK)
		{
			MainDeckOn(true);
			return;
		}

		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(CoLeave());
	}

	/// <summary>
	/// Saves the decks, then goes back where the player came from.
	/// </summary>
	private IEnumerator CoLeave()
	{
		yield return StartCoroutine(CardDeckDataManager.Ins.SaveCardDeckInfo(CardDeckDataManager.Ins.isPVPDeck, null));

		if (CardDeckDataManager.Ins.isPVPDeck == (int)State.isPVP.TRUE)
		{
			PVPDataManager.Ins.selectedPVPCardDeckNo = CardDeckDataManager.Ins.selectedCardDeckNo;
			SceneManager.Ins.LoadScene("PVPScene");
		}
		else
		{
			SceneManager.Ins.LoadScene("MainScene");
		}
	}
}
