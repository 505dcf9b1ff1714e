/*
 * Drives a battle skill icon's overlays from its skill's cooldown and plays the tweened animations
 * for ready, use and sleep states. Awake finds the child sprites. Start waits for labelCoolTime to
 * be assigned by a caller before fetching the sibling SkillIconViewCtr and resetting the icon.
 * Update then redraws the cooldown fill and countdown label every frame. The coroutines change the
 * same sprites and end by restoring a resting layout through InitIcon or SleepSkillIcon.
 */
using UnityEngine;
using System.Collections;

public class SkillIconBattleCtr : MonoBehaviour
{
	SkillIconViewCtr skillIconViewCtr;
	
	public UILabel labelCoolTime { get; set; }
	public UISprite sprCoolTime{ get; set; }
	public UISprite sprRed{ get; set; }
	public UISprite sprWhite{ get; set; }
	public UISprite sprSkillOn{ get; set; }
	public UISprite sprBorder{ get; set; }

	void Awake()
	{
		sprCoolTime = transform.FindChild ("SprCoolTime").GetComponent<UISprite>();
		sprRed = transform.FindChild ("SprRed").GetComponent<UISprite>();
		sprWhite = transform.FindChild ("SprWhite").GetComponent<UISprite>();
		sprSkillOn = transform.FindChild ("SprSkillOn").GetComponent<UISprite>();
		sprBorder  = transform.FindChild ("sprBorder").GetComponent<UISprite>();
	}
	
	IEnumerator Start()
	{
		// labelCoolTime is not looked up in Awake, so Start polls each frame until a caller sets
		// it, since InitIcon writes to it.
		while(labelCoolTime == null)
		{
			yield return null;
		}

		skillIconViewCtr = GetComponent<SkillIconViewCtr>();

		labelCoolTime.gameObject.SetActive(true);
		labelCoolTime.alpha = 0f;

		InitIcon();
	}
	
	void Update ()
	{
		if(skillIconViewCtr._skillInfo == null)
		{
			return;
		}

		// While the caster is stunned, asleep or dead, the icon shows a full cooldown overlay with
		// the countdown hidden.
		if(skillIconViewCtr._aSkillInfo.stateSkillCast == State.SKILL_STATE.STUN
		   || skillIconViewCtr._aSkillInfo.stateSkillCast == State.SKILL_STATE.SLEEP
		   || skillIconViewCtr._aSkillInfo._battleUnitCtr.unitLife == State.UNIT_LIFE.DEAD)
		{
			sprCoolTime.fillAmount = 1f;
			labelCoolTime.alpha = 0f;

			return;
		}

		// The fill is the remaining fraction of the cooldown. For example, cur 3 and max 10 gives
		// cool 0.7, and the label shows 7. Once cur passes max, cool goes negative, so the label
		// is hidden and the fill is clamped to 0.
		float cool = 1f - (skillIconViewCtr._skillInfo.curCoolTime / skillIconViewCtr._skillInfo.maxCoolTime);
		if(cool > 1f)
		{
			cool = 1f;
		}
		else if(cool < 0f)
		{
			labelCoolTime.alpha = 0f;
			cool = 0f;
		}
		else
		{
			labelCoolTime.alpha = 1f;

			labelCoolTime.text = (skillIconViewCtr._skillInfo.maxCoolTime - skillIconViewCtr._skillInfo.curCoolTime).ToString("N0");
		}

		sprCoolTime.fillAmount = cool;
	}

	/// <summary>
	/// Does the same visual reset as InitIcon, then restarts the given skill's cooldown from zero
	/// against gl_cool_time, so Update shows a full overlay.
	/// </summary>
	public void InitIconForRebirth(A_SkillInfo skillInfo)
	{
		if(skillIconViewCtr == null)
		{
			skillIconViewCtr = GetComponent<SkillIconViewCtr>();
		}
		
		sprRed.alpha = 0;
		sprWhite.alpha = 0;
		sprSkillOn.alpha = 0;
		sprBorder.alpha = 1f;
		
		skillIconViewCtr._SprSkill.alpha = 1f;
		sprCoolTime.alpha = 0.6f;
		
		labelCoolTime.alpha = 1f;
		
		transform.localScale = new Vector3(1.2f, 1.2f, 1f);
		transform.localPosition = Vector3.zero;
		
		skillIconViewCtr._SprSkill.color = Color.white;

		skillInfo._skillInfo.curCoolTime = 0f;
		skillInfo._skillInfo.maxCoolTime = skillInfo._skillInfo.gl_cool_time;
	}
	
	public void InitIcon()
	{
		if(skillIconViewCtr == null)
		{
			skillIconViewCtr = GetComponent<SkillIconViewCtr>();
		}
		
		sprRed.alpha = 0;
		sprWhite.alpha = 0;
		sprSkillOn.alpha = 0;
		sprBorder.alpha = 1f;

		skillIconViewCtr._SprSkill.alpha = 1f;
		sprCoolTime.alpha = 0.6f;

		labelCoolTime.alpha = 1f;

		transform.localScale = new Vector3(1.2f, 1.2f, 1f);
		transform.localPosition = Vector3.zero;

		skillIconViewCtr._SprSkill.color = Color.white;
	}
	
