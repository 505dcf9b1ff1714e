using UnityEngine;
using System.Collections.Generic;
using Model;

/// <summary>
/// The strip of small icons over a unit (PF_BuffIcon under its BuffAnchor): the leader skill, the
/// unit's passive skill and one icon for each skill whose buffs or debuffs the unit carries, from
/// the left. Skill icons use the skill's image id, leader and passive icons their icon id.
/// </summary>
public class BattleBuffIconCtr : MonoBehaviour
{
	private const float ICON_SPACING = 22f;
	private const int ICON_SIZE = 20;

	/// <summary>The unit's passive skill, shown first in the strip.</summary>
	public ref_leaderskill aPassiveSkillInfo { get; set; }

	private List<UISprite> icons = new List<UISprite>();

	/// <summary>
	/// Lays the strip out again for the buffs in buffList; leaderSkill may be null.
	/// </summary>
	public void ShowBuffIcon(List<BuffAndStaters> buffList, ref_leaderskill leaderSkill)
	{
		List<string> names = new List<string>();
		if (leaderSkill != null)
		{
			names.Add(leaderSkill.icon_id.ToString());
		}
		if (aPassiveSkillInfo != null)
		{
			names.Add(aPassiveSkillInfo.icon_id.ToString());
		}
		if (buffList != null)
		{
			for (int i = 0; i < buffList.Count; i++)
			{
				if (buffList[i].originSkill == null)
				{
					continue;
				}
				string name = buffList[i].originSkill.image_id.ToString();
				if (!names.Contains(name))
				{
					names.Add(name);
				}
			}
		}

		for (int i = 0; i < names.Count; i++)
		{
			UISprite icon = GetIcon(i);
			icon.spriteName = names[i];
			icon.transform.localPosition = new Vector3(i * ICON_SPACING, 0f, 0f);
			icon.alpha = 1f;
			icon.gameObject.SetActive(true);
		}
		for (int i = names.Count; i < icons.Count; i++)
		{
			icons[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the whole strip (battle end).
	/// </summary>
	public void AllBuffIconOff()
	{
		for (int i = 0; i < icons.Count; i++)
		{
			icons[i].gameObject.SetActive(false);
		}
	}

	private UISprite GetIcon(int index)
	{
		while (icons.Count <= index)
		{
			UIAtlas atlas = BattleDataManager.Ins.battleManager != null ? BattleDataManager.Ins.battleManager.BattleAtlas : null;
			UISprite icon = NGUITools.AddSprite(gameObject, atlas, string.Empty);
			icon.name = "BuffIcon_" + icons.Count;
			icon.width = ICON_SIZE;
			icon.height = ICON_SIZE;
			icon.depth = 35;
			icons.Add(icon);
		}
		return icons[index];
	}
}
