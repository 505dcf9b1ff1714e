/*
 * Fills the card detail panel for one card and turns its story button into an entry point for the
 * card's quest. Start reads stats, comment and skills from refCard, which the creator must assign
 * before Start runs. It then works out two flags from the player's quest and area data.
 * CoClickStory uses those flags to load the mission select scene at the quest's stage, show a
 * not-open tooltip, or open a reward dialogue. The quest found for the card is kept in
 * MissionDataManager.Ins.refQuestForCardStory, which later steps read.
 */
using System;
using Model;
using System.Collections;
using System.Data;
using System.Linq;
using UnityEngine;

public class BookDetailCtr : MonoBehaviour
{
    /// <summary>
    /// Set by whoever adds this component; every method here reads it.
    /// </summary>
    public ref_card refCard;
    private GameObject cardStory;
    private GameObject buttonCardStoryGo;
    private UILabel labelStoryTitle;
    private GameObject spriteNoStory;
    private GameObject spriteTitleBG;

    // 해당 fortress가 오픈 되어 있는 상태
    private bool flagFortressOpen = false; 
    /// <summary>
    /// Set to true by the area-and-clear check in SetCardStory; it makes the story button open the
    /// reward dialogue instead of the mission.
    /// </summary>
    private bool flagQuestAllClear = false;

    private void Start()
    {
        SetLabel();
        SetSkill();
        SetPanel();
    }

    private void SetLabel()
    {
        // BL
        Transform parentTransform = this.gameObject.transform.FindChild("Right").FindChild("cardStat");

        UILabel label_Atk = parentTransform.FindChild("Atk").FindChild("Label_Atk").GetComponent<UILabel>();
        UILabel label_Def = parentTransform.FindChild("Def").Find("Label_Def").GetComponent<UILabel>();
        UILabel label_Cri = parentTransform.FindChild("Cri").Find("Label_Cri").GetComponent<UILabel>();
        UILabel label_Spd = parentTransform.FindChild("Spd").Find("Label_Spd").GetComponent<UILabel>();
        UILabel label_Hp = parentTransform.FindChild("Hp").Find("Label_Hp").GetComponent<UILabel>();

        // The int casts drop any fractional part of a stat, so 123.7 shows as 123; cri is printed
        // as stored.
        label_Atk.text = ((int)refCard.atk).ToString();
        label_Def.text = ((int)refCard.def).ToString();
        label_Hp.text = ((int)refCard.hp).ToString();
        label_Spd.text = ((int)refCard.speed).ToString();
        label_Cri.text = refCard.cri.ToString();
        // 카드 대화
        UILabel label_Dialogue = this.gameObject.transform.FindChild("Right").FindChild("spriteDialogueBG")
            .FindChild("labelDialogue").GetComponent<UILabel>();
        label_Dialogue.text = refCard.comment;
    }

    private void SetSkill()
    {
        // 레이블 설정
        UISprite skill0Spr = this.gameObject.transform.FindChild("Right").FindChild("Active").FindChild("Slot0").
            FindChild("SlotSpr").GetComponent<UISprite>();
        UISprite skill1Spr = this.gameObject.transform.FindChild("Right").FindChild("Active").FindChild("Slot1").
            FindChild("SlotSpr").GetComponent<UISprite>();
        UISprite skill1LabelSpr = this.gameObject.transform.FindChild("Right").FindChild("Active").FindChild("Slot1").
            FindChild("spriteLabelBG").GetComponent<UISprite>();

        UILabel skill0Label = this.gameObject.transform.FindChild("Right").FindChild("Active").FindChild("Slot0").
            FindChild("labelSkillName").GetComponent<UILabel>();
        UILabel skill1Label = this.gameObject.transform.FindChild("Right").FindChild("Active").FindChild("Slot1").
            FindChild("labelSkillName").GetComponent<UILabel>();

        // SingleOrDefault gives null when no skill matches and throws when two skills share the
        // id.
        ref_skill refSkill1 = InitGameManager.Ins.data_ref_skill.Where(r => r.skill_id == refCard.skill1_id).SingleOrDefault<ref_skill>();
        skill0Spr.spriteName = refSkill1.image_id.ToString();
        skill0Label.text = refSkill1.skill_name.ToString();

        // 2번 스킬이 비어 있으면 오류나니까
        if (refCard.skill2_id != 0)
        {
            ref_skill refSkill2 = InitGameManager.Ins.data_ref_skill.Where(r => r.skill_id == refCard.skill2_id).SingleOrDefault<ref_skill>();
            skill1Spr.spriteName = refSkill2.image_id.ToString();
            skill1Label.text = refSkill2.skill_name.ToString();
        }
        else
        {
            // Empty sprite names hide the icon and its label background for the missing slot.
            skill1Spr.spriteName = string.Empty;
            skill1LabelSpr.spriteName = string.Empty;
        }
    }

