/*
 * Shows a tooltip with the stored skill's name and explanation at this object's position when
 * clicked; UpdateSkillInfo must set the skill first.
 */
using UnityEngine;
using Model;

public class MCCardSkillIconCtr : MonoBehaviour
{
    ref_skill _refSkill;

	void Start () 
	{
		
	}

    void OnClick()
    {
        ToolTipManager.Ins.ShowText(_refSkill.skill_name, Common.GetSkillExplanation(_refSkill), transform.position);
    }

    public void UpdateSkillInfo(ref_skill refSkill)
    {
        _refSkill = refSkill;
    }
}
