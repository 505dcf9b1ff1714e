using UnityEngine;
using System.Linq;
using Model;

/// <summary>
/// Detail panel of one card offered by the legend or hero summon: its name, line, story, stats,
/// card picture and skills. The base class finds the panel's parts; this one fills them from the
/// card record and closes the panel.
/// </summary>
public class SummongachaCardInfoNormal : SummongachaCardInfo
{
	GameObject goPanelOpenButton;

	public override void InitPanel(ref_card aTargetCard, GameObject aPanelOpenButton)
	{
		refCardInfo = aTargetCard;
		goPanelOpenButton = aPanelOpenButton;

		UIEventListener.Get(goCloseButton).onClick = ClickCloseButton;

		titleLabel.text = refCardInfo.name;

		// The line and story come from the card's profile and its first card story, when it has
		// them.
		ref_card_profile profile = InitGameManager.Ins.data_ref_card_profile_list.FirstOrDefault(x => x.origin_id == refCardInfo.origin_id);
		cardCommentLabel.text = (profile != null) ? profile.balloon_comment : string.Empty;

		ref_quest story = InitGameManager.Ins.data_ref_quest_list.FirstOrDefault(x => refCardInfo.quest1_id != 0 && x.quest_id == refCardInfo.quest1_id);
		cardStroyLabel.text = (story != null) ? story.quest_name : string.Empty;

		statAttackLabel.text = refCardInfo.atk.ToString("N0");
		statDefanceLabel.text = refCardInfo.def.ToString("N0");
		statHpLabel.text = refCardInfo.hp.ToString("N0");
		statSpeedLabel.text = refCardInfo.speed.ToString("N0");
		statCriticalLabel.text = refCardInfo.cri.ToString("N0");

		goTargetCard.AddComponent<CardFrontInfoCtr>().UpdateCardInfo(refCardInfo, 1);

		UpdateSkillIcon(goSkillIcon1, refCardInfo.skill1_id);
		UpdateSkillIcon(goSkillIcon2, refCardInfo.skill2_id);
	}

	/// <summary>
	/// A card without the skill hides its icon.
	/// </summary>
	void UpdateSkillIcon(GameObject goSkillIcon, int aSkillId)
	{
		ref_skill refSkill = InitGameManager.Ins.data_ref_skill.FirstOrDefault(x => x.skill_id == aSkillId);

		if (refSkill == null)
		{
			goSkillIcon.SetActive(false);
			return;
		}

		goSkillIcon.SetActive(true);
		goSkillIcon.AddComponent<SkillIconViewCtr>().UpdateSkillIconViewFromMCCard(refSkill);
	}

	protected override void ClickCloseButton(GameObject goButton)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

		if (goPanelOpenButton != null)
		{
			goPanelOpenButton.collider.enabled = true;
		}

		Destroy(gameObject);
	}
}