    private void SetPanel()
    {
        // The story area is looked up here and used by SetCardStory.
        cardStory = this.gameObject.transform.FindChild("Right").FindChild("Story").gameObject;

        SetCardStory(refCard);
    }

    private void SetCardStory(ref_card refCard)
    {
        // The title, the no-story sprite and the button all live under spriteCardStory1.
        spriteTitleBG = cardStory.transform.FindChild("spriteCardStory1").FindChild("spriteTitleBG").gameObject;
        labelStoryTitle = spriteTitleBG.transform.FindChild("labelStoryTitle").GetComponent<UILabel>();
        spriteNoStory = cardStory.transform.FindChild("spriteCardStory1").FindChild("spriteNoStoryBG").gameObject;

        buttonCardStoryGo = cardStory.transform.FindChild("spriteCardStory1").FindChild("ButtonStoryGo").gameObject;

        // 해당 카드에 쿼스트가 존재할 경우
        if (refCard.quest1_id != 0)
        {
            //레이블에 표시될 퀘스트 이름 검색
            MissionDataManager.Ins.refQuestForCardStory = InitGameManager.Ins.data_ref_quest_list.Where(r => r.quest_id == refCard.quest1_id).SingleOrDefault();
            // The stored quest is reused by the area check below and later by CoClickStory.
            labelStoryTitle.text = MissionDataManager.Ins.refQuestForCardStory.quest_name;

            // 우선 flag를 false로 초기화
            flagQuestAllClear = false;
            flagFortressOpen = false;

            // Scans the player's quests for the card's quest; only a matching entry can set either
            // flag.
            for (int myQuestIndex = 0; myQuestIndex < QuestDataManager.Ins.myQuestList.Count; myQuestIndex++)
            {
                // 해당 카드의 퀘스트가 유저가 가지고 있는 퀘스트 리스트에 있는지 검사
                if (QuestDataManager.Ins.myQuestList[myQuestIndex].quest_id == refCard.quest1_id)
                {
                    // The fortress counts as open when the player's area list contains the first
                    // area listed for the quest's fortress. First throws if that fortress has no
                    // area. A match tints the button white.
                    for (int playerAreaInfoCount = 0; playerAreaInfoCount < MissionDataManager.Ins.playerAreaInfo.Count; playerAreaInfoCount++)
                    {
                        // 플레이어가 소유하고 있는 스테이지 리스트에 포함되어 있는지 검사. 
                        //(플레이어가 소유하고 있는 스테이지:MissionDataManager.Ins.playerAreaInfo, 
                        //해당 광산 1 스테이지: InitGameManager.Ins.data_ref_area_list.Where(r => r.fortress_id == MissionDataManager.Ins.refQuestForCardStory.fortress_id).First().area_id)
                        if (MissionDataManager.Ins.playerAreaInfo[playerAreaInfoCount].area_id == 
                            InitGameManager.Ins.data_ref_area_list.Where(r => r.fortress_id 
                                == MissionDataManager.Ins.refQuestForCardStory.fortress_id).First().area_id)
                        {
                            
                            // 해당 카드 스토리를 플레이하고 스테이지 입장 버튼 설정
                            buttonCardStoryGo.transform.FindChild("Background").GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);

                            flagFortressOpen = true;
                        }
                    }

                    // 해당 카드의 퀘스트를 소유하고 있고, 해당 요새 1st를 정식 입장해서 클리어 했는지 검사
                    if (QuestDataManager.Ins.myQuestList[myQuestIndex].area_id.ToString().Substring(5, 1) == "5" 
                        && QuestDataManager.Ins.myQuestList[myQuestIndex].clear_count > 0)
                    {
                        // 퀘스트 보상 -> 퀘스트 보상 버튼 설정
                        flagQuestAllClear = true;
                        buttonCardStoryGo.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "cardstory_play_btn";
                    }
                }
            }
        }
        else
        {
            // 스토리가 없을경우
            buttonCardStoryGo.SetActive(false);
            spriteTitleBG.SetActive(false);
            spriteNoStory.SetActive(true);
        }
        // Bound in both branches, although a card with no story has its button hidden.
        UIEventListener.Get(buttonCardStoryGo).onClick = ClickStory;
    }
    
    private void ClickStory(GameObject go)
    {
        // The collider is turned off to block repeat taps while CoClickStory runs; the tooltip and
        // reward paths turn it back on.
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(CoClickStory(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
    }

    private IEnumerator CoClickStory(GameObject go)
    {
        // 퀘스트가 올 클리어가 아니라면
        if (!flagQuestAllClear)
        {
            // 해당 요새에 입장이 가능 하다면
            if (flagFortressOpen)
            {
                // Destroy is deferred to the end of the frame, so the settings below are still
                // written.
                Destroy(this.gameObject);
                flagFortressOpen = false;
                
                // Sets the shared mission state from the stored quest before loading
                // MissionSelectScene. Single throws unless exactly one stage has the quest's
                // stage_id.
                MissionDataManager.Ins.isFromBook = true;
                MissionDataManager.Ins.areaDifficult = State.AREA_DIFFICULT.NORMAL;
                MissionDataManager.Ins.cardStoryFromCardDetail = true;
                MissionDataManager.Ins.currentPlanet = MissionDataManager.Ins.refQuestForCardStory.planet_id;
                MissionDataManager.Ins.lastPlayerStage = InitGameManager.Ins.data_ref_stage_list.Where(r => r.stage_id == MissionDataManager.Ins.refQuestForCardStory.stage_id).Single();

                yield return StartCoroutine(SceneManager.Ins.SceneLoading("MissionSelectScene"));
            }
            else
            {
                // The fortress is not open, so the not-open message is shown and the button can be
                // tapped again.
                ToolTipManager.Ins.ShowText("카드스토리진행", Message.Ins.CARD_STORY_NOT_OPEN, new Vector3(0f, -0.8f, 0f));
                go.GetComponent<BoxCollider>().enabled = true;
            }
        }
        // 올 클리어라면
        else
        {
            // 보상받기
            GameObject dlg = new GameObject();
            // A new bare GameObject hosts the dialogue controller.
            CardDeckDialogueCtr cdd = dlg.AddComponent<CardDeckDialogueCtr>();
            
            // 올클리어에서 원하는 Character의 RefCard이다. 전 진화상태에 대한 RefCard를 하기위해 OriginId를 이용해서 가져옴으로서 
            // Talk가 널일경우 예외처리를 한다.
            ref_card _refCard = InitGameManager.Ins.data_ref_card_list.Where(r => r.origin_id == refCard.origin_id).First();

            StartCoroutine(cdd.createCardDeckDialogue(_refCard));
            go.GetComponent<BoxCollider>().enabled = true;
        }
    }
}
