/*
 * Builds the awakening success panel from its child objects in Awake and hooks the confirm button;
 * Start then scales the card in from zero and plays a sound. The caller fills the panel through
 * UpdateCardInfo with the awakened card and the number of the skill that rose. Confirm refreshes
 * the deck list and destroys the panel.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using Holoville.HOTween;

/// <summary>
/// Success panel of the card awakening: the awakened card and the skill that rose (1 or 2) with
/// its new level. Confirm closes it.
/// </summary>
public class AwakeSuccessCtr : MonoBehaviour
{
	private GameObject go_Card;
	private GameObject go_ConfirmButton;
	private UILabel label_SkillName;
	private UILabel label_SkillLevel;

	void Awake()
	{
		Transform tf = transform.FindChild("AwakeSuccess");
		go_Card = tf.FindChild("_BaseCard").FindChild("pf_Card").gameObject;
		go_ConfirmButton = tf.FindChild("Bottom").FindChild("ConfirmButton").gameObject;
		label_SkillName = tf.FindChild("Bottom").FindChild("Skill").FindChild("Label_SkillName").GetComponent<UILabel>();
		label_SkillLevel = tf.FindChild("Bottom").FindChild("Skill").FindChild("Label_SkillLevel").GetComponent<UILabel>();
		// The prefab must have every child named above, because FindChild returns null for a
		// missing one and the next call on it throws.
		UIEventListener.Get(go_ConfirmButton).onClick = ClickConfirmButton;
	}

	void Start()
	{
		HOTween.From(go_Card.transform, 1, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseOutBack));
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_ITEM_GET_960103));
	}

	public void UpdateCardInfo(Model.player_card afterCardInfo, int skillNumber)
	{
		go_Card.AddComponent<CardFrontInfoCtr>().UpdateCardInfo(afterCardInfo);

		// Any skillNumber other than 1 reads the second skill's id and level.
		int skillId = skillNumber == 1 ? afterCardInfo.skill1_id : afterCardInfo.skill2_id;
		int skillLevel = skillNumber == 1 ? afterCardInfo.skill1_level : afterCardInfo.skill2_level;
		// A skill id missing from the reference table gives null, which shows as an empty name.
		Model.ref_skill skill = InitGameManager.Ins.data_ref_skill.FirstOrDefault(r => r.skill_id == skillId);

		label_SkillName.text = skill != null ? skill.skill_name : string.Empty;
		label_SkillLevel.text = "Lv." + skillLevel;
	}

	private void ClickConfirmButton(GameObject go)
	{
		// The collider goes off first so that a second tap cannot run the confirm again before
		// Destroy takes effect at the end of the frame.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		// The card used up by the awake leaves the list.
		CardDeckDataManager.Ins.cardDeckManager.cardDeckListManager.UpdateCardList();
		Destroy(gameObject);
	}
}
