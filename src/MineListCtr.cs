/*
 * Drives one mine (quest) entry in the dungeon list. Start titles it from refQuest and sets up its
 * shovel row, dimming used plays and hiding slots beyond the VIP allowance. A click moves the
 * shared selection marker onto this entry, waits for the click effect, then has
 * DungeonSceneManager load that quest's mine areas. The info button opens a shovel info popup for
 * the same quest.
 */
using UnityEngine;
using System.Collections;
using Model;
using System.Collections.Generic;

public class MineListCtr : MonoBehaviour
{
    UISprite spriteBG;
    UILabel labelMineTitle;

    GameObject buttonShovelInfo;

    /// <summary>
    /// Start fills only indexes below playCount; the rest stay null. The row's children must be
    /// named shovel1 to shovel8.
    /// </summary>
    GameObject[] shovel = new GameObject[8];

    public int shovelCountByVIP;

    public ref_quest refQuest;
    public int playCount;

    DungeonSceneManager dungeonSceneManager;

    void Awake()
    {
        spriteBG = transform.FindChild("spriteBG").GetComponent<UISprite>();
        labelMineTitle = transform.FindChild("LabelMineTitle").GetComponent<UILabel>();
        buttonShovelInfo = transform.FindChild("buttonInfo").gameObject;

        UIEventListener.Get(buttonShovelInfo).onClick = ClickShovelInfo;

        dungeonSceneManager = GameObject.Find("DungeonSceneManager").GetComponent<DungeonSceneManager>();
    }


    void Start()
    {
        spriteBG.spriteName = refQuest.quest_id.ToString();
        labelMineTitle.text = refQuest.quest_name;

        // With playCount 2 and shovelCountByVIP 5, for example, shovel1 and shovel2 are dimmed,
        // shovel6 to shovel8 are hidden, and shovel3 to shovel5 stay as they are.
        for (int i = 0; i < shovel.Length; i++)
        {
            if (i < playCount)
            {
                shovel[i] = transform.FindChild("Shovel").FindChild("shovel" + (i + 1)).gameObject;
                shovel[i].GetComponent<UISprite>().color = new Color32(55, 55, 55, 255);
            } 

            if (i >= shovelCountByVIP)
            {
                transform.FindChild("Shovel").FindChild("shovel" + (i + 1)).gameObject.SetActive(false);
            }
        }
    }

    IEnumerator OnClick()
    {
        ShowSelect();

        yield return StartCoroutine(EffectManager.Ins.ClickButton(gameObject));

        //메인 패널 탭 변경
        StartCoroutine(dungeonSceneManager.CallLoadMineAreaList(refQuest.quest_id));
    }

    /// <summary>
    /// DungeonDataManager holds one selection marker shared by all entries. An existing marker is
    /// reparented here and its position and scale reset; otherwise one is instantiated and stored
    /// for reuse.
    /// </summary>
    void ShowSelect()
    {
        if (DungeonDataManager.Ins.PF_DungeonSelect != null)
        {
            DungeonDataManager.Ins.PF_DungeonSelect.SetActive(false);
            DungeonDataManager.Ins.PF_DungeonSelect.transform.parent = gameObject.transform;
            DungeonDataManager.Ins.PF_DungeonSelect.transform.localPosition = Vector3.zero;
            DungeonDataManager.Ins.PF_DungeonSelect.transform.localScale = Vector3.one;
            DungeonDataManager.Ins.PF_DungeonSelect.SetActive(true);
        }
        else
        {
            DungeonDataManager.Ins.PF_DungeonSelect = Instantiate(PrefabManager.Ins.PF_DungeonSelect) as GameObject;
            DungeonDataManager.Ins.PF_DungeonSelect.transform.parent = gameObject.transform;
            DungeonDataManager.Ins.PF_DungeonSelect.transform.localPosition = Vector3.zero;
            DungeonDataManager.Ins.PF_DungeonSelect.transform.localScale = Vector3.one;

        }
    }

    void ClickShovelInfo(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        GameObject pf_shovelInfo = Instantiate(PrefabManager.Ins.PF_ShovelInfo) as GameObject;
        pf_shovelInfo.transform.parent = SceneManager.Ins.topPanel.transform;
        pf_shovelInfo.transform.localPosition = Vector3.zero;
        pf_shovelInfo.transform.localScale = Vector3.one;
        pf_shovelInfo.AddComponent<ShovelInfoCtr>();
        // AddComponent runs the component's Awake at once, so refQuest is set only for code that
        // runs after this line.
        pf_shovelInfo.GetComponent<ShovelInfoCtr>().refQuest = refQuest;
        go.GetComponent<BoxCollider>().enabled = true;
    }
}
