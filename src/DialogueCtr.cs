/*
 * A caller starts createDialogue or createDialogueForReplay and waits on it; both only set
 * isReplay and run ShowDialogue. ShowDialogue picks the dialogue, shows its chapter title for two
 * seconds, then shows lines until the last one has passed or skip is tapped. Completion is
 * reported through MissionDataManager, not by a return value, and the component removes itself
 * after a dialogue it has shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

/// <summary>
/// Story dialogue of a mission area: the area's first dialogue before its fields are cleared, the
/// second once all are (selectDialogueInfo.isAllFieldClear). Lines are shown one per tap in
/// PF_Dialogue; skip ends it. At the end selectDialogueInfo.isAllDialogueDone is set and, outside a
/// replay, the dialogue is recorded as read on the server.
/// </summary>
public class DialogueCtr : MonoBehaviour
{
    private GameObject PF_Dialogue;
    private UILabel labelCharacterName;
    private UILabel labelContent;
    private List<ref_dialogueContent> contentList;
    private ref_dialogue dialogue;
    private int lineIndex;
    private bool isDone;
    private bool isReplay;

    public IEnumerator createDialogue(ref_area area)
    {
        isReplay = false;
        yield return StartCoroutine(ShowDialogue(area));
    }

    public IEnumerator createDialogueForReplay(ref_area area)
    {
        isReplay = true;
        yield return StartCoroutine(ShowDialogue(area));
    }

    private IEnumerator ShowDialogue(ref_area area)
    {
        List<ref_dialogue> areaDialogues = InitGameManager.Ins.data_ref_dialogue_list.Where(r => r.area_id == area.area_id).ToList();
        // Index 1 is the second dialogue listed for the area; if the area has only one,
        // ElementAtOrDefault gives null and the first is used, and with none the done flag is set
        // at once and no prefab is created.
        int index = MissionDataManager.Ins.selectDialogueInfo.isAllFieldClear == 1 ? 1 : 0;
        dialogue = areaDialogues.ElementAtOrDefault(index) ?? areaDialogues.FirstOrDefault();
        if (dialogue == null)
        {
            MissionDataManager.Ins.selectDialogueInfo.isAllDialogueDone = true;
            yield break;
        }
        contentList = InitGameManager.Ins.data_ref_dialogueContent_list.Where(r => r.dialogue_id == dialogue.dialogue_id).ToList();

        PF_Dialogue = Instantiate(PrefabManager.Ins.PF_Dialogue) as GameObject;
        PF_Dialogue.transform.parent = SceneManager.Ins.topPanel.transform;
        PF_Dialogue.transform.localPosition = Vector3.zero;
        PF_Dialogue.transform.localScale = Vector3.one;

        Transform title = PF_Dialogue.transform.FindChild("Title").FindChild("TitleData");
        title.FindChild("ChapterLabel").GetComponent<UILabel>().text = dialogue.dialogue_chapter;
        title.FindChild("ChapterTitleLabel").GetComponent<UILabel>().text = dialogue.dialogue_title;
        yield return new WaitForSeconds(2f);
        PF_Dialogue.transform.FindChild("Title").gameObject.SetActive(false);

        Transform content = PF_Dialogue.transform.FindChild("Content");
        content.gameObject.SetActive(true);
        labelCharacterName = content.FindChild("ContentData").FindChild("Label").FindChild("ChNameLabel").GetComponent<UILabel>();
        labelContent = content.FindChild("ContentData").FindChild("Label").FindChild("ContentLabel").GetComponent<UILabel>();
        // Tapping the content moves on a line and the skip button ends the dialogue at once; both
        // only change the state that the wait loop below checks each frame.
        UIEventListener.Get(content.gameObject).onClick = (go) => NextLine();
        UIEventListener.Get(content.FindChild("ContentData").FindChild("SkipButton").gameObject).onClick = (go) => { isDone = true; };

        lineIndex = -1;
        NextLine();

        while (!isDone)
        {
            yield return null;
        }

        Destroy(PF_Dialogue);
        if (!isReplay)
        {
            // The read record is awaited before the done flag is set, so a caller waiting on that
            // flag finds playerDialogueInfo already updated when the request succeeded.
            yield return StartCoroutine(SetDialogueRead());
        }
        MissionDataManager.Ins.selectDialogueInfo.isAllDialogueDone = true;
        Destroy(this);
    }

    private void NextLine()
    {
        lineIndex++;
        if (lineIndex >= contentList.Count)
        {
            isDone = true;
            return;
        }
        labelCharacterName.text = contentList[lineIndex].dialogue_teller;
        labelContent.text = contentList[lineIndex].dialogue_content;
    }

    /// <summary>
    /// Records the dialogue as read, so it is not shown again and appears in the story replay.
    /// </summary>
    private IEnumerator SetDialogueRead()
    {
        WWWForm form = new WWWForm();
        form.AddField("pi", UserDataManager.Ins.player_uid);
        form.AddField("di", dialogue.dialogue_id);
        WWW www = new WWW(Define.Ins.serverPath + "page/Dialogue/setPlayerDialogueData.aspx", form);
        yield return www;
        // On a network error nothing is added locally, and the dialogue still counts as done.
        if (www.error != null)
        {
            yield break;
        }
        // Adding the record locally keeps playerDialogueInfo in step with the server without
        // loading it again.
        pl_dialogue read = new pl_dialogue();
        read.player_uid = UserDataManager.Ins.player_uid;
        read.dialogue_id = dialogue.dialogue_id;
        read.read_count = 1;
        MissionDataManager.Ins.playerDialogueInfo.Add(read);
    }
}
