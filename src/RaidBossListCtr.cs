using UnityEngine;

/// <summary>
/// Boss list page of the raid lobby. It holds two tabs, the bosses found by the player or friends
/// and the player's battle record, shows one at a time, and returns to the lobby main page.
/// </summary>
public class RaidBossListCtr : MonoBehaviour
{
	GameObject goFindRaidBossPage;
	GameObject goBattleRecordPage;
	GameObject goFindRaidBossTabButton;
	GameObject goBattleRecordTabButton;
	GameObject goBackToLobbyMainButton;

	void Awake()
	{
		goFindRaidBossPage = transform.FindChild("AnchorCentor").FindChild("FindRaidBossPage").gameObject;
		goBattleRecordPage = transform.FindChild("AnchorCentor").FindChild("BattleRecordPage").gameObject;
		goFindRaidBossTabButton = transform.FindChild("AnchorCentor").FindChild("TabButton").FindChild("Tab_FindRaidBoss").gameObject;
		goBattleRecordTabButton = transform.FindChild("AnchorCentor").FindChild("TabButton").FindChild("Tab_BattleRecord").gameObject;
		goBackToLobbyMainButton = transform.FindChild("AnchorTopRight").FindChild("CloseRaidBossList").FindChild("BackToLobbyMainButton").gameObject;

		// The tab components are added at runtime, like the other raid lobby pages; each loads
		// its own list when its page is shown.
		goFindRaidBossPage.AddComponent<FindRaidBossTap>();
		goBattleRecordPage.AddComponent<BattleRecordTap>();

		UIEventListener.Get(goFindRaidBossTabButton).onClick = FindRaidBossTabButtonClick;
		UIEventListener.Get(goBattleRecordTabButton).onClick = BattleRecordTabButtonClick;
		UIEventListener.Get(goBackToLobbyMainButton).onClick = BackToLobbyMainButtonClick;
	}

	/// <summary>
	/// Each showing starts on the found-boss tab, and the back button, which turns its collider off
	/// when clicked, is enabled again.
	/// </summary>
	void OnEnable()
	{
		goBackToLobbyMainButton.GetComponent<BoxCollider>().enabled = true;

		goFindRaidBossPage.SetActive(true);
		goBattleRecordPage.SetActive(false);
	}

	void FindRaidBossTabButtonClick(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		goFindRaidBossPage.SetActive(true);
		goBattleRecordPage.SetActive(false);
	}

	void BattleRecordTabButtonClick(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		goBattleRecordPage.SetActive(true);
		goFindRaidBossPage.SetActive(false);
	}

	/// <summary>
	/// The lobby main page is shown before this page hides itself; its OnEnable brings the top bar
	/// back.
	/// </summary>
	void BackToLobbyMainButtonClick(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		go.GetComponent<BoxCollider>().enabled = false;

		RaidLobbyDataManager.Ins.raidLobbyManager.goRaidLobbyMain.SetActive(true);
		gameObject.SetActive(false);
	}
}
