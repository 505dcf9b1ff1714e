using UnityEngine;
using System.Collections;

/// <summary>
/// Top bar of the gacha scene. It shows the currencies, the draw ticket, the mileage and the fever
/// points; icons open help tooltips, plus buttons open the shop, and the back button returns to
/// the scene the gacha was opened from. The scene manager wires the mileage and fever tooltips.
/// </summary>
public class TopInfoGachaCtr : MonoBehaviour
{
	GameObject backButton;
	GameObject lonPlus;
	GameObject lunaPlus;

	UILabel label_Luna;
	UILabel label_Lon;
	UILabel label_FP;
	UILabel label_MC;
	UILabel label_Ticket;
	UILabel label_Mileage;
	UILabel label_Fever;

	GameObject spriteLuna;
	GameObject spriteLon;
	GameObject spriteFP;
	GameObject spriteMC;
	GameObject spriteTicket;

	/// <summary>
	/// The back button, handed to the side menus so they can hold it while a draw runs.
	/// </summary>
	public GameObject getBackButton
	{
		get { return backButton; }
	}

	void Awake()
	{
		backButton = transform.FindChild("BackButton").gameObject;

		label_Luna = transform.FindChild("Luna").FindChild("Label").GetComponent<UILabel>();
		label_Lon = transform.FindChild("Lon").FindChild("Label").GetComponent<UILabel>();
		label_FP = transform.FindChild("FP").FindChild("Label").GetComponent<UILabel>();
		label_MC = transform.FindChild("MC").FindChild("Label").GetComponent<UILabel>();
		label_Ticket = transform.FindChild("Ticket").FindChild("Label").GetComponent<UILabel>();
		label_Mileage = transform.FindChild("Mileage").FindChild("Label").GetComponent<UILabel>();
		label_Fever = transform.FindChild("Fever").FindChild("Label").GetComponent<UILabel>();

		spriteFP = transform.FindChild("FP").FindChild("spriteFP").gameObject;
		// As in the other top bars, the MC icon is the child named "spriteLon" of the MC node.
		spriteMC = transform.FindChild("MC").FindChild("spriteLon").gameObject;
		spriteLuna = transform.FindChild("Luna").FindChild("spriteLuna").gameObject;
		spriteLon = transform.FindChild("Lon").FindChild("spriteLon").gameObject;
		spriteTicket = transform.FindChild("Ticket").FindChild("spriteTicket").gameObject;

		UIEventListener.Get(spriteFP).onClick = ToolTipManager.Ins.ClickFPHelp;
		UIEventListener.Get(spriteMC).onClick = ToolTipManager.Ins.ClickMCHelp;
		UIEventListener.Get(spriteLuna).onClick = ToolTipManager.Ins.ClickLunaHelp;
		UIEventListener.Get(spriteLon).onClick = ToolTipManager.Ins.ClickLonHelp;
		UIEventListener.Get(spriteTicket).onClick = ToolTipManager.Ins.ClickPremiumTicketHelp;

		lonPlus = transform.FindChild("Lon").FindChild("spritePlusLon").gameObject;
		UIEventListener.Get(lonPlus).onClick = ClickPlusLon;
		lunaPlus = transform.FindChild("Luna").FindChild("spritePlusLuna").gameObject;
		UIEventListener.Get(lunaPlus).onClick = ClickPlusLuna;
	}

	/// <summary>
	/// Back is wired only after the first refresh, so it cannot be pressed during the first load.
	/// </summary>
	IEnumerator Start()
	{
		yield return StartCoroutine(CrUpdateTopinfo());
		UIEventListener.Get(backButton).onClick = ClickButtonBack;
	}

	public void UpdateTopInfo()
	{
		StartCoroutine(CrUpdateTopinfo());
	}

	IEnumerator CrUpdateTopinfo()
	{
		yield return StartCoroutine(UserDataManager.Ins.UpdateData());

		label_Luna.text = UserDataManager.Ins.userData.luna.ToString("N0");
		label_Lon.text = UserDataManager.Ins.userData.lon.ToString("N0");
		label_FP.text = UserDataManager.Ins.userData.friend_point.ToString("N0");
		label_MC.text = UserDataManager.Ins.userData.master_coin.ToString("N0");
		label_Ticket.text = UserDataManager.Ins.userData.gacha_ticket.ToString("N0");
		// Ten mileage points pay for one premium draw (see GachaConfirmCtr).
		label_Mileage.text = UserDataManager.Ins.userData.gacha_mileage.ToString("N0") + "/10";
		label_Fever.text = UserDataManager.Ins.userData.gacha_fever_point.ToString("N0");
	}

	/// <summary>
	/// Returns to the scene recorded when the gacha was opened, the main scene when none was.
	/// </summary>
	void ClickButtonBack(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

		string backScene = GachaDataManager.Ins.fromSceneToGachaScene;
		if (string.IsNullOrEmpty(backScene))
		{
			backScene = "MainScene";
		}
		SceneManager.Ins.LoadScene(backScene);
	}

	void ClickPlusLuna(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		ShopDataManager.Ins.whatToBuy = "luna";
		SceneManager.Ins.LoadScene("ShopScene");
	}

	void ClickPlusLon(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		ShopDataManager.Ins.whatToBuy = "lon";
		SceneManager.Ins.LoadScene("ShopScene");
	}
}
