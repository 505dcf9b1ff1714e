using UnityEngine;
using System.Collections;
using System.Linq;
using Model;

/// <summary>
/// The enhance panel of the card deck scene (EnhanceCard): the card enhanced, up to ten material
/// cards (MaterialCard/materialCardSlot1 to 10, chosen in the card list), the Luna it costs
/// (ref_enhanceprice by the card's rarity and enhance count, a material) and its chance
/// (ref_enhanceproba by the rarities, plus the card's bonus point), and the button that asks to
/// enhance (EnhanceConfirmCtr).
/// </summary>
public class EnhanceManager : MonoBehaviour
{
	private const int MATERIAL_SLOT_COUNT = 10;

	/// <summary>
	/// The enhance confirm popup's prefab, under Resources.
	/// </summary>
	private const string ENHANCE_CONFIRM_PATH = "Prefab/CardDeck/PF_EnhanceConfirm";

	public GameObject[] go_MaterialCard = new GameObject[MATERIAL_SLOT_COUNT];
	public int totalPrice;
	public GameObject go_EnhanceProbability;
	public GameObject go_EnhanceProbabilityPlus;

	/// <summary>
	/// The slot (1 to 10) of the last material added.
	/// </summary>
	public int materialCardOrder;

	private player_card baseCard;
	private player_card[] materialCards = new player_card[MATERIAL_SLOT_COUNT];
	private GameObject go_BaseCard;
	private Transform[] materialSlots = new Transform[MATERIAL_SLOT_COUNT];
	private UILabel labelPrice;
	private GameObject go_EnhanceButton;

	void Awake()
	{
		go_BaseCard = transform.FindChild("BaseCard").FindChild("pf_CardMini").gameObject;
		if (go_BaseCard.GetComponent<CardMiniInfoCtr>() == null)
		{
			go_BaseCard.AddComponent<CardMiniInfoCtr>();
		}

		Transform materialRoot = transform.FindChild("MaterialCard");
		for (int i = 0; i < MATERIAL_SLOT_COUNT; i++)
		{
			materialSlots[i] = materialRoot.FindChild("materialCardSlot" + (i + 1));
		}

		go_EnhanceProbability = transform.FindChild("Probability").FindChild("Label").gameObject;
		go_EnhanceProbabilityPlus = transform.FindChild("Probability").FindChild("LabelPlus").gameObject;
		labelPrice = transform.FindChild("Price").FindChild("Label").GetComponent<UILabel>();
		go_EnhanceButton = transform.FindChild("EnhanceButton").gameObject;
		UIEventListener.Get(go_EnhanceButton).onClick = ClickEnhance;
	}

	/// <summary>
	/// The card to enhance.
	/// </summary>
	public void UpdateBaseCardInfo(player_card aCard)
	{
		baseCard = aCard;
		if (aCard != null)
		{
			aCard.cardDeckInState = aCard.cardDeckInState == State.CARDDECK_LIST.INDECK
				? State.CARDDECK_LIST.INDECK : State.CARDDECK_LIST.BASECARD_ENHANCE;
		}
		go_BaseCard.GetComponent<CardMiniInfoCtr>().UpdateCardInfo(aCard);
		UpdateEnhancePrice();
		UpdateEnhanceProbability();
	}

	/// <summary>
	/// Puts aCard in material slot aOrder (1 to 10); null with 0 empties every slot.
	/// </summary>
	public void UpdateMaterialCardInfo(player_card aCard, int aOrder)
	{
		if (aCard == null)
		{
			for (int i = 0; i < MATERIAL_SLOT_COUNT; i++)
			{
				ClearSlot(i);
			}
			CardDeckDataManager.Ins.materialCardCount = 0;
			materialCardOrder = 0;
		}
		else if (1 <= aOrder && aOrder <= MATERIAL_SLOT_COUNT)
		{
			int slot = aOrder - 1;
			ClearSlot(slot);

			GameObject card = NGUITools.AddChild(materialSlots[slot].gameObject, PrefabManager.Ins.PF_CardMini);
			card.name = aCard.card_uid.ToString();
			card.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(aCard);
			card.AddComponent<EnhanceMaterialCardCtr>().materialCardOrder = aOrder;

			go_MaterialCard[slot] = card;
			materialCards[slot] = aCard;
			CardDeckDataManager.Ins.materialCardSlot[slot] = aCard.card_uid;
			materialCardOrder = aOrder;
		}

		UpdateEnhancePrice();
		UpdateEnhanceProbability();
	}

