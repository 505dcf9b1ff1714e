using UnityEngine;
using System.Collections;
using Model;

/// <summary>
/// One area button of a mission stage map: its name, level and capsule cost. A tap (OnClick, also
/// called by the tutorial) moves the top bar and stage info away and opens the battle ready screen
/// for the area.
/// </summary>
public class MissionAreaCtr : MonoBehaviour
{
    public ref_area _areaInfo { get; set; }
    public ref_stage _stageInfo { get; private set; }
    public int fortressIndex { get; private set; }

    public void UpdateAreaInfo(ref_stage stageInfo, ref_area areaInfo, int aFortressIndex)
    {
        _stageInfo = stageInfo;
        _areaInfo = areaInfo;
        fortressIndex = aFortressIndex;

        gameObject.name = areaInfo.area_id.ToString();
        transform.FindChild("Label_Name").GetComponent<UILabel>().text = areaInfo.area_name;
        transform.FindChild("Label_Level").GetComponent<UILabel>().text = "Lv." + areaInfo.area_level;
        transform.FindChild("Label_Capsule").GetComponent<UILabel>().text = areaInfo.area_capsule.ToString();
    }

    public void OnClick()
    {
        if (_areaInfo == null)
        {
            return;
        }
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        TopInfoAndStageInfoAnimation();
        StartCoroutine(MissionDataManager.Ins.CoCreateMissionReady(_areaInfo));
    }

    /// <summary>
    /// Slides the top bar up out of the screen and the stage info down, so the ready screen has
    /// the screen to itself.
    /// </summary>
    public void TopInfoAndStageInfoAnimation()
    {
        GameObject topInfo = GameObject.Find("PF_TopInfoMainScene(Clone)");
        if (topInfo != null)
        {
            TweenPosition.Begin(topInfo, 0.2f, new Vector3(topInfo.transform.localPosition.x, 120f, 0f));
        }
        GameObject stageInfo = GameObject.Find("StageInfo");
        if (stageInfo != null)
        {
            TweenPosition.Begin(stageInfo, 0.2f, new Vector3(stageInfo.transform.localPosition.x, -500f, 0f));
        }
    }
}
