using UnityEngine;
using System.Collections;
using State;

/// <summary>
/// Plays the skill cut-in banner (BattleSkillActiveEffect) of the scene object
/// PF_SkillActiveAnimation. A P1 skill slides in from the left as the banner is laid out; an enemy
/// skill plays it reversed, mirrored on x, with the skill name turned back so it still reads.
/// </summary>
public class BattleSkillActiveAnimationReverse : MonoBehaviour
{
	private BattleSkillActiveEffect skillActiveEffect;
	private Transform skillNameLabel;

	private void Awake()
	{
		skillActiveEffect = GetComponent<BattleSkillActiveEffect>();
		if (skillActiveEffect == null)
		{
			skillActiveEffect = gameObject.AddComponent<BattleSkillActiveEffect>();
		}
		Transform bubble = transform.FindChild("SpeechBublle");
		skillNameLabel = bubble != null ? bubble.FindChild("Label") : null;
	}

	/// <summary>
	/// Shows the banner for the skill and ends when it has gone again.
	/// </summary>
	public IEnumerator PlaySkillAnimation(A_SkillInfo aSkillInfo)
	{
		if (aSkillInfo == null || aSkillInfo._battleUnitCtr == null)
		{
			yield break;
		}

		float side = aSkillInfo._battleUnitCtr.unitTeam == UNIT_TEAM.P1 ? 1f : -1f;
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(Mathf.Abs(scale.x) * side, scale.y, scale.z);
		if (skillNameLabel != null)
		{
			Vector3 labelScale = skillNameLabel.localScale;
			skillNameLabel.localScale = new Vector3(Mathf.Abs(labelScale.x) * side, labelScale.y, labelScale.z);
		}

		skillActiveEffect.ActiveSkillEffect(aSkillInfo);

		// The banner loads its art before it turns active; a banner that cannot fill its text
		// never turns active, and the wait gives up after a second.
		float waitTime = 0f;
		while (!skillActiveEffect.IsActive && waitTime < 1f)
		{
			waitTime += Time.deltaTime;
			yield return null;
		}
		while (skillActiveEffect.IsActive)
		{
			yield return null;
		}
	}
}
