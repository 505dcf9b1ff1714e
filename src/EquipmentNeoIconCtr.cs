/*
 * Paints one equipment icon from several kinds of data. Awake caches the child sprites and labels
 * by name. Each public method then repaints them from a player equipment record, a reference
 * record, or an empty or locked slot. The player-record paths find the icon image through the
 * matching entry in InitGameManager's reference list, while the reference path uses its icon id
 * directly. ICONSTATE keeps the mode set by the inventory, reinforce, empty and lock methods, and
 * nowequNeo keeps the shown record or null. Animation_AfterReinforce plays a shrink tween whose
 * finish handler plays a sound and sweeps a fading effect sprite; Awake must run before any
 * repaint.
 */
using UnityEngine;
using System.Linq;
using System;
using Model;

public class EquipmentNeoIconCtr : MonoBehaviour
{
	public player_equipmentNeo nowequNeo;
	
	UISprite gradeSpr;
	
	UISprite equNeoSpr;
	
	UISprite attributeSprite;
	
	UISprite setEffectIcon;
	
	UISprite[] RareSprite;
	
	UILabel enhanceLevel_Label;
	
	UILabel mainLv_Label;
	
	public GameObject sellCheck_Spr;
	
	public State.EquNeoIconState ICONSTATE;
	
	bool sellCheck;
	
	TweenScale iconTweenScale;
	
	GameObject reinforceEffect;
	
	/// <summary>
	/// Count of rarity star sprites, named RareSprite1 to RareSprite6 under the "rare" child.
	/// </summary>
	int max_rarenum = 6;
	
	void Awake ()
	{
		gradeSpr = transform.FindChild ("GradeSpr").GetComponent<UISprite> ();
		equNeoSpr = transform.FindChild ("EquNeoSpr").GetComponent<UISprite> ();
		attributeSprite = transform.FindChild ("AttributeSprite").GetComponent<UISprite> ();
		enhanceLevel_Label = transform.FindChild ("EnhanceLevel_Label").GetComponent<UILabel> ();
		mainLv_Label = transform.FindChild ("MainLv_Label").GetComponent<UILabel> ();
		setEffectIcon = transform.FindChild ("SetEffectIcon").GetComponent<UISprite> ();
		sellCheck_Spr = transform.FindChild ("SellCheck_Spr").gameObject;
		sellCheck_Spr.SetActive (false);
		reinforceEffect = transform.FindChild ("ReinforceEffect").gameObject;
		iconTweenScale = transform.GetComponent<TweenScale> ();
		
		// The array is sized one larger so indices 1 to 6 match the child names; index 0 stays
		// null and every loop starts at 1.
		RareSprite = new UISprite[max_rarenum + 1];
		for(int i=1; i<=max_rarenum; i++) {
			RareSprite[i] = transform.FindChild ("rare").FindChild ("RareSprite" + i).GetComponent<UISprite> ();
		}
	}
	
	//in inven equipmentneo update
	public void InInven_UpdateIcon (player_equipmentNeo equipmentNeo)
	{
		nowequNeo = equipmentNeo;
		
		attributeSprite.spriteName = equipmentNeo.attribute.ToString ();
		gradeSpr.spriteName = "grade_" + equipmentNeo.sub_effect_grade;
		// Single throws if no reference entry, or more than one, has this equipment_id, so each id
		// must appear exactly once in the list.
		equNeoSpr.spriteName = InitGameManager.Ins.data_ref_equipmentNeo_list.Where (r => r.equipment_id == equipmentNeo.equipment_id).Single ().equipment_icon_id.ToString ();
		
		// A zero level shows nothing; for example, enhance_level 3 shows "+ 3" and
		// main_effect_level 2 shows "Lv.2".
		if (equipmentNeo.enhance_level == 0) {
			enhanceLevel_Label.text = string.Empty;
		} else {
			enhanceLevel_Label.text = "+ " + equipmentNeo.enhance_level;
		}
		if (equipmentNeo.main_effect_level == 0) {
			mainLv_Label.text = string.Empty;
		} else {
			mainLv_Label.text = "Lv." + equipmentNeo.main_effect_level;
		}
		
		setEffectIcon.spriteName = equipmentNeo.set_effect.ToString ();
		
		// Lights stars 1 through rare_type and hides the rest: rare_type 4 shows stars 1 to 4 and
		// hides 5 and 6. A value of 0 or less hides all six, and above 6 shows all six.
		for(int i=1; i<=max_rarenum; i++) {
			if(i <= equipmentNeo.rare_type) {
				RareSprite[i].gameObject.SetActive(true);
			}
			else {
				RareSprite[i].gameObject.SetActive(false);
			}
		}
		ICONSTATE = State.EquNeoIconState.EQU_IN_INVEN;
	}
	
