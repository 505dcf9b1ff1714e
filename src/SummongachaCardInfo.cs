/*
 * Base component for a card information panel. Awake caches, by fixed child paths, the panel, the
 * title, comment and story labels, the five stat labels, the displayed card, the close button and
 * the two skill icon objects. The two InitPanel overloads, one taking a card row and one a summon
 * gacha record, and ClickCloseButton are empty virtual hooks here. Filling these fields and wiring
 * the close button are therefore left to derived classes through the protected members.
 */
using UnityEngine;
using Model;

public class SummongachaCardInfo : MonoBehaviour
{
    /// <summary>
    /// Card row for a derived class to show; nothing in this class assigns it.
    /// </summary>
    protected ref_card refCardInfo;
    protected UIPanel panel;

    protected UILabel titleLabel;
    protected UILabel cardCommentLabel;
    protected UILabel cardStroyLabel;

    protected UILabel statAttackLabel;
    protected UILabel statDefanceLabel;
    protected UILabel statHpLabel;
    protected UILabel statSpeedLabel;
    protected UILabel statCriticalLabel;

    protected GameObject goCloseButton;
    protected GameObject goTargetCard;
    protected GameObject goSkillIcon1;
    protected GameObject goSkillIcon2;

    protected void Awake()
    {
        // Null if this object has no UIPanel component.
        panel = GetComponent<UIPanel>();

        titleLabel = transform.FindChild("Title").FindChild("Label").GetComponent<UILabel>();
        cardCommentLabel = transform.FindChild("InfoPanel").FindChild("CardComment").FindChild("Label").GetComponent<UILabel>();
        cardStroyLabel = transform.FindChild("InfoPanel").FindChild("CardStory").FindChild("CardStoryName").FindChild("Label").GetComponent<UILabel>();
        

        // Each stat value is the Number child under its own info node in InfoPanel/Stat.
        statAttackLabel = transform.FindChild("InfoPanel").FindChild("Stat").FindChild("AttackInfo").FindChild("Number").GetComponent<UILabel>();
        statDefanceLabel = transform.FindChild("InfoPanel").FindChild("Stat").FindChild("DefenceInfo").FindChild("Number").GetComponent<UILabel>();
        statHpLabel = transform.FindChild("InfoPanel").FindChild("Stat").FindChild("HpInfo").FindChild("Number").GetComponent<UILabel>();
        statSpeedLabel = transform.FindChild("InfoPanel").FindChild("Stat").FindChild("SpeedInfo").FindChild("Number").GetComponent<UILabel>();
        statCriticalLabel = transform.FindChild("InfoPanel").FindChild("Stat").FindChild("CriticalInfo").FindChild("Number").GetComponent<UILabel>();

        goTargetCard = transform.FindChild("InfoPanel").FindChild("TargetCard").FindChild("pf_Card").gameObject;
        // Only looked up here; this class attaches no click handler to it.
        goCloseButton = transform.FindChild("CloseButton").gameObject;
        goSkillIcon1 = transform.FindChild("InfoPanel").FindChild("SkillIcon").FindChild("PF_SkillIcon1").gameObject;
        goSkillIcon2 = transform.FindChild("InfoPanel").FindChild("SkillIcon").FindChild("PF_SkillIcon2").gameObject;
    }

    public virtual void InitPanel(ref_card aTargetCard, GameObject aPanelOpenButton)
    {
  
    }

    public virtual void InitPanel(player_summongachar_memory aUpdateInfo, GameObject aPanelOpenButton)
    {
    }

    protected virtual void ClickCloseButton(GameObject goButton)
    {
    }
}
