using UnityEngine;
using System.Collections;

/// <summary>
/// Top bar of the card deck screens (PF_TopInfoMain): rank and name, luna, lon, friend points,
/// master coins and power capsules. Icons open help tooltips. UpdateTopInfo fetches the user data
/// and fills the labels. The back button is wired by the card deck screen.
/// </summary>
public class TopInfoCtr : MonoBehaviour {

    private UILabel label_PowerCapsule;
    private UILabel label_Luna;
    private UILabel label_Lon;
    private UILabel label_FP;
    private UILabel label_MC;

    void Awake()
    {
        label_PowerCapsule = transform.FindChild("PowerCapsule").FindChild("Label").GetComponent<UILabel>();
        label_Luna = transform.FindChild("Luna").FindChild("Label").GetComponent<UILabel>();
        label_Lon = transform.FindChild("Lon").FindChild("Label").GetComponent<UILabel>();
        label_FP = transform.FindChild("FP").FindChild("Label").GetComponent<UILabel>();
        label_MC = transform.FindChild("MC").FindChild("Label").GetComponent<UILabel>();

        UIEventListener.Get(transform.FindChild("PowerCapsule").FindChild("spriteCapsule").gameObject).onClick = ToolTipManager.Ins.ClickPowerCapsuleHelp;
        UIEventListener.Get(transform.FindChild("Luna").FindChild("spriteLuna").gameObject).onClick = ToolTipManager.Ins.ClickLunaHelp;
        UIEventListener.Get(transform.FindChild("Lon").FindChild("spriteLon").gameObject).onClick = ToolTipManager.Ins.ClickLonHelp;
        UIEventListener.Get(transform.FindChild("FP").FindChild("spriteFP").gameObject).onClick = ToolTipManager.Ins.ClickFPHelp;
        UIEventListener.Get(transform.FindChild("MC").FindChild("spriteLon").gameObject).onClick = ToolTipManager.Ins.ClickMCHelp;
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
    /// Fetches fresh user data first, so the labels never show values from before the change.
    /// </summary>
    public IEnumerator CrUpdateTopinfo()
    {
        yield return StartCoroutine(UserDataManager.Ins.UpdateData());

        Transform userInfo = transform.FindChild("UserInfo");
        if (userInfo != null)
        {
            userInfo.FindChild("Label_Level").GetComponent<UILabel>().text = "Rank\n" + UserDataManager.Ins.userData.player_level.ToString();
            userInfo.FindChild("Label_Name").GetComponent<UILabel>().text = UserDataManager.Ins.userData.player_nickName;
        }
        label_Luna.text = UserDataManager.Ins.userData.luna.ToString("N0");
        label_Lon.text = UserDataManager.Ins.userData.lon.ToString("N0");
        label_FP.text = UserDataManager.Ins.userData.friend_point.ToString("N0");
        label_MC.text = UserDataManager.Ins.userData.master_coin.ToString("N0");
        label_PowerCapsule.text = UserDataManager.Ins.userData.curPowerCapsule.ToString("N0") + "/[FFF800]" + UserDataManager.Ins.userData.maxPowerCapsule;
    }
}