	public void Init_RefEquNeoIcon (ref_equipmentNeo ref_EquNeo)
	{
		// Reference icons are display only, so the collider is turned off. The other paint methods
		// here do not turn it back on.
		collider.enabled = false;
		
		// An attribute of 0 means none, so the attribute sprite is cleared instead of being named
		// "0".
		if (ref_EquNeo.attribute == 0) {
			attributeSprite.spriteName = null;
		} else {
			attributeSprite.spriteName = ref_EquNeo.attribute.ToString ();
		}
		gradeSpr.spriteName = "grade_none";
		equNeoSpr.spriteName = ref_EquNeo.equipment_icon_id.ToString ();
		enhanceLevel_Label.text = string.Empty;
		mainLv_Label.text = string.Empty;
		
		setEffectIcon.spriteName = ref_EquNeo.set_effect_id.ToString ();
		
		for(int i=1; i<=max_rarenum; i++) {
			if(i <= ref_EquNeo.rare_type) {
				RareSprite[i].gameObject.SetActive(true);
			}
			else {
				RareSprite[i].gameObject.SetActive(false);
			}
		}		
	}
	
	//reinforce facility
	public void ReinfoceIcon (player_equipmentNeo equipmentNeo)
	{
		
		// A null record clears the reinforce slot and marks it NO_REINFORCE. Otherwise the slot is
		// painted like the inventory icon and marked REINFORCE.
		if (equipmentNeo == null) {
			nowequNeo = null;
			attributeSprite.spriteName = null;
			gradeSpr.spriteName = null;
			equNeoSpr.spriteName = null;
			setEffectIcon.spriteName = null;
			
			enhanceLevel_Label.text = null;
			mainLv_Label.text = string.Empty;
			
			for(int i=1; i<=max_rarenum; i++) {
				RareSprite[i].gameObject.SetActive(false);
			}
			
			ICONSTATE = State.EquNeoIconState.NO_REINFORCE;
		} else {
			nowequNeo = equipmentNeo;
			
			attributeSprite.spriteName = equipmentNeo.attribute.ToString ();
			gradeSpr.spriteName = "grade_" + equipmentNeo.sub_effect_grade;
			equNeoSpr.spriteName = InitGameManager.Ins.data_ref_equipmentNeo_list.Where (r => r.equipment_id == equipmentNeo.equipment_id).Single ().equipment_icon_id.ToString ();
			
			if (equipmentNeo.enhance_level == 0) {
				enhanceLevel_Label.text = string.Empty;
			} else {
				enhanceLevel_Label.text = "+ " + equipmentNeo.enhance_level;
			}
			if (equipmentNeo.main_effect_level == 0) {
				mainLv_Label.text = string.Empty;
			} else {
				mainLv_Label.text = "Lv." + equipmentNeo.main_effect_level;
			}				
			
			setEffectIcon.spriteName = equipmentNeo.set_effect.ToString ();		
			
			for(int i=1; i<=max_rarenum; i++) {
				if(i <= equipmentNeo.rare_type) {
					RareSprite[i].gameObject.SetActive(true);
				}
				else {
					RareSprite[i].gameObject.SetActive(false);
				}
			}
			
			ICONSTATE = State.EquNeoIconState.REINFORCE;
		}
	}
	
	public void EmptyInvenIcon ()
	{
		nowequNeo = null;
		attributeSprite.spriteName = null;
		// The empty slot keeps a frame by using "slot_1" as its grade sprite.
		gradeSpr.spriteName = "slot_1";
		equNeoSpr.spriteName = null;
		setEffectIcon.spriteName = null;
		
		enhanceLevel_Label.text = null;
		mainLv_Label.text = null;
		
		for(int i=1; i<=max_rarenum; i++) {
			RareSprite[i].gameObject.SetActive(false);
		}
		
		ICONSTATE = State.EquNeoIconState.EMPTY;
	}
	