	public IEnumerator SkillReadyEffect()
	{
		yield return null;

		sprWhite.alpha = 0;
		sprSkillOn.alpha = 0;
		
		// Lifts the icon to y 10 while the white and SkillOn overlays fade in, then drops it back
		// to y 0 while they fade out.
		TweenPosition tp = TweenPosition.Begin(gameObject, 0.1f, new Vector3(transform.localPosition.x, 10f, 0));
		TweenAlpha ta = TweenAlpha.Begin(sprWhite.gameObject, 0.1f, 1f);
        ta = TweenAlpha.Begin(sprSkillOn.gameObject, 0.1f, 1f);
        
        // ta was reassigned, so this wait tracks the position tween and the SkillOn fade.
        while(tp.enabled || ta.enabled)
		{
			yield return null;
		}
		
		tp = TweenPosition.Begin(gameObject, 0.1f, new Vector3(transform.localPosition.x, 0, 0));
		ta = TweenAlpha.Begin(sprWhite.gameObject, 0.1f, 0f);
        ta = TweenAlpha.Begin(sprSkillOn.gameObject, 0.1f, 0f);
    }

	public IEnumerator UseSkillIconAni()
	{
		yield return null;

		sprRed.alpha = 0;
		sprCoolTime.alpha = 0;
		sprWhite.alpha = 0;
		
		// The effect is created hidden as a child of the icon and is only shown after the white
		// flash ends.
		GameObject exploSkillIconEffect = Instantiate(PrefabManager.Ins.PF_UseSkillIcon) as GameObject;
		exploSkillIconEffect.transform.parent = transform;
		exploSkillIconEffect.transform.localPosition = Vector3.zero;
		exploSkillIconEffect.transform.localScale = Vector3.one;
		
		exploSkillIconEffect.SetActive(false);
		
		TweenAlpha ta = TweenAlpha.Begin(skillIconViewCtr._SprSkill.gameObject, 0.3f, 0f);
		TweenAlpha taW = TweenAlpha.Begin(sprWhite.gameObject, 0.1f, 0.6f);
		TweenAlpha.Begin(sprBorder.gameObject, 0.3f, 0f);
		
		TweenScale ts = TweenScale.Begin(skillIconViewCtr.gameObject, 0.3f, new Vector3(1.6f, 1.6f, 1f));
		
		while(taW.enabled)
		{
			yield return null;
		}
		
		sprWhite.alpha = 0;
		
		exploSkillIconEffect.SetActive(true);
		
		float skillOverTime = 0;
		
		// Polls every 0.1 seconds and disables the fade and scale tweens once the accumulated time
		// exceeds 0.3 seconds.
		while(ta.enabled || ts.enabled)
		{
			if(skillOverTime > 0.3f)
			{
				ta.enabled = false;
				ts.enabled = false;
			}
			
			yield return new WaitForSeconds(0.1f);
			skillOverTime += 0.1f;
		}
		
		// Waits until the effect object has been destroyed, which Unity's overloaded null check
		// reports, before the icon is reset.
		while(exploSkillIconEffect != null)
		{
			yield return null;
		}
		
		InitIcon();
	}

	public IEnumerator SleepSkillIconAni()
	{
		yield return null;
		
		sprRed.alpha = 0;
		sprCoolTime.alpha = 0;
		labelCoolTime.alpha = 0;
		sprWhite.alpha = 0;
		
		labelCoolTime.alpha = 0;
		
		// Marks the cooldown as fully elapsed, so Update computes a cool of 0 once the stun or
		// sleep branch no longer applies.
		skillIconViewCtr._skillInfo.curCoolTime = skillIconViewCtr._skillInfo.maxCoolTime;
		
		TweenColor tc = TweenColor.Begin(skillIconViewCtr._SprSkill.gameObject, 0.3f, Color.gray);
				
		while(tc.enabled)
		{
			yield return null;
		}
		
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.3f, 0f);
		
		while(ta.enabled)
		{
			yield return null;
		}

		SleepSkillIcon();
	}
	
	public void SleepSkillIcon()
	{
		sprRed.alpha = 0;
		sprWhite.alpha = 0;
		sprSkillOn.alpha = 0;
		sprBorder.alpha = 1f;
		
		skillIconViewCtr._SprSkill.alpha = 1f;
		
		transform.localScale = new Vector3(1.2f, 1.2f, 1f);
		transform.localPosition = Vector3.zero;
		
		skillIconViewCtr._SprSkill.color = Color.white;
		
		sprCoolTime.alpha = 0f;
		
		labelCoolTime.alpha = 0f;
		
		// The final dim grey replaces the white set above, leaving the icon greyed with no overlay
		// or countdown.
		skillIconViewCtr._SprSkill.color = new Color(0.3f, 0.3f, 0.3f);
	}
}
