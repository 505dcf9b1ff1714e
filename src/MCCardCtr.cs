/*
 * Fills one shop card entry from the public refMC row: the card's art, frame, class, attribute,
 * name, stars, stats, dialogue line, skill icons and price. It also opens a purchase confirmation
 * popup when the buy button is clicked. Awake caches child widgets by fixed hierarchy paths. Start
 * resolves the card and profile rows by refMC.sell_id and fills the text and skills, then a
 * coroutine loads the card image before setting the rest of the card face, so refMC must be
 * assigned before Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

public class MCCardCtr : MonoBehaviour
{
	public int buyCount;
    /// <summary>
    /// Shop row for this entry; its sell_id is matched against card_id and origin_id, and its
    /// sell_amount is shown as the price.
    /// </summary>
    public ref_mc refMC;

    UILabel labelAmount;

	GameObject PF_Card;
	GameObject buttonBuy;
	ref_card refCard;
    ref_card_profile refCardProfile;

    UISprite spr_Card;
    UISprite spr_CardFrame;
    UISprite spr_Class;
    UILabel label_Lv;
    UISprite spr_Attribute;
    UILabel label_Name;
    GameObject[] go_StarList;

    GameObject skillSlot1, skillSlot2;

    void Awake()
    {
        PF_Card = transform.FindChild("Card").FindChild("pf_Card").gameObject;
        buttonBuy = transform.FindChild("Information").FindChild("buttonBuy").gameObject;
        labelAmount = buttonBuy.transform.FindChild("Label").GetComponent<UILabel>();

        spr_Card = PF_Card.transform.FindChild("Spr_Card").GetComponent<UISprite>();
        spr_CardFrame = PF_Card.transform.FindChild("Spr_CardFrame").GetComponent<UISprite>();
        spr_Class = PF_Card.transform.FindChild("Spr_Class").GetComponent<UISprite>();
        spr_Attribute = PF_Card.transform.FindChild("Spr_Attribute").GetComponent<UISprite>();
        label_Lv = PF_Card.transform.FindChild("Label").FindChild("Label_Lv").GetComponent<UILabel>();
        label_Name = PF_Card.transform.FindChild("Label").FindChild("Label_Name").GetComponent<UILabel>();

        // Six star slots, Star0 to Star5, are all hidden until UpdateCardInfo shows as many as the
        // card's rare_type.
        go_StarList = new GameObject[6];
        for (int i = 0; i < go_StarList.Length; i++)
        {
            go_StarList[i] = PF_Card.transform.FindChild("Star").FindChild("Star" + i).gameObject;
            go_StarList[i].SetActive(false);
        }
    }

	void Start () 
	{
        // Single throws unless exactly one card row and one profile row match sell_id, so a shop
        // row whose card is missing or duplicated stops Start here.
        refCard = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == refMC.sell_id).Single();
        refCardProfile = InitGameManager.Ins.data_ref_card_profile_list.Where(r => r.origin_id == refMC.sell_id).Single();

        UIEventListener.Get(buttonBuy).onClick = ClickButtonBuy;
		
        SetLabelAndSkill();

        StartCoroutine(UpdateCardInfo());
	}

    private void SetLabelAndSkill()
    {
        GameObject information = transform.FindChild("Information").gameObject;

        UILabel labelAttack = information.transform.FindChild("Info").FindChild("Atk").FindChild("Label_Atk").GetComponent<UILabel>();
        UILabel labelDeffence = information.transform.FindChild("Info").FindChild("Def").Find("Label_Def").GetComponent<UILabel>();
        UILabel labelCri = information.transform.FindChild("Info").FindChild("Cri").Find("Label_Cri").GetComponent<UILabel>();
        UILabel labelSpeed = information.transform.FindChild("Info").FindChild("Spd").Find("Label_Spd").GetComponent<UILabel>();
        UILabel labelHp = information.transform.FindChild("Info").FindChild("Hp").Find("Label_Hp").GetComponent<UILabel>();
        UILabel labelDialogue = information.transform.FindChild("spriteDialogueBG").FindChild("labelDialogue").GetComponent<UILabel>();

        // N0 adds group separators and drops decimals, so an atk of 12345 shows as 12,345 in a
        // culture that groups with commas.
        labelAttack.text = refCard.atk.ToString("N0");
        labelDeffence.text = refCard.def.ToString("N0");
        labelHp.text = refCard.hp.ToString("N0");
        labelSpeed.text = refCard.speed.ToString("N0");
        labelCri.text = refCard.cri.ToString("N0");
        labelDialogue.text = refCardProfile.balloon_comment;
        labelAmount.text = refMC.sell_amount.ToString("N0");

        skillSlot1 = information.transform.FindChild("SkillInfo").FindChild("Slot1").gameObject;
        skillSlot2 = information.transform.FindChild("SkillInfo").FindChild("Slot2").gameObject;

        // SingleOrDefault gives null when no skill row matches, which leaves that slot without a
        // collider or icon; two matching rows would still throw.
        ref_skill refSkill1 = InitGameManager.Ins.data_ref_skill.Where(r => r.skill_id == refCard.skill1_id).SingleOrDefault();
        ref_skill refSkill2 = InitGameManager.Ins.data_ref_skill.Where(r => r.skill_id == refCard.skill2_id).SingleOrDefault();

        if (refSkill1 != null)
        {
            // The collider makes the slot clickable, and the Vector2 size is widened to a Vector3
            // with a z of 0.
            skillSlot1.AddComponent<BoxCollider>().size = new Vector2(85.0f, 85.0f);
            skillSlot1.transform.FindChild("Skill").gameObject.AddComponent<SkillIconViewCtr>().UpdateSkillIconViewFromMCCard(refSkill1);
        }

        if (refSkill2 != null)
        {
            skillSlot2.AddComponent<BoxCollider>().size = new Vector2(85.0f, 85.0f);
            skillSlot2.transform.FindChild("Skill").gameObject.AddComponent<SkillIconViewCtr>().UpdateSkillIconViewFromMCCard(refSkill2);
        }
    }

    public void ClickButtonBuy(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

        StartCoroutine(EffectManager.Ins.ClickButton(go));

        // 구매 확인창 추가
        GameObject goPopup = Instantiate(PrefabManager.Ins.PF_GachaConfirm) as GameObject;
        // The popup is parented to the scene's top panel at its origin with unit scale, so it
        // overlays the shop wherever this card sits.
        goPopup.transform.parent = SceneManager.Ins.topPanel.transform;
        goPopup.transform.localPosition = Vector3.zero;
        goPopup.transform.localScale = Vector3.one;
        GachaConfirmCtr gcc = goPopup.AddComponent<GachaConfirmCtr>();
        // The popup receives the same refMC row, so what it confirms is this entry's shop data.
        gcc.UpdateMCConfirm(refMC);

        go.GetComponent<BoxCollider>().enabled = true;
    }

    IEnumerator UpdateCardInfo()
    {
        // Fields are blanked first so that, while the image loads, the card shows nothing left
        // over from the prefab.
        spr_CardFrame.spriteName = string.Empty;
        spr_Class.spriteName = string.Empty;
        spr_Attribute.spriteName = string.Empty;
        label_Lv.text = string.Empty;
        label_Name.text = string.Empty;

        for (int i = 0; i < go_StarList.Length; i++)
            go_StarList[i].SetActive(false);

        // Waits until the large card image is loaded into spr_Card, so the frame, class, attribute
        // and name appear only after the art.
        yield return StartCoroutine(SceneManager.Ins.LoadSpriteCard_L(3, "Card_L", refCard.card_id.ToString(), spr_Card));

        spr_CardFrame.spriteName = CardDataManager.Ins.GetCardFrame(refCard.rare_type);

        spr_Class.spriteName = CardDataManager.Ins.GetCardClass(refCard.class_type);

        spr_Attribute.spriteName = CardDataManager.Ins.GetAttributeSprName(refCard.attribute);

        spr_Attribute.gameObject.transform.localScale = Vector3.one;

        // The attribute icon is moved to a fixed local spot on this larger card layout.
        spr_Attribute.gameObject.transform.localPosition = new Vector3(-127.0f, 209.0f, 0);

        label_Name.text = refCard.name.ToString();

        // Shows one star per rare_type step; for example, rare_type 4 turns on Star0 to Star3.
        // rare_type must stay within the six slots. When fixed_evolution_id is 1 or 2, each shown
        // star also switches to the card_rare_2 sprite.
        for (int i = 0; i < refCard.rare_type; i++)
        {
            go_StarList[i].SetActive(true);

            if (refCard.fixed_evolution_id == 1 || refCard.fixed_evolution_id == 2)
            {
                go_StarList[i].GetComponent<UISprite>().spriteName = "card_rare_2";
            }
        }
    }
}
