using UnityEngine;
using System.Collections;

/// <summary>
/// Top bar of the raid lobby. It shows the currencies, the lon fuel used by raids and the
/// power-capsule gauge; icons open help tooltips and plus buttons open the shop. The back button
/// is wired by RaidLobbyManager.
/// </summary>
public class TopInfoForRaidCtr : MonoBehaviour
{
	GameObject Gauge;
	GameObject lonPlus;
	GameObject lunaPlus;

	UILabel label_PowerCapsule;
	UILabel label_LonFuel;
	UILabel label_Luna;
	UILabel label_Lon;
	UILabel label_FP;
	UILabel label_MC;

	GameObject spriteLonFuel;
	GameObject spriteLuna;
	GameObject spriteLon;
	GameObject spriteFP;
	GameObject spriteMC;
	GameObject spriteCapsule;

	void Awake()
	{
		label_PowerCapsule = transform.FindChild("PowerCapsule").FindChild("Label").GetComponent<UILabel>();
		Gauge = transform.FindChild("PowerCapsule").FindChild("Gauge").gameObject;
		label_LonFuel = transform.FindChild("RaidFuel").FindChild("Label").GetComponent<UILabel>();
		label_Luna = transform.FindChild("Luna").FindChild("Label").GetComponent<UILabel>();
		label_Lon = transform.FindChild("Lon").FindChild("Label").GetComponent<UILabel>();
		label_FP = transform.FindChild("FP").FindChild("Label").GetComponent<UILabel>();
		label_MC = transform.FindChild("MC").FindChild("Label").GetComponent<UILabel>();

		spriteLonFuel = transform.FindChild("RaidFuel").FindChild("spriteLon").gameObject;
		spriteFP = transform.FindChild("FP").FindChild("spriteFP").gameObject;
		// As in the other top bars, the MC icon is the child named "spriteLon" of the MC node.
		spriteMC = transform.FindChild("MC").FindChild("spriteLon").gameObject;
		spriteLuna = transform.FindChild("Luna").FindChild("spriteLuna").gameObject;
		spriteLon = transform.FindChild("Lon").FindChild("spriteLon").gameObject;
		spriteCapsule = transform.FindChild("PowerCapsule").FindChild("spriteCapsule").gameObject;

		UIEventListener.Get(spriteLonFuel).onClick = ToolTipManager.Ins.ClickLonFuelHelp;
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

	void Start()
	{
		UpdateTopInfo();
	}

	public void UpdateTopInfo()
	{
		StartCoroutine(CrUpdateTopinfo());
	}

	/// <summary>
	/// Fetches fresh user data first, then fills the labels.
	/// </summary>
	public IEnumerator CrUpdateTopinfo()
	{
		yield return StartCoroutine(UserDataManager.Ins.UpdateData());

		label_LonFuel.text = UserDataManager.Ins.userData.lonFuel.ToString("N0");
		label_Luna.text = UserDataManager.Ins.userData.luna.ToString("N0");
		label_Lon.text = UserDataManager.Ins.userData.lon.ToString("N0");
		label_FP.text = UserDataManager.Ins.userData.friend_point.ToString("N0");
		label_MC.text = UserDataManager.Ins.userData.master_coin.ToString("N0");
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
