/*
 * Fills the popup from one reference card: Awake finds the child widgets and wires the close
 * button, and Init_CardInfoPopup must then be called to draw the card face, name, comment and
 * skill names. Closing plays the button sound and destroys the popup.
 */
using UnityEngine;
using System.Linq;
using Model;

/// <summary>
/// Card info popup of the card collection (also opened from card mix and the shape dungeon): the
/// large card, its name, its comment and its two skills. Close destroys it.
/// </summary>
public class CardCollectionCardInfoPopup_Ctr : MonoBehaviour
{
    private GameObject pf_Card;
    private UILabel name_Label;
    private UILabel comment_Label;
    private UILabel skill1_Label;
    private UILabel skill2_Label;
    private GameObject close_Button;

    void Awake()
    {
        pf_Card = transform.FindChild("Card").FindChild("pf_Card").gameObject;
        name_Label = transform.FindChild("Name_Label").GetComponent<UILabel>();
        comment_Label = transform.FindChild("Comment_Label").GetComponent<UILabel>();
        skill1_Label = transform.FindChild("Skill1_Label").GetComponent<UILabel>();
        skill2_Label = transform.FindChild("Skill2_Label").GetComponent<UILabel>();
        close_Button = transform.FindChild("Close_Button").gameObject;
        UIEventListener.Get(close_Button).onClick = Click_CloseButton;
    }

    public void Init_CardInfoPopup(ref_card refCard)
    {
        // The card prefab gets a CardFrontInfoCtr if it has none, so the card face can always be
        // drawn.
        CardFrontInfoCtr front = pf_Card.GetComponent<CardFrontInfoCtr>();
        if (front == null)
        {
            front = pf_Card.AddComponent<CardFrontInfoCtr>();
        }
        front.UpdateCardInfo(refCard, 1);

        name_Label.text = refCard.name;
        comment_Label.text = refCard.comment;
        skill1_Label.text = GetSkillName(refCard.skill1_id);
        skill2_Label.text = GetSkillName(refCard.skill2_id);
    }

    private string GetSkillName(int skillId)
    {
        // A skill id with no matching row gives an empty label instead of failing.
        ref_skill skill = InitGameManager.Ins.data_ref_skill.FirstOrDefault(r => r.skill_id == skillId);
        return skill != null ? skill.skill_name : string.Empty;
    }

    void Click_CloseButton(GameObject go)
    {
        // The collider goes off first because Destroy only takes effect at the end of the frame,
        // so a second tap before then is not taken.
        go.collider.enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        Destroy(gameObject);
    }
}
