/*
 * Shows a confirmation pop-up for one candidate support card: a half-size card front, the card's
 * first skill with its name, type, explanation and icon, and the Atk, Def and Hp percentage its
 * rarity grants when equipped. Awake caches the labels and the skill slot under the "SupportEquip"
 * child and wires the two buttons, so UpdateCardSupportEquip must run after Awake has done that.
 * Confirming passes the stored card to the support manager's ReadyEquipSupportCard, which only
 * marks it as pending. Either button then destroys the pop-up.
 */
using UnityEngine;
using System.Linq;

public class CardSupportEquipConfirmPopUpCtr : MonoBehaviour
{
    private Model.player_card _cardInfo;

    private GameObject go_SkillSlot;
    private GameObject go_Label_SkillType;
    private GameObject go_Label_SkillName;
    private GameObject go_Label_SkillDesc;
    private GameObject go_Label_EquipEffectDesc;
    private GameObject go_ButtonEquip;
    private GameObject go_ButtonCancel;

    void Awake()
    {
        // Each lookup chains FindChild by name. If any named child is missing, that call returns
        // null and the .gameObject access throws, so renaming prefab children breaks this pop-up.
        go_SkillSlot = transform.FindChild("SupportEquip").FindChild("SkillInfo").FindChild("SkillSlot").gameObject;
        go_Label_SkillType = transform.FindChild("SupportEquip").FindChild("SkillInfo").FindChild("Label_SkillType").gameObject;
        go_Label_SkillName = transform.FindChild("SupportEquip").FindChild("SkillInfo").FindChild("Label_SkillName").gameObject;
        go_Label_SkillDesc = transform.FindChild("SupportEquip").FindChild("SkillInfo").FindChild("Label_SkillDesc").gameObject;
        go_Label_EquipEffectDesc = transform.FindChild("SupportEquip").FindChild("EquipEffect").FindChild("Label_EquipEffectDesc").gameObject;
        go_ButtonEquip = transform.FindChild("SupportEquip").FindChild("ButtonEquip").gameObject;
        go_ButtonCancel = transform.FindChild("SupportEquip").FindChild("ButtonCancel").gameObject;

        // Assigning onClick replaces any handler already on these buttons rather than adding
        // another.
        UIEventListener.Get(go_ButtonEquip).onClick = ClickOk;
        UIEventListener.Get(go_ButtonCancel).onClick = ClickCancel;
    }

    void Start()
    {

    }

    public void UpdateCardSupportEquip(Model.player_card cardInfo)
    {
        // On null the pop-up stays blank and _cardInfo keeps its earlier value, which is null for
        // a fresh pop-up. ClickOk would then pass null, which ReadyEquipSupportCard logs and
        // ignores.
        if (cardInfo == null) return;
        _cardInfo = cardInfo;

        GameObject PF_CardFront = Instantiate(PrefabManager.Ins.PF_Card) as GameObject;
        PF_CardFront.transform.parent = transform.FindChild("SupportEquip").FindChild("Card");
        PF_CardFront.transform.localPosition = new Vector3(0f, 0f, 0f);
        PF_CardFront.transform.localScale = new Vector3(.5f, .5f, 1f);
        PF_CardFront.AddComponent<CardFrontInfoCtr>().UpdateCardInfo(_cardInfo);
        // The collider size is in the card's local units, so after the 0.5 scale it covers 165 by
        // 250 on the parent.
        PF_CardFront.AddComponent<BoxCollider>().size = new Vector3(330f, 500f, 1f);


        // Single throws unless exactly one row matches skill1_id; only that row gets
        // skill1_level written into it.
        Model.ref_skill skillInfo = InitGameManager.Ins.data_ref_skill
                                                    .Where(r => r.skill_id == _cardInfo.skill1_id)
                                                    .Single();
        skillInfo.skill_lv = _cardInfo.skill1_level;

        go_Label_SkillName.GetComponent<UILabel>().text = skillInfo.skill_name;
        go_Label_SkillDesc.GetComponent<UILabel>().text = Common.GetSkillExplanation(skillInfo);
        go_Label_SkillType.GetComponent<UILabel>().text = GetSkillType(skillInfo);

        go_Label_EquipEffectDesc.GetComponent<UILabel>().text = "[FCFF00]Atk,Def,Hp +" + CardDataManager.Ins.GetSupportCardAllStat(_cardInfo.rare_type) + "%";

        //skill
        GameObject skill_lv1 = Instantiate(PrefabManager.Ins.PF_SkillIcon) as GameObject;
        skill_lv1.transform.parent = go_SkillSlot.transform;
        skill_lv1.transform.localPosition = Vector3.zero;
        skill_lv1.transform.localScale = new Vector3(.8f, .8f, 1f);
        skill_lv1.layer = LayerMask.NameToLayer("TOP");
        SkillIconViewCtr skillIconViewCtr = skill_lv1.AddComponent<SkillIconViewCtr>();
        skillIconViewCtr.UpdateSkillIconView(_cardInfo, skillInfo);
    }

    /// <summary>
    /// Skill types other than ACTIVE and PASSIVE return an empty string, which leaves the type
    /// label blank.
    /// </summary>
    private string GetSkillType(Model.ref_skill skillInfo)
    {
        string skillType = string.Empty;

        switch ((State.SKILL_TYPE)skillInfo.skill_type)
        {
            case State.SKILL_TYPE.ACTIVE: skillType = "ACTIVE"; break;
            case State.SKILL_TYPE.PASSIVE: skillType = "PASSIVE"; break;
        }
        return skillType;
    }

    void ClickOk(GameObject go)
    {
        // Disabling the clicked button's collider blocks a second click before Destroy takes
        // effect, since Unity defers it to the end of the frame.
        go.GetComponent<BoxCollider>().enabled = false;
        CardDeckDataManager.Ins.cardDeckManager.cardSupportManager.ReadyEquipSupportCard(_cardInfo);
        if (gameObject != null)
            Destroy(gameObject);
    }

    void ClickCancel(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

        if (gameObject != null)
            Destroy(gameObject);
    }
}
