using UnityEngine;
using Model;

/// <summary>
/// A skill icon (PF_SkillIcon): the skill's image and level. In battle the battle code sets
/// _skillInfo and _aSkillInfo and SkillIconBattleCtr draws the cooldown over _SprSkill. With
/// isShowToolTip a tap shows the skill's name and explanation.
/// </summary>
public class SkillIconViewCtr : MonoBehaviour
{
	public UISprite _SprSkill { get; set; }
	public ref_skill _skillInfo { get; set; }
	public A_SkillInfo _aSkillInfo { get; set; }
	public bool isShowToolTip { get; set; }

	private UILabel labelLevel;

	void Awake()
	{
		_SprSkill = transform.FindChild("SprSkill").GetComponent<UISprite>();
		labelLevel = transform.FindChild("LabelLevel").GetComponent<UILabel>();
		labelLevel.text = string.Empty;
	}

	/// <summary>
	/// A card's skill: the card's own level of that skill is shown when it is one of its two skills.
	/// </summary>
	public void UpdateSkillIconView(player_card cardInfo, ref_skill skillInfo)
	{
		_skillInfo = skillInfo;
		_SprSkill.spriteName = skillInfo.image_id.ToString();

		int level = skillInfo.skill_lv;
		if (cardInfo != null)
		{
			if (cardInfo.skill1_id == skillInfo.skill_id) level = cardInfo.skill1_level;
			else if (cardInfo.skill2_id == skillInfo.skill_id) level = cardInfo.skill2_level;
		}
		labelLevel.text = level > 0 ? "Lv." + level : string.Empty;
	}

	/// <summary>
	/// A card on sale in the MC shop: the skill at level 1.
	/// </summary>
	public void UpdateSkillIconViewFromMCCard(ref_skill skillInfo)
	{
		_skillInfo = skillInfo;
		_SprSkill.spriteName = skillInfo.image_id.ToString();
		labelLevel.text = "Lv.1";
		isShowToolTip = true;
	}

	void OnClick()
	{
		if (!isShowToolTip || _skillInfo == null)
		{
			return;
		}
		ToolTipManager.Ins.ShowText(_skillInfo.skill_name, _skillInfo.explanation, transform.position);
	}
}
