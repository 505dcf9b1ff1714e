using UnityEngine;
using System.Collections;
using Model;

/// <summary>
/// One draw entry of the gacha side menus: the draw's name, what it offers and its price. A click
/// opens the purchase confirmation; the top bar's back button is held while that window is open.
/// </summary>
public class SideMenuCtr : MonoBehaviour
{
	/// <summary>
	/// Assigned by the scene manager right after AddComponent; Start reads it.
	/// </summary>
	public ref_gacha refGacha;
	public GameObject goGachaBackButton;

	UILabel labelGachaName;
	UILabel labelExplain;
	UILabel labelAmount;
	UISprite spriteMoney;

	void Awake()
	{
		labelGachaName = transform.FindChild("labelGachaName").GetComponent<UILabel>();
		labelExplain = transform.FindChild("labelExplain").GetComponent<UILabel>();
		labelAmount = transform.FindChild("labelAmount").GetComponent<UILabel>();
		spriteMoney = transform.FindChild("spriteMoney").GetComponent<UISprite>();

		UIEventListener.Get(gameObject).onClick = ClickSideMenu;
	}

	void Start()
	{
		labelGachaName.text = refGacha.gacha_name;
		labelExplain.text = GetExplainText();
		labelAmount.text = refGacha.money_amount.ToString("N0");
		// The currency sprite is named after the currency id, as in the confirmation window.
		spriteMoney.spriteName = refGacha.money_type.ToString();
		spriteMoney.MakePixelPerfect();
	}

	/// <summary>
	/// Type 1 is the friend point draw, type 2 the premium draw and type 3 the festival; a premium
	/// draw of property 1, 2 or 3 offers cards of the knife, gun or cannon attribute, and its
	/// eleven-card version promises a four-star card.
	/// </summary>
	string GetExplainText()
	{
		switch (refGacha.gacha_type)
		{
		case 1:
			return Message.Ins.GACHA_GENERAL;
		case 2:
			bool isEleven = (refGacha.gacha_count == 11);
			switch (refGacha.gacha_property)
			{
			case 1:
				return isEleven ? Message.Ins.GACHA_PREMIUM_KNIFE_10 : Message.Ins.GACHA_PREMIUM_KNIFE;
			case 2:
				return isEleven ? Message.Ins.GACHA_PREMIUM_GUN_10 : Message.Ins.GACHA_PREMIUM_GUN;
			case 3:
				return isEleven ? Message.Ins.GACHA_PREMIUM_CANNON_10 : Message.Ins.GACHA_PREMIUM_CANNON;
			default:
				return isEleven ? Message.Ins.GACHA_PREMIUM_10 : Message.Ins.GACHA_PREMIUM;
			}
		default:
			return Message.Ins.GACHA_EVENT;
		}
	}

	void ClickSideMenu(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		GameObject goPopup = Instantiate(PrefabManager.Ins.PF_GachaConfirm) as GameObject;
		goPopup.transform.parent = SceneManager.Ins.topPanel.transform;
		goPopup.transform.localPosition = Vector3.zero;
		goPopup.transform.localScale = Vector3.one;
		goPopup.AddComponent<GachaConfirmCtr>().UpdateConfirm(refGacha);

		StartCoroutine(HoldBackButton(goPopup, go));
	}

	/// <summary>
	/// The back button and this entry stay off until the confirmation window is gone.
	/// </summary>
	IEnumerator HoldBackButton(GameObject aPopup, GameObject goButton)
	{
		if (goGachaBackButton != null)
		{
			goGachaBackButton.GetComponent<BoxCollider>().enabled = false;
		}

		while (aPopup != null)
		{
			yield return null;
		}

		if (goGachaBackButton != null)
		{
			goGachaBackButton.GetComponent<BoxCollider>().enabled = true;
		}
		goButton.GetComponent<BoxCollider>().enabled = true;
	}
}
