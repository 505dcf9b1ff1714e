using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

/// <summary>
/// Runs the story cutscene for one card as a coroutine: it collects the card's dialogue lines,
/// plays a chapter title intro, then shows one line per click with backgrounds, music, sound
/// effects, character portraits and effects, and finally destroys the dialogue prefab and then its
/// own GameObject.
/// </summary>
public class CardDeckDialogueCtr : MonoBehaviour
{

    /// <summary>
    /// Card passed to createCardDeckDialogue; its quest1_id is the starting point of the whole data
    /// lookup.
    /// </summary>
    ref_card refCardData;
    List<ref_dialogue> dialogueData;
    List<ref_dialogueContent> dialogueContentList;
    /// <summary>
    /// Copy of the current line, read when the three portrait sprites are requested at the end of
    /// showDialogue.
    /// </summary>
    ref_dialogueContent cardDeckDialgoueContentForAsset;
    GameObject PF_Dialogue;
    GameObject typeWriter;
    GameObject nextDialogueButton;
    GameObject skipButton;
    GameObject showLogButton;

    UISprite blackPanel;

    UILabel chapterLabel;
    UILabel chapterTitleLabel;
    UILabel labelCharacterName;
    UILabel labelContent;
    UISprite character1;
    UISprite character2;
    UISprite character3;
    UISprite dialogueBackground;
    UISprite characterSprite;

    /// <summary>
    /// Every line that has been shown, in display order; it only grows, and the whole list is
    /// passed to the log window.
    /// </summary>
    List<ref_dialogueContent> _dialogueLog = new List<ref_dialogueContent>();
    /// <summary>
    /// Position of the current line in dialogueContentList; it starts at -1 so that the first
    /// showDialogue call moves it to 0.
    /// </summary>
    int dialogueIdx;
    /// <summary>
    /// Number of lines shown so far, kept equal to dialogueIdx + 1 while lines are displayed;
    /// NextDialogueButton compares it with the list size to decide between advancing and closing.
    /// </summary>
    int dialogueCount;
    int dialogueID;

