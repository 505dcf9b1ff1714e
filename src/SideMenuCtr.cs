using UnityEngine;
using System.Collections;

/// <summary>
/// One gacha button in the gacha scene's side menu: shows the gacha's name and price, and a tap
/// opens the gacha confirm popup for it. The scene's back button is held off while the popup is
/// open, so the scene cannot be left in the middle of a draw.
/// </summary>
public class SideMenuCtr : MonoBehaviour
{
	public Model.ref_gacha refGacha { get; set; }
	public GameObject goGachaBackButton { get; set; }

	private UILabel labelName;
	private UILabel labelPrice;

	void Awake()
	{
		labelName = transform.FindChild("labelName").GetComponent<UILabel>();
		labelPrice = transform.FindChild("labelPrice").GetComponent<UILabel>();
		UIEventListener.Get(gameObject).onClick = ClickSideMenu;
	}

	IEnumerator Start()
	{
		// The gacha is set right after AddComponent; wait for it in case it comes later.
		while (refGacha == null)
		{
			yield return null;
		}
		labelName.text = refGacha.gacha_name;
		labelPrice.text = refGacha.money_amount.ToString("N0");
	}

	void ClickSideMenu(GameObject go)
	{
		if (refGacha == null)
		{
			return;
		}
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(CoClickSideMenu(go));
	}

	IEnumerator CoClickSideMenu(GameObject go)
	{
		GameObject PF_GachaConfirm = Instantiate(PrefabManager.Ins.PF_GachaConfirm) as GameObject;
		PF_GachaConfirm.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_GachaConfirm.transform.localPosition = Vector3.zero;
		PF_GachaConfirm.transform.localScale = Vector3.one;
		PF_GachaConfirm.AddComponent<GachaConfirmCtr>().UpdateConfirm(refGacha);

		if (goGachaBackButton != null)
		{
			goGachaBackButton.GetComponent<BoxCollider>().enabled = false;
		}

		go.GetComponent<BoxCollider>().enabled = true;

		while (PF_GachaConfirm != null)
		{
			yield return null;
		}

		if (goGachaBackButton != null)
		{
			goGachaBackButton.GetComponent<BoxCollider>().enabled = true;
		}
	}
}
