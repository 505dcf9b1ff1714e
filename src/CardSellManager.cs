using UnityEngine;
using System.Collections;

/// <summary>
/// The card sale panel of the card deck scene: the Luna and MC the cards chosen in the list bring,
/// the Luna held, and the button that asks to sell them (CardSellConfirmCtr).
/// </summary>
public class CardSellManager : MonoBehaviour
{
	/// <summary>
	/// The sale confirm popup's prefab, under Resources.
	/// </summary>
	private const string CARD_SELL_CONFIRM_PATH = "Prefab/CardDeck/PF_CardSellConfirm";

	public UILabel labelGetLuna;
	public UILabel labelGetMC;
	public UILabel labelCurrentLuna;
	public GameObject buttonCardSell;

	void Awake()
	{
		labelGetLuna = transform.FindChild("GetLuna").FindChild("Label").GetComponent<UILabel>();
		labelGetMC = transform.FindChild("GetMC").FindChild("Label").GetComponent<UILabel>();
		labelCurrentLuna = transform.FindChild("CurrentLuna").FindChild("Label").GetComponent<UILabel>();
		buttonCardSell = transform.FindChild("ButtonCardSell").gameObject;
		UIEventListener.Get(buttonCardSell).onClick = ClickCardSell;
	}

	/// <summary>
	/// The panel opens with no card chosen.
	/// </summary>
	public void ResetSell()
	{
		CardDeckDataManager.Ins.cardDeckManager.cardDeckListManager.InitCardStateForSell();
		UpdateSellInfo();
	}

	/// <summary>
	/// Shows what the chosen cards bring; the button works while one is chosen.
	/// </summary>
	public void UpdateSellInfo()
	{
		labelGetLuna.text = CardDeckDataManager.Ins.amountLuna.ToString("N0");
		labelGetMC.text = CardDeckDataManager.Ins.amountMC.ToString("N0");
		labelCurrentLuna.text = UserDataManager.Ins.userData.luna.ToString("N0");

		bool isAble = CardDeckDataManager.Ins.sellCardCount > 0;
		buttonCardSell.GetComponent<BoxCollider>().enabled = isAble;
		Color32 color = isAble ? new Color32(255, 255, 255, 255) : new Color32(85, 85, 85, 255);
		buttonCardSell.transform.FindChild("Background").GetComponent<UISprite>().color = color;
		buttonCardSell.transform.FindChild("Label").GetComponent<UILabel>().color = color;
	}

	private void ClickCardSell(GameObject go)
	{
		if (CardDeckDataManager.Ins.sellCardCount <= 0)
		{
			return;
		}

		StartCoroutine(EffectManager.Ins.ClickButton(go));

		GameObject confirm = Instantiate(Resources.Load(CARD_SELL_CONFIRM_PATH) as GameObject) as GameObject;
		confirm.transform.parent = SceneManager.Ins.topPanel.transform;
		confirm.transform.localPosition = Vector3.zero;
		confirm.transform.localScale = Vector3.one;
		confirm.AddComponent<CardSellConfirmCtr>();
	}
}
