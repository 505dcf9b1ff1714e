using UnityEngine;
using System.Collections;

/// <summary>
/// Top bar of the shop scene. It shows the currencies, the power-capsule gauge and, on the VIP tab,
/// the player's VIP level; the plus buttons switch the shop to the Luna or Lon tab, and the back
/// button returns to the previous scene.
/// </summary>
public class TopInfoShopCtr : MonoBehaviour
{
	const string VIP_BENEFIT_PATH = "Prefab/Shop/PF_VIPBenefit";

	GameObject backButton;
	GameObject Gauge;
	GameObject lonPlus;
	GameObject lunaPlus;
	GameObject spriteRemainVIP;

	UILabel label_PowerCapsule;
	UILabel label_Luna;
	UILabel label_Lon;
	UILabel label_FP;
	UILabel label_MC;
	UILabel label_VIP;

	GameObject spriteLuna;
	GameObject spriteLon;
	GameObject spriteFP;
	GameObject spriteMC;
	GameObject spriteCapsule;

	void Awake()
	{
		backButton = transform.FindChild("BackButton").gameObject;

		label_PowerCapsule = transform.FindChild("PowerCapsule").FindChild("Label").GetComponent<UILabel>();
		Gauge = transform.FindChild("PowerCapsule").FindChild("Gauge").gameObject;
		label_Luna = transform.FindChild("Luna").FindChild("Label").GetComponent<UILabel>();
		label_Lon = transform.FindChild("Lon").FindChild("Label").GetComponent<UILabel>();
		label_FP = transform.FindChild("FP").FindChild("Label").GetComponent<UILabel>();
		label_MC = transform.FindChild("MC").FindChild("Label").GetComponent<UILabel>();

		spriteRemainVIP = transform.FindChild("spriteRemainVIP").gameObject;
		label_VIP = spriteRemainVIP.transform.FindChild("Label").GetComponent<UILabel>();
		// Shown only on the VIP tab; the shop scene switches it with the tabs.
		spriteRemainVIP.SetActive(ShopDataManager.Ins.whatToBuy == "vip");
		UIEventListener.Get(spriteRemainVIP).onClick = ClickVIPBenefit;

		spriteFP = transform.FindChild("FP").FindChild("spriteFP").gameObject;
		// As in the other top bars, the MC icon is the child named "spriteLon" of the MC node.
		spriteMC = transform.FindChild("MC").FindChild("spriteLon").gameObject;
		spriteLuna = transform.FindChild("Luna").FindChild("spriteLuna").gameObject;
		spriteLon = transform.FindChild("Lon").FindChild("spriteLon").gameObject;
		spriteCapsule = transform.FindChild("PowerCapsule").FindChild("spriteCapsule").gameObject;

		UIEventListener.Get(spriteFP).onClick = ToolTipManager.Ins.ClickFPHelp;
		UIEventListener.Get(spriteMC).onClick = ToolTipManager.Ins.ClickMCHelp;
		UIEventListener.Get(spriteLuna).onClick = ToolTipManager.Ins.ClickLunaHelp;
		UIEventListener.Get(spriteLon).onClick = ToolTipManager.Ins.ClickLonHelp;
		UIEventListener.Get(spriteCapsule).onClick = ToolTipManager.Ins.ClickPowerCapsuleHelp;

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
		label_VIP.text = "VIP." + UserDataManager.Ins.userData.vip_level.ToString();
		label_PowerCapsule.text = UserDataManager.Ins.userData.curPowerCapsule.ToString("N0") + "/[FFF800]" + UserDataManager.Ins.userData.maxPowerCapsule;

		// The gauge's x scale is the capsule ratio clamped to 0 to 1.
		float gaugeLength = (float)UserDataManager.Ins.userData.curPowerCapsule / (float)UserDataManager.Ins.userData.maxPowerCapsule;

		if (gaugeLength >= 1f)
		{
			gaugeLength = 1f;
		}
		else if (gaugeLength <= 0f)
		{
			gaugeLength = 0f;
		}

		Gauge.transform.localScale = new Vector3(gaugeLength, 1f, 1f);
	}

	void ClickButtonBack(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

		SceneManager.Ins.MoveBack();
	}

	/// <summary>
	/// The VIP level badge opens the VIP benefits panel (each tier's spending and goods) over the shop.
	/// </summary>
	void ClickVIPBenefit(GameObject go)
	{
		GameObject panel = Instantiate(Resources.Load(VIP_BENEFIT_PATH) as GameObject) as GameObject;
		panel.transform.parent = SceneManager.Ins.topPanel.transform;
		panel.transform.localPosition = Vector3.zero;
		panel.transform.localScale = Vector3.one;
		panel.AddComponent<VIPBenefitManager>();
	}

	/// <summary>
	/// Already in the shop: the plus buttons only switch its tab.
	/// </summary>
	void ClickPlusLuna(GameObject go)
	{
		GameObject.Find("ShopSceneManager").GetComponent<ShopSceneManager>().ClickLuna(go);
	}

	void ClickPlusLon(GameObject go)
	{
		GameObject.Find("ShopSceneManager").GetComponent<ShopSceneManager>().ClickLon(go);
	}
}