	private void ClearSlot(int aSlot)
	{
		if (go_MaterialCard[aSlot] != null)
		{
			Destroy(go_MaterialCard[aSlot]);
		}
		go_MaterialCard[aSlot] = null;
		materialCards[aSlot] = null;
		CardDeckDataManager.Ins.materialCardSlot[aSlot] = 0;
	}

	/// <summary>
	/// Takes aCard out of material slot aOrder (1 to 10).
	/// </summary>
	public void DeleteMaterialCard(player_card aCard, int aOrder)
	{
		int slot = aOrder - 1;
		if (slot < 0 || slot >= MATERIAL_SLOT_COUNT || (aCard != null && materialCards[slot] != null && materialCards[slot].card_uid != aCard.card_uid))
		{
			// The order given is not where the card sits: it is looked for.
			slot = aCard != null ? System.Array.FindIndex(materialCards, r => r != null && r.card_uid == aCard.card_uid) : -1;
		}
		if (slot >= 0)
		{
			ClearSlot(slot);
		}
	}

	/// <summary>
	/// The Luna the enhance costs: the price of a material times the materials.
	/// </summary>
	public void UpdateEnhancePrice()
	{
		totalPrice = 0;
		if (baseCard != null && InitGameManager.Ins.data_Ref_enhancePrice != null)
		{
			ref_enhanceprice price = InitGameManager.Ins.data_Ref_enhancePrice
				.FirstOrDefault(r => r.rare_type == baseCard.rare_type && r.enhance_count == baseCard.enhance_cnt);
			if (price != null)
			{
				totalPrice = price.price * CardDeckDataManager.Ins.materialCardCount;
			}
		}
		labelPrice.text = totalPrice.ToString("#,##0");
	}

	/// <summary>
	/// The chance of the enhance: each material's chance by its rarity against the card's, and the
	/// card's bonus point (shown apart); empty with no material.
	/// </summary>
	public void UpdateEnhanceProbability()
	{
		UILabel probabilityLabel = go_EnhanceProbability.GetComponent<UILabel>();
		UILabel plusLabel = go_EnhanceProbabilityPlus.GetComponent<UILabel>();

		if (baseCard == null || materialCards.All(r => r == null))
		{
			probabilityLabel.text = string.Empty;
			plusLabel.text = string.Empty;
			return;
		}

		float probability = 0f;
		float bonus = 0f;
		if (InitGameManager.Ins.data_Ref_enhanceProbability != null)
		{
			foreach (player_card material in materialCards.Where(r => r != null))
			{
				ref_enhanceproba proba = InitGameManager.Ins.data_Ref_enhanceProbability
					.FirstOrDefault(r => r.base_rare_type == baseCard.rare_type && r.sub_rare_type == material.rare_type);
				if (proba != null)
				{
					probability += proba.probability;
					bonus += proba.bonus;
				}
			}
		}

		probability = Mathf.Min(probability + baseCard.enhance_bpoint, 100f);
		probabilityLabel.text = probability.ToString("N0") + "%";
		plusLabel.text = baseCard.enhance_bpoint > 0 ? "(+" + baseCard.enhance_bpoint + "%)" : string.Empty;
	}

	private void ClickEnhance(GameObject go)
	{
		if (baseCard == null || CardDeckDataManager.Ins.materialCardCount <= 0)
		{
			return;
		}
		if (baseCard.enhance_cnt >= 5)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.ENHANCED_EXCEPTION_1, null);
			return;
		}

		StartCoroutine(EffectManager.Ins.ClickButton(go));

		GameObject confirm = Instantiate(Resources.Load(ENHANCE_CONFIRM_PATH) as GameObject) as GameObject;
		confirm.transform.parent = SceneManager.Ins.topPanel.transform;
		confirm.transform.localPosition = Vector3.zero;
		confirm.transform.localScale = Vector3.one;
		confirm.AddComponent<EnhanceConfirmCtr>().UpdateConfirmCtr(baseCard, (player_card[])materialCards.Clone());
	}
}
