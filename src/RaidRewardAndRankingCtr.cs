/*
 * Drives a raid screen with three pages (ranking, reward, friend ranking) and a button back to the
 * raid lobby main screen. Awake finds each page by a fixed child path and attaches a tab component
 * that gets a reference to this controller. Each Active method plays the button sound and leaves
 * only its own page active. The back button disables its own collider on click, and OnEnable turns
 * it back on.
 */
using JsonFx.Json;
using UnityEngine;

public class RaidRewardAndRankingCtr : MonoBehaviour
{
    GameObject goRankingPage;
    GameObject goRewardPage;
    GameObject goFriendRankingPage;
    GameObject goBackToLobbyMainButton;

    void Awake ()
    {
        // These lookups need the exact hierarchy under AnchorCentor and AnchorTopRight; if any
        // child is missing, Awake throws a NullReferenceException.
        goRankingPage = transform.FindChild("AnchorCentor").FindChild("RankingPage").gameObject;
        goRewardPage = transform.FindChild("AnchorCentor").FindChild("RewardPage").gameObject;
        goFriendRankingPage = transform.FindChild("AnchorCentor").FindChild("FriendRankingPage").gameObject;
        goBackToLobbyMainButton = transform.FindChild("AnchorTopRight").FindChild("CloseRaidRewardAndRanking").FindChild("BackToLobbyMainButton").gameObject;

        goRankingPage.AddComponent<RaidRankingTap>().raidRewardAndRankingCtr = this;
        goRewardPage.AddComponent<RaidRewardTap>().raidRewardAndRankingCtr = this;
        goFriendRankingPage.AddComponent<FriendRankingTap>().raidRewardAndRankingCtr = this;
        UIEventListener.Get(goBackToLobbyMainButton).onClick = BackToLobbyMainButtonClick;
    }

    void OnEnable ()
    {
        // This restores the collider that BackToLobbyMainButtonClick turned off, so the button
        // works again each time the panel reopens.
        goBackToLobbyMainButton.GetComponent<BoxCollider>().enabled = true;
    }

    public void BackToLobbyMainButtonClick (GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        // go is null when this is called from code rather than by a click, so there is no collider
        // to disable.
        if (go != null)
            go.GetComponent<BoxCollider>().enabled = false;
        // The lobby main screen is shown before this panel hides itself.
        RaidLobbyDataManager.Ins.raidLobbyManager.goRaidLobbyMain.SetActive(true);
        gameObject.SetActive(false);
    }

    public void ActiveRankingPage ()
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        goRankingPage.SetActive(true);
        goRewardPage.SetActive(false);
        goFriendRankingPage.SetActive(false);
    }

    public void ActiveRewardPage ()
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        goRewardPage.SetActive(true);
        goRankingPage.SetActive(false);
        goFriendRankingPage.SetActive(false);
    }

    public void ActiveFriendRankingPage ()
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        goRewardPage.SetActive(false);
        goRankingPage.SetActive(false);
        goFriendRankingPage.SetActive(true);
    }
}
