/*
 * Refreshes the guild top bar from UserDataManager. Awake caches three currency labels and wires
 * their tooltip icons. Each UpdateTopInfo call waits for UpdateData and then writes the rank, the
 * name and the luna, lon and friend point counts, with N0 formatting such as 12345 shown as
 * 12,345. This bar has no gauge and no shop buttons.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Top bar of the guild scene: rank, name, luna, lon and friend points. UpdateTopInfo fetches the
/// user data and fills the labels. The back button is wired by GuildManager.
/// </summary>
public class TopInfoGuild : MonoBehaviour
{
    private UILabel label_Luna;
    private UILabel label_Lon;
    private UILabel label_FP;

    void Awake()
    {
        label_Luna = transform.FindChild("Luna").FindChild("Label").GetComponent<UILabel>();
        label_Lon = transform.FindChild("Lon").FindChild("Label").GetComponent<UILabel>();
        label_FP = transform.FindChild("FP").FindChild("Label").GetComponent<UILabel>();
        UIEventListener.Get(transform.FindChild("Luna").FindChild("spriteLuna").gameObject).onClick = ToolTipManager.Ins.ClickLunaHelp;
        UIEventListener.Get(transform.FindChild("Lon").FindChild("spriteLon").gameObject).onClick = ToolTipManager.Ins.ClickLonHelp;
        UIEventListener.Get(transform.FindChild("FP").FindChild("spriteFP").gameObject).onClick = ToolTipManager.Ins.ClickFPHelp;
    }

    void Start()
    {
        UpdateTopInfo();
    }

    public void UpdateTopInfo()
    {
        StartCoroutine(CrUpdateTopInfo());
    }

    private IEnumerator CrUpdateTopInfo()
    {
        yield return StartCoroutine(UserDataManager.Ins.UpdateData());

        // UserInfo is looked up again on every refresh and may be absent. Without it the rank and
        // name are skipped and only the currencies are written.
        Transform userInfo = transform.FindChild("UserInfo");
        if (userInfo != null)
        {
            // The level sits on a second line under the word Rank, so level 12 gives "Rank\n12".
            userInfo.FindChild("Label_Level").GetComponent<UILabel>().text = "Rank\n" + UserDataManager.Ins.userData.player_level.ToString();
            userInfo.FindChild("Label_Name").GetComponent<UILabel>().text = UserDataManager.Ins.userData.player_nickName;
        }
        label_Luna.text = UserDataManager.Ins.userData.luna.ToString("N0");
        label_Lon.text = UserDataManager.Ins.userData.lon.ToString("N0");
        label_FP.text = UserDataManager.Ins.userData.friend_point.ToString("N0");
    }
}