    GameObject goNextIcon;
    /// <summary>
    /// Must be run with StartCoroutine. It resets the counters, builds the line list, creates the
    /// dialogue prefab under the top panel and plays the title intro. Only after that does it wire
    /// the next and log buttons and show the first line.
    /// </summary>
    public IEnumerator createCardDeckDialogue(ref_card aRefCard)
    {
        this.dialogueIdx = -1;
        this.dialogueCount = 1;
        this.refCardData = aRefCard;
        // Finds the quest whose id equals the card's quest1_id, then the areas that match both
        // that quest's fortress_id and quest_id.
        ref_quest refQuestOnDeckDialogue
            = InitGameManager.Ins.data_ref_quest_list.SingleOrDefault(r => r.quest_id == refCardData.quest1_id);

        List<ref_area> qryRefArea = InitGameManager.Ins.data_ref_area_list.Where
            (r => r.fortress_id == refQuestOnDeckDialogue.fortress_id && r.quest_id == refQuestOnDeckDialogue.quest_id).ToList();
        this.dialogueData = new List<ref_dialogue>();
        // Each area contributes at most one dialogue; SingleOrDefault throws if an area has more
        // than one, and areas with none are skipped.
        foreach (ref_area refArea in qryRefArea)
        {
            ref_dialogue qryDialogue = InitGameManager.Ins.data_ref_dialogue_list.SingleOrDefault
                (x => x.area_id == refArea.area_id);
            if (qryDialogue != null)
            {
                dialogueData.Add(qryDialogue);
            }
        }
        // Lines are concatenated dialogue by dialogue, in area order and then in table order, so a
        // 2-line and a 3-line dialogue give a 5-line cutscene.
        this.dialogueContentList = new List<ref_dialogueContent>();
        foreach (ref_dialogue refDialogue in dialogueData)
        {
            dialogueContentList.AddRange(InitGameManager.Ins.data_ref_dialogueContent_list.Where
                (r => r.dialogue_id == refDialogue.dialogue_id).ToList());
        }

        

        

        // Parenting to the top panel and resetting local position and scale places the prefab at
        // the panel's origin at unit size.
        PF_Dialogue = Instantiate(PrefabManager.Ins.PF_Dialogue) as GameObject;
        PF_Dialogue.transform.parent = SceneManager.Ins.topPanel.transform;
        PF_Dialogue.transform.localPosition = Vector3.zero;
        PF_Dialogue.transform.localScale = Vector3.one;
        blackPanel = PF_Dialogue.transform.FindChild("BlackPanel").GetComponent<UISprite>();
        // The content area stays inactive until showDialogue turns it on, so the line UI and its
        // buttons under it cannot be seen or clicked during the title intro.
        PF_Dialogue.transform.FindChild("Content").gameObject.SetActive(false);
        goNextIcon = PF_Dialogue.transform.FindChild("Content").FindChild("ContentData").FindChild("NextIcon").gameObject;
        goNextIcon.SetActive(false);
        chapterLabel = PF_Dialogue.transform.FindChild("Title").FindChild("TitleData").FindChild("ChapterLabel").GetComponent<UILabel>();
        chapterTitleLabel = PF_Dialogue.transform.FindChild("Title").FindChild("TitleData").FindChild("ChapterTitleLabel").GetComponent<UILabel>();
        // The chapter title comes from the first dialogue only; with no dialogue found the
        // cutscene stops here.
        if (dialogueData.Count == 0)
        {
            yield break;
        }
        chapterLabel.text = dialogueData[0].dialogue_chapter.ToString();
        chapterTitleLabel.text = dialogueData[0].dialogue_title;
        skipButton = PF_Dialogue.transform.FindChild("Content").FindChild("ContentData").FindChild("SkipButton").gameObject;
        // The skip handler is attached here, but the button only becomes reachable once
        // showDialogue activates Content.
        UIEventListener.Get(skipButton).onClick = SkipButton;
        typeWriter = PF_Dialogue.transform.FindChild("Content").FindChild("ContentData").FindChild("Label").FindChild("ContentLabel").gameObject;

        GameObject titleChapter = PF_Dialogue.transform.FindChild("Title").FindChild("TitleData").FindChild("ChapterLabel").gameObject;
        GameObject titleChapterTitle = PF_Dialogue.transform.FindChild("Title").FindChild("TitleData").FindChild("ChapterTitleLabel").gameObject;

        // Both title labels start 1024 units off to opposite sides and slide to x = 0 over 0.3 s
        // after a 0.5 s delay.
        titleChapter.transform.localPosition = new Vector3(-1024, 25, 0);
        titleChapterTitle.transform.localPosition = new Vector3(1024, -20, 0);
        yield return new WaitForSeconds(0.5f);

        TweenPosition.Begin(titleChapter, 0.3f, new Vector3(0, 25, 0));
        TweenPosition.Begin(titleChapterTitle, 0.3f, new Vector3(0, -20, 0));

        dialogueBackground = PF_Dialogue.transform.FindChild("Content").FindChild("dialogueBG").gameObject.GetComponent<UISprite>();
        // The title stays on screen for 2 s before it is hidden and the first line appears.
        yield return new WaitForSeconds(2);

        PF_Dialogue.transform.FindChild("Title").gameObject.SetActive(false);

        // The whole Content object acts as the click target for advancing, so a click anywhere on
        // it calls NextClick.
        this.nextDialogueButton = PF_Dialogue.transform.FindChild("Content").gameObject;
        UIEventListener.Get(nextDialogueButton).onClick = NextClick;

        this.showLogButton = PF_Dialogue.transform.FindChild("Content").FindChild("ContentData").FindChild("ShowLogButton").gameObject;
        UIEventListener.Get(showLogButton).onClick = ShowLogButton;

        this.showDialogue();
    }
    /// <summary>
    /// Shows the next line. It advances dialogueIdx, loads the background, restarts the typewriter,
    /// fills the labels, and handles music, the line's effect_id, the sound effect and the three
    /// portrait slots. Callers ensure dialogueIdx + 1 is still inside dialogueContentList.
    /// </summary>
    void showDialogue()
    {
        goNextIcon.SetActive(false);
        dialogueIdx++;
        // LoadDialogueBG does all its work before its only yield, and StartCoroutine runs it up to
        // that yield at once, so the background is set before the rest of this method runs.
        StartCoroutine(LoadDialogueBG(dialogueContentList[dialogueIdx].background_id));
        PF_Dialogue.transform.FindChild("Content").gameObject.SetActive(true);
        // SetInit is called before ShowDialogueContent writes the new label text.
        PF_Dialogue.transform.FindChild("Content").FindChild("ContentData")
                .FindChild("Label").FindChild("ContentLabel").GetComponent<TypeWriterEffect>().SetInit();

        character1 = PF_Dialogue.transform.FindChild("Content").FindChild("ContentData").FindChild("Character").FindChild("1").GetComponent<UISprite>();
        character2 = PF_Dialogue.transform.FindChild("Content").FindChild("ContentData").FindChild("Character").FindChild("2").GetComponent<UISprite>();
        character3 = PF_Dialogue.transform.FindChild("Content").FindChild("ContentData").FindChild("Character").FindChild("3").GetComponent<UISprite>();

        labelCharacterName = PF_Dialogue.transform.FindChild("Content").FindChild("ContentData").FindChild("Label").FindChild("ChNameLabel").GetComponent<UILabel>();
        labelContent = PF_Dialogue.transform.FindChild("Content").FindChild("ContentData").FindChild("Label").FindChild("ContentLabel").GetComponent<UILabel>();
        // Started by name so that SkipButton can stop it with
        // StopCoroutine("TextAniCompleteCheck").
        StartCoroutine("TextAniCompleteCheck");
        ShowDialogueContent(dialogueIdx);

        this.cardDeckDialgoueContentForAsset = dialogueContentList[dialogueIdx];

        // Music starts on the first line, and after that only when bgm_id differs from the
        // previous line's; for bgm ids 5, 5, 7 it is started at index 0 and index 2.
        if(dialogueIdx == 0)
        {
            StartCoroutine(SoundManager.Instance.PlayBGM(dialogueContentList[dialogueIdx].bgm_id));
        }
        else
        {
            if (dialogueContentList[dialogueIdx - 1].bgm_id != dialogueContentList[dialogueIdx].bgm_id)
            {
                StartCoroutine(SoundManager.Instance.PlayBGM(dialogueContentList[dialogueIdx].bgm_id));
            }
        }

        // This switch handles the screen-wide effect ids; the per-character effect ids are handled
        // inside each slot's block below, and an id with no case does nothing.
        int effectIDForDialogue = dialogueContentList[dialogueIdx].effect_id;
        switch(effectIDForDialogue)
        {
            case 460001 :
                StartCoroutine(DialogueEffectManager.Ins.DialgoueShake(PF_Dialogue));
                break;

            case 460005:
                StartCoroutine(DialogueEffectManager.Ins.RedAlarm(dialogueBackground));
                break;

            case 460007:
                StartCoroutine(DialogueEffectManager.Ins.ElectroEffect(dialogueBackground, PF_Dialogue));
                break;

            case 460008:
                StartCoroutine(DialogueEffectManager.Ins.ExplosionEffect(dialogueBackground, PF_Dialogue));
                break;

            case 460006:
                StartCoroutine(DialogueEffectManager.Ins.FadeInEffect(blackPanel));
                break;

            case 460009:
                StartCoroutine(DialogueEffectManager.Ins.RemembranceEffect(dialogueBackground));
                break;
            case 460013:
                StartCoroutine(DialogueEffectManager.Ins.AllCharacterDamageAnimation(character1.gameObject, character2.gameObject, character3.gameObject));
                break;

            default:
                break;
        }



        // A sfx_id of 0 means no sound effect for this line.
        int sfxID = dialogueContentList[dialogueIdx].sfx_id;

        if (dialogueContentList[dialogueIdx].sfx_id != 0)
        {
            //사운드 매니저로 인한 재생
            StartCoroutine(SoundManager.Instance.PlaySFX(sfxID));
        }

        // All three slots request a sprite on every line using the id as text, including ids of 0.
        StartCoroutine(SceneManager.Ins.LoadSpriteCard_C(2, "Card_C",
cardDeckDialgoueContentForAsset.character1_id.ToString(), character1));
        StartCoroutine(SceneManager.Ins.LoadSpriteCard_C(2, "Card_C",
cardDeckDialgoueContentForAsset.character2_id.ToString(), character2));
        StartCoroutine(SceneManager.Ins.LoadSpriteCard_C(2, "Card_C",
cardDeckDialgoueContentForAsset.character3_id.ToString(), character3));

        // Each slot is handled only when its id is non-zero and its state is 0 or 1. State 0 draws
        // it grey (70,70,70) at depth 2, and state 1 draws it bright at depth 3 so it sits above
        // the grey ones. Any other case leaves the sprite's enabled flag, colour and depth as the
        // previous line set them.
        if (dialogueContentList[dialogueIdx].character1_id != 0 && dialogueContentList[dialogueIdx].character1_state
            == 0)
        {
            character1.enabled = true;
            character1.color = new Color32(70, 70, 70, 0xff);
            character1.depth = 2;

            //효과 들어가는 곳
            switch (effectIDForDialogue)
            {
                case 460002:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterDamageAnimation(character1.gameObject));
                    break;
                case 460010:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterShieldAnimation(character1.gameObject));
                    break;
                case 460014:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterHealAnimation(character1.gameObject));
                    break;

            }

        }
        else if (dialogueContentList[dialogueIdx].character1_id != 0 && dialogueContentList[dialogueIdx].character1_state
            == 1)
        {
            //밝은색
            character1.enabled = true;

            // Under effect 460009 a bright portrait is tinted (255,193,32) instead of white, while
            // the background receives the RemembranceEffect from the switch above.
            if (dialogueContentList[dialogueIdx].effect_id != 460009)
            {
                character1.color = Color.white;
            }
            else
            {
                character1.color = new Color32(255, 193, 32, 255);
            }


            character1.depth = 3;

            //1번 캐릭터 변수들 밝게
            switch (effectIDForDialogue)
            {
                case 460002:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterDamageAnimation(character1.gameObject));
                    break;
                case 460010:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterShieldAnimation(character1.gameObject));
                    break;
                case 460014:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterHealAnimation(character1.gameObject));
                    break;

            }

        }

        // Slot 2 follows the same rules as slot 1 but reacts to its own set of effect ids: 460003,
        // 460011 and 460015.
        if(dialogueContentList[dialogueIdx].character2_id != 0 && dialogueContentList[dialogueIdx].character2_state == 0)
        {
            //어둡게
            character2.enabled = true;
            character2.color = new Color32(70, 70, 70, 0xff);
            character2.depth = 2;
            switch (effectIDForDialogue)
            {
                case 460003:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterDamageAnimation(character2.gameObject));
                    break;
                case 460011:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterShieldAnimation(character2.gameObject));
                    break;
                case 460015:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterHealAnimation(character2.gameObject));
                    break;

            }

            //2번 캐릭터 변수들 어둡게
        }
        else if(dialogueContentList[dialogueIdx].character2_id != 0 && dialogueContentList[dialogueIdx].character2_state == 1)
        {
            //밝게
            character2.enabled = true;
            
            if (dialogueContentList[dialogueIdx].effect_id != 460009)
            {
                character2.color = Color.white;
            }
            else
            {
                character2.color = new Color32(255, 193, 32, 255);
            }

            character2.depth = 3;

            switch (effectIDForDialogue)
            {
                case 460003:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterDamageAnimation(character2.gameObject));
                    break;
                case 460011:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterShieldAnimation(character2.gameObject));
                    break;
                case 460015:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterHealAnimation(character2.gameObject));
                    break;

            }
        }

        // Slot 3 follows the same rules and reacts to 460004, 460012 and 460016.
        if (dialogueContentList[dialogueIdx].character3_id != 0 && dialogueContentList[dialogueIdx].character3_state == 0)
        {
            //어둡게
            character3.enabled = true;
            character3.color = new Color32(70, 70, 70, 0xff);
            character3.depth = 2;

            switch (effectIDForDialogue)
            {
                case 460004:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterDamageAnimation(character3.gameObject));
                    break;
                case 460012:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterShieldAnimation(character3.gameObject));
                    break;
                case 460016:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterHealAnimation(character3.gameObject));
                    break;

            }

            //3번 캐릭터 변수들 어둡게
        }
        else if (dialogueContentList[dialogueIdx].character3_id != 0 && dialogueContentList[dialogueIdx].character3_state == 1)
        {
            //밝게
            character3.enabled = true;
           if (dialogueContentList[dialogueIdx].effect_id != 460009)
            {
                character3.color = Color.white;
            }
            else
            {
                character3.color = new Color32(255, 193, 32, 255);
            }

            character3.depth = 3;
            //3번 캐릭터 변수들 밝게
            switch (effectIDForDialogue)
            {
                case 460004:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterDamageAnimation(character3.gameObject));
                    break;
                case 460012:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterShieldAnimation(character3.gameObject));
                    break;
                case 460016:
                    StartCoroutine(DialogueEffectManager.Ins.CharacterHealAnimation(character3.gameObject));
                    break;

            }
        }
        
    }
    /// <summary>
    /// Handles a click on the content area in two stages. While the typewriter is still running,
    /// the first click shows the full text at once; once the text is complete, a click advances to
    /// the next line.
    /// </summary>
    void NextClick(GameObject go)
    {
        // The collider is switched off while the click is handled and switched back on in both
        // branches. Destroy inside NextDialogueButton takes effect only at the end of the frame,
        // so re-enabling it afterwards is still valid.
        go.GetComponent<BoxCollider>().enabled = false;

        // The text counts as still typing while mOffset is below mText.Length. Setting the label
        // to the full text and mOffset to that length finishes it, which also lets
        // TextAniCompleteCheck end.
        if (typeWriter.GetComponent<TypeWriterEffect>().mOffset < typeWriter.GetComponent<TypeWriterEffect>().mText.Length)
        {
            typeWriter.GetComponent<TypeWriterEffect>().mLabel.text = typeWriter.GetComponent<TypeWriterEffect>().mText;
            typeWriter.GetComponent<TypeWriterEffect>().mOffset = typeWriter.GetComponent<TypeWriterEffect>().mText.Length;
            go.GetComponent<BoxCollider>().enabled = true;
            goNextIcon.SetActive(true);
        }

        else
        {
            NextDialogueButton();
            go.GetComponent<BoxCollider>().enabled = true;
        }
    }
    /// <summary>
    /// Waits 0.05 s, then polls once per frame until the typewriter has reached the end of its
    /// text, and then shows the next-line icon.
    /// </summary>
    IEnumerator TextAniCompleteCheck()
    {
        yield return new WaitForSeconds(0.05f);
        while (typeWriter.GetComponent<TypeWriterEffect>().mOffset < typeWriter.GetComponent<TypeWriterEffect>().mText.Length)
        {
            yield return null;
        }
        goNextIcon.SetActive(true);
    }
    /// <summary>
    /// Fills the name and content labels from the line at dialogueIdx and appends that line to the
    /// log. The passed index is not read.
    /// </summary>
    void ShowDialogueContent(int _dialogueIdx)
    {
        labelCharacterName.text = dialogueContentList[dialogueIdx].dialogue_teller.ToString();
        labelContent.text = dialogueContentList[dialogueIdx].dialogue_content.ToString();
        _dialogueLog.Add(dialogueContentList[dialogueIdx]);
    }
    /// <summary>
    /// Opens the log window under the top panel with the lines shown so far. The button's collider
    /// is turned off here, and the button object is handed to DialogueLogCtr together with the
    /// list.
    /// </summary>
    void ShowLogButton(GameObject go)
    {
        go.collider.enabled = false;
        GameObject goDialgoueLog = Instantiate(PrefabManager.Ins.PF_Dialogue_Log) as GameObject;
        goDialgoueLog.transform.parent = SceneManager.Ins.topPanel.transform;
        goDialgoueLog.transform.localPosition = Vector3.zero;
        goDialgoueLog.transform.localScale = Vector3.one;
        DialogueLogCtr dialogueCt = goDialgoueLog.AddComponent<DialogueLogCtr>() as DialogueLogCtr;
        dialogueCt.ShowDialgoueLog(_dialogueLog, go);
    }
    /// <summary>
    /// With 3 lines, the first call moves dialogueCount from 1 to 2 and shows index 1, the second
    /// moves it to 3 and shows index 2, and the third finds 3 == 3 and closes the cutscene.
    /// </summary>
    void NextDialogueButton()
    {
        if (dialogueCount < dialogueContentList.Count())
        {
            dialogueCount++;
            showDialogue();
        }
        else if (dialogueCount == dialogueContentList.Count())
        {
            // Closing resets the counters, switches to BGM 920507, destroys the dialogue UI right
            // away and destroys this controller's GameObject 1.5 s later. SkipButton follows the
            // same order.
            dialogueIdx = -1;
            dialogueCount = 1;
            StartCoroutine(SoundManager.Instance.PlayBGM(920507))

;
            Destroy(PF_Dialogue);
            StartCoroutine(DestroyDialogueCallObj());
        }
    }
    /// <summary>
    /// The delay keeps this component alive for 1.5 s after the UI is gone, so coroutines started
    /// on it, such as the BGM change, can keep running during that time.
    /// </summary>
    IEnumerator DestroyDialogueCallObj()
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Ends the cutscene at any line. It plays the button sound, stops the pending next-icon check
    /// and then closes the same way as the last line does.
    /// </summary>
    void SkipButton(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        this.StopCoroutine("TextAniCompleteCheck");
        go.GetComponent<BoxCollider>().enabled = false;
        dialogueIdx = -1;
        dialogueCount = 1;
        StartCoroutine(SoundManager.Instance.PlayBGM(920507));
        Destroy(PF_Dialogue);
        StartCoroutine(DestroyDialogueCallObj());
    }
    /// <summary>
    /// Sets the background sprite for a line. The atlas is looked up by the id followed by "Atlas"
    /// and the sprite by the id itself, so id 1203 uses atlas "1203Atlas" and sprite "1203".
    /// </summary>
    IEnumerator LoadDialogueBG(int backgroundID)
    {
        // The bundle entry must have number 8 and name "StoryBackground". SingleOrDefault throws
        // if several entries match and gives null if none do.
        bl_assetbundle dialogueBGAssetBundle = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 8)
                .Where(r => r.assetbundle_name == "StoryBackground").SingleOrDefault();

        UIAtlas dialogueBGAtlas
            = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dialogueBGAssetBundle, backgroundID + "Atlas");

        dialogueBackground.atlas = dialogueBGAtlas;
        dialogueBackground.spriteName = backgroundID.ToString();
        dialogueBackground.MakePixelPerfect();
        // The single yield comes after all the work, so the coroutine finishes on its next step.
        yield return null;
    }
}
