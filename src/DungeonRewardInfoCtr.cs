/*
 * Fills in a reward-info popup for one quest. Awake caches child widgets by their fixed names and
 * wires the close button. Start then reads refQuest to set the title, the image and a description
 * chosen by quest id. For some ids, Start also reveals a reward panel. refQuest must be assigned
 * after instantiation but before Start runs. Closing destroys the whole popup.
 */
using UnityEngine;

public class DungeonRewardInfoCtr : MonoBehaviour
{

    /// <summary>
    /// Start dereferences this without a check, so a null value throws there.
    /// </summary>
    public Model.ref_quest refQuest;

    UILabel labelDungeonTitle;
    UILabel labelDungeonComment;
    GameObject buttonClose;
    UISprite dungeonImage;

    /// <summary>
    /// The lookups depend on exact child names. If a child is renamed, FindChild returns null and
    /// the chained GetComponent call throws here.
    /// </summary>
    private void Awake()
    {
        labelDungeonTitle = transform.FindChild("spriteTitleBG").FindChild("labelTitle").GetComponent<UILabel>();
        labelDungeonComment = transform.FindChild("labelComment").GetComponent<UILabel>();
        dungeonImage = transform.FindChild("SpriteDungeonImage").GetComponent<UISprite>();

        buttonClose = transform.FindChild("buttonClose").gameObject;
        UIEventListener.Get(buttonClose).onClick = ClickClose;
    }

    // Use this for initialization
    void Start()
    {

        labelDungeonTitle.text = refQuest.quest_name;
        // The sprite name is the quest id as text, so the atlas needs a sprite named after each
        // id, for example "352101".
        dungeonImage.spriteName = refQuest.quest_id.ToString();
        // An id not listed here keeps the prefab's comment text and shows no reward panel. 352101
        // activates a child named after the id itself. 352102 to 352106 share the OTHERS panel
        // with three tiers. 352107 only sets the comment.
        switch (refQuest.quest_id)
        {
            case 352101:
                labelDungeonComment.text = Message.Ins.DUNGEON_EQUIPMENT;
                transform.FindChild(refQuest.quest_id.ToString()).gameObject.SetActive(true);
                break;
            case 352102:
                labelDungeonComment.text = Message.Ins.DUNGEON_CUBE_KNIFE;

                transform.FindChild("OTHERS").gameObject.SetActive(true);
                SetLabelAndSprite("740101", "칼속성 낡은 큐브", "740102", "칼속성 큐브", "740103", "칼속성 홀로그램 큐브");
                break;
            case 352103:
                labelDungeonComment.text = Message.Ins.DUNGEON_CUBE_GUN;

                transform.FindChild("OTHERS").gameObject.SetActive(true);
                SetLabelAndSprite("740201", "총속성 낡은 큐브", "740202", "총속성 큐브", "740203", "총속성 홀로그램 큐브");
                break;
            case 352104:
                labelDungeonComment.text = Message.Ins.DUNGEON_CUBE_CANNON;

                transform.FindChild("OTHERS").gameObject.SetActive(true);
                SetLabelAndSprite("740301", "포속성 낡은 큐브", "740302", "포속성 큐브", "740303", "포속성 홀로그램 큐브");
                break;
            case 352105:
                labelDungeonComment.text = Message.Ins.DUNGEON_GLORY;

                transform.FindChild("OTHERS").gameObject.SetActive(true);
                SetLabelAndSprite("740401", "빛바랜 영광의 서", "740402", "영광의 서", "740403", "고대 영광의 서");
                break;
            case 352106:
                labelDungeonComment.text = Message.Ins.DUNGEON_KNOWLEDGE;

                transform.FindChild("OTHERS").gameObject.SetActive(true);
                SetLabelAndSprite("740501", "빛바랜 지식의 서", "740502", "지식의 서", "740503", "고대 지식의 서");
                break;
            case 352107:
                labelDungeonComment.text = Message.Ins.DUNGEON_SHAPE;

                break;
        }

    }
    /// <summary>
    /// Each sprite and label pair fills one tier under OTHERS/Level1 to Level3, and the path is
    /// looked up again for every assignment.
    /// </summary>
    private void SetLabelAndSprite(string level1Sprite, string level1Label,
        string level2Sprite, string level2Label,
        string level3Sprite, string level3Label)
    {
        transform.FindChild("OTHERS").FindChild("Level1").FindChild("Sprite").GetComponent<UISprite>().spriteName = level1Sprite;
        transform.FindChild("OTHERS").FindChild("Level1").FindChild("Label").GetComponent<UILabel>().text = level1Label;

        transform.FindChild("OTHERS").FindChild("Level2").FindChild("Sprite").GetComponent<UISprite>().spriteName = level2Sprite;
        transform.FindChild("OTHERS").FindChild("Level2").FindChild("Label").GetComponent<UILabel>().text = level2Label;

        transform.FindChild("OTHERS").FindChild("Level3").FindChild("Sprite").GetComponent<UISprite>().spriteName = level3Sprite;
        transform.FindChild("OTHERS").FindChild("Level3").FindChild("Label").GetComponent<UILabel>().text = level3Label;
    }
    private void ClickClose(GameObject go)
    {
        // Disabling the collider blocks a second click before Destroy takes effect at the end of
        // the frame.
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        Destroy(gameObject);
    }
}
