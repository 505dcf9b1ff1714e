using UnityEngine;
using System.Collections;

/// <summary>
/// The dialogue shown when the player's team falls (PF_BattleLoseDialogue). The player can call
/// for support for 15 lon, which brings the whole team back (BattleDataManager.Rebirth), borrow a
/// friend's deck as reinforcement (SelectReinforce), or give up. BattleFieldManager waits until this
/// object is gone and then reads isReinforceArrive and isRebirth.
/// </summary>
public class BattleLoseDialogue : MonoBehaviour
{
	/// <summary>Lon a support request costs, as NOT_ENOUGH_LON_FOR_REBIRTH tells the player.</summary>
	private const int REBIRTH_LON = 15;

	private GameObject goRebirthButton;
	private GameObject goGiveUpButton;
	private GameObject goReinforceButton;
	private UILabel lonLabel;

	private void Awake()
	{
		goRebirthButton = transform.FindChild("BtnRebirth").gameObject;
		goGiveUpButton = transform.FindChild("BtnGiveUp").gameObject;
		lonLabel = transform.FindChild("LabelLon").GetComponent<UILabel>();

		UIEventListener.Get(goRebirthButton).onClick = OnClickRebirth;
		UIEventListener.Get(goGiveUpButton).onClick = OnClickGiveUp;
		goReinforceButton = transform.FindChild("BtnReinforce").gameObject;
		UIEventListener.Get(goReinforceButton).onClick = OnClickReinforce;
	}

	private void Start()
	{
		lonLabel.text = UserDataManager.Ins.userData.lon.ToString("N0");
	}

	private void OnClickRebirth(GameObject go)
	{
		if (UserDataManager.Ins.userData.lon < REBIRTH_LON)
		{
			StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NOT_ENOUGH_LON_FOR_REBIRTH, null);
			return;
		}
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		UserDataManager.Ins.userData.lon -= REBIRTH_LON;
		BattleDataManager.Ins.Rebirth();
		Destroy(gameObject);
	}

	/// <summary>
	/// The friends' list of SelectReinforce, over this dialogue; it closes this dialogue once the
	/// reinforcement is paid.
	/// </summary>
	private void OnClickReinforce(GameObject go)
	{
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		GameObject goSelect = NGUITools.AddChild(SceneManager.Ins.topPanel, Resources.Load("Prefab/Battle/PF_SelectReinforce") as GameObject);
		goSelect.AddComponent<SelectReinforce>().battleLoseDialogue = this;
	}

	private void OnClickGiveUp(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		Destroy(gameObject);
	}
}
