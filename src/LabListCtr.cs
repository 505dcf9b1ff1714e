/*
 * Drives one entry in a lab list. On start it shows refLab's name and hides the clear marker; a
 * tap disables its collider, plays a button sound and runs CoClickList. That coroutine marks this
 * entry with a selection sprite, stores the lab and its first area in LabDataManager, starts
 * sector loading on LabSceneManager and refreshes LabSectorCtr, then re-enables the collider.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

using System.Collections.Generic;
using Model;

public class LabListCtr : MonoBehaviour
{
    GameObject uiRoot;
    UISprite spriteClear;
    UISprite spriteLock;
    UISprite spriteDisable; // 완전히 잠긴 연구실
    UILabel labelTitle;

    /// <summary>
    /// Must be assigned before Start, which reads its name, and CoClickList, which reads its id.
    /// </summary>
    public ref_lab refLab;

    void Awake()
    {
        spriteClear = transform.FindChild("spriteClear").GetComponent<UISprite>();
        spriteLock = transform.FindChild("spriteLock").GetComponent<UISprite>();
        spriteDisable = transform.FindChild("spriteDisable").GetComponent<UISprite>();
        labelTitle = transform.FindChild("labelTitle").GetComponent<UILabel>();

        // Awake needs a "LabScene" object with a "UIRoot" child, or this line throws.
        uiRoot = GameObject.Find("LabScene").transform.FindChild("UIRoot").gameObject;
    }

    void Start()
    {
        labelTitle.text = refLab.lab_name.ToString();
        spriteClear.gameObject.SetActive(false);
        

        int j = 0;
        for (int i = 0; i < LabDataManager.Ins.playerLabAreaInfo.Count; i++)
        {
            if (LabDataManager.Ins.playerLabAreaInfo[i].lab_id == refLab.lab_id - 1)
                j++;
        }
        UIEventListener.Get(gameObject).onClick = ClickList;
    }

    void ClickList(GameObject go)
    {
        // Blocks repeat taps until CoClickList turns the collider back on.
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        StartCoroutine(CoClickList(go));
    }

    public IEnumerator CoClickList(GameObject go)
    {
        yield return null;
        ShowSelect();
        SceneManager.Ins.WaitSpr_On_Off(true);

        // After storing the lab, the chosen area is the one whose quest_id equals lab_id with the
        // lowest area_id; First throws if no area matches.
        LabDataManager.Ins.labInfo = refLab;

        //섹터2개중 첫번째 섹터받기
        LabDataManager.Ins.sectorArea = InitGameManager.Ins.data_ref_area_list.Where(r => r.quest_id == refLab.lab_id).OrderBy(r => r.area_id).ToList().First();

        // LoadSector is started but not awaited, so UpdateSector below runs before loading
        // finishes.
        StartCoroutine(uiRoot.transform.parent.FindChild("LabSceneManager").GetComponent<LabSceneManager>().LoadSector(refLab));

        uiRoot.transform.FindChild("AnchorCenter").FindChild("GameObjectForLabSector").GetComponent<LabSectorCtr>().UpdateSector();
		
		go.GetComponent<BoxCollider>().enabled = true;
      	SceneManager.Ins.WaitSpr_On_Off(false);
        yield break;
        
    }

    void ShowSelect()
    {
        // Keeps a single selection sprite by destroying any earlier clone, found by its
        // instantiated name.
        if (GameObject.Find("PF_LabSelect(Clone)") != null)
            Destroy(GameObject.Find("PF_LabSelect(Clone)").gameObject);

        GameObject selectSpr = Instantiate(PrefabManager.Ins.PF_LabSelect) as GameObject;
        // Parenting then resetting local position and scale puts the sprite at this entry's origin
        // at unit scale.
        selectSpr.transform.parent = this.gameObject.transform;
        selectSpr.transform.localPosition = Vector3.zero;
        selectSpr.transform.localScale = Vector3.one;
    }
}