	/// <summary>
	/// Identical to EmptyInvenIcon except that the grade sprite is cleared too, so no slot frame
	/// shows.
	/// </summary>
	public void EmptyInvenIcon_inLvPopup(){
		nowequNeo = null;
		attributeSprite.spriteName = null;
		gradeSpr.spriteName = null;
		equNeoSpr.spriteName = null;
		setEffectIcon.spriteName = null;
		
		enhanceLevel_Label.text = null;
		mainLv_Label.text = null;
		
		for(int i=1; i<=max_rarenum; i++) {
			RareSprite[i].gameObject.SetActive(false);
		}
		
		ICONSTATE = State.EquNeoIconState.EMPTY;
	}
	
	public void LockInvenIcon ()
	{
		nowequNeo = null;
		attributeSprite.spriteName = null;
		// A locked slot shows only the "lock_slot" sprite in the grade position.
		gradeSpr.spriteName = "lock_slot";
		equNeoSpr.spriteName = null;
		setEffectIcon.spriteName = null;
		
		enhanceLevel_Label.text = null;
		mainLv_Label.text = null;
		
		for(int i=1; i<=max_rarenum; i++) {
			RareSprite[i].gameObject.SetActive(false);
		}
		
		ICONSTATE = State.EquNeoIconState.LOCK;
	}
	
	/// <summary>
	/// Same repaint as InInven_UpdateIcon, but ICONSTATE is left as it was.
	/// </summary>
	public void InCardDetail (player_equipmentNeo equipmentNeo)
	{
		nowequNeo = equipmentNeo;
		attributeSprite.spriteName = equipmentNeo.attribute.ToString ();
		gradeSpr.spriteName = "grade_" + equipmentNeo.sub_effect_grade;
		equNeoSpr.spriteName = InitGameManager.Ins.data_ref_equipmentNeo_list.Where (r => r.equipment_id == equipmentNeo.equipment_id).Single ().equipment_icon_id.ToString ();
		
		if (equipmentNeo.enhance_level == 0) {
			enhanceLevel_Label.text = string.Empty;
		} else {
			enhanceLevel_Label.text = "+ " + equipmentNeo.enhance_level;
		}
		if (equipmentNeo.main_effect_level == 0) {
			mainLv_Label.text = string.Empty;
		} else {
			mainLv_Label.text = "Lv." + equipmentNeo.main_effect_level;
		}				
		
		setEffectIcon.spriteName = equipmentNeo.set_effect.ToString ();		
		
		for(int i=1; i<=max_rarenum; i++) {
			if(i <= equipmentNeo.rare_type) {
				RareSprite[i].gameObject.SetActive(true);
			}
			else {
				RareSprite[i].gameObject.SetActive(false);
			}
		}				
	}
	
	
	
	public void Animation_AfterReinforce()
	{
		// Scales from 1.3 down to 1. ResetToBeginning comes before enabling so every call replays
		// from 1.3 rather than resuming.
		iconTweenScale.from = new Vector3(1.3f, 1.3f, 1f);
		iconTweenScale.to = new Vector3(1f, 1f, 1f);
		iconTweenScale.ResetToBeginning();
		iconTweenScale.enabled = true;
		
		// The effect waits for this callback, so it starts only after the icon has settled at
		// normal size.
		iconTweenScale.SetOnFinished(Animation_AfterReinforce_FinishAni);
	}
	
	
	
	void Animation_AfterReinforce_FinishAni()
	{
		StartCoroutine (SoundManager.Instance.PlaySFX (SoundManager.SFX_STATE.SFX_ITEM_GET_960102));
		
		// Alpha and position are reset each time so a repeated reinforce starts the sweep from the
		// top-left corner at full opacity.
		UISprite effectSpr = reinforceEffect.transform.FindChild("Sprite").GetComponent<UISprite>();
		reinforceEffect.SetActive(true);
		effectSpr.alpha = 1f;
		effectSpr.transform.localPosition = new Vector3(-50, 50, 0);
		
		// Moves the sprite diagonally from (-50,50) to (50,-50) in 0.2 s. The fade below waits 0.6
		// s and lasts 0.2 s, so the sprite rests fully visible for about 0.4 s and is transparent
		// by 0.8 s; reinforceEffect itself stays active.
		Holoville.HOTween.HOTween.To (effectSpr.transform, 0.2f, 
			new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(50, -50, 0)).
			Ease(Holoville.HOTween.EaseType.Linear).Delay(0f));	
		Holoville.HOTween.HOTween.To (effectSpr, 0.2f, 
			new Holoville.HOTween.TweenParms().Prop("alpha", 0f).
			Ease(Holoville.HOTween.EaseType.Linear).Delay(0.6f));	
		
	}
}
