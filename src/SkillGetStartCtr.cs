/*
 * Plays a skill cut-in. It waits until UpdateSkillInfo supplies the skill, loads the unit's card
 * sprite and fills the skill-name and character-name labels. Then it runs staged tweens: the
 * character slides and fades in, a white flash plays, the labels fade in, the cut-in holds for
 * half a second, and everything slides or fades out. Each stage starts only after the previous
 * stage's tweens have disabled themselves. Finally the object destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkillGetStartCtr : MonoBehaviour
{
		private A_SkillInfo _aSkillInfo;

		private UISprite sprCharacter;

		private UISprite sprCharacterWhite;

		private float spd;

		private void Awake ()
		{
				this.sprCharacter = base.transform.FindChild ("Card").FindChild ("SprCharacter").GetComponent<UISprite> ();
				this.sprCharacterWhite = base.transform.FindChild ("Card").FindChild ("SprCharacter").FindChild ("SprWhite").GetComponent<UISprite> ();
		}

		private IEnumerator Start ()
		{
				yield return null;
				// Battle speed is read once and multiplies every tween duration, so a battleSpeed
				// of 2 turns 0.1s into 0.2s.
				spd = BattleDataManager.Ins.battleSpeed;
				// Polls every frame until UpdateSkillInfo has been called with a non-null value;
				// if it never is, the cut-in stays idle forever.
				while (_aSkillInfo == null) {
					yield return null;
				}
				// Waiting for the card sprite to load means the tweens below animate the loaded
				// image.
				yield return StartCoroutine (SceneManager.Ins.LoadSpriteCard_C (2, "Card_C", _aSkillInfo._battleUnitCtr._cardInfo.card_id.ToString (), this.sprCharacter));
				GameObject SprSkillNameBack = base.transform.FindChild ("Front").FindChild ("SprSkillNameBack").gameObject;
				GameObject LabelSkillName = base.transform.FindChild ("Front").FindChild ("LabelSkillName").gameObject;
				GameObject LabelCharacterName = base.transform.FindChild ("Front").FindChild ("LabelCharacterName").gameObject;
				LabelSkillName.GetComponent<UILabel> ().text = this._aSkillInfo._skillInfo.skill_name;
				// Single throws unless exactly one ref_card matches the card id.
				Model.ref_card refCard = InitGameManager.Ins.data_ref_card_list.Where (r => r.card_id == _aSkillInfo._battleUnitCtr._cardInfo.card_id).Single ();
				LabelCharacterName.GetComponent<UILabel> ().text = refCard.name;
				TweenAlpha taSprCharacter = TweenAlpha.Begin (this.sprCharacter.gameObject, 0.1f * spd, 1);
				TweenPosition tpSprCharacter = TweenPosition.Begin (this.sprCharacter.gameObject, 0.1f * spd, new Vector3 (300, -150, 0));
				TweenScale tpSprSkillNameBack = TweenScale.Begin (SprSkillNameBack, 0.15f * spd, new Vector3 (1, 1, 1));
				// NGUI tweens disable themselves when they finish, so checking enabled waits for
				// all three tweens.
				while (tpSprCharacter.enabled || taSprCharacter.enabled || tpSprSkillNameBack.enabled) {
					yield return null;
				}
				TweenAlpha tasprCharacterWhite = TweenAlpha.Begin (this.sprCharacterWhite.gameObject, 0.1f * spd, 1);
				while (tasprCharacterWhite.enabled) {
					yield return null;
				}
				tasprCharacterWhite = TweenAlpha.Begin (this.sprCharacterWhite.gameObject, 0.1f * spd, 0);
				// This slow 10*spd drift toward x=280 keeps running through the label fade and the
				// hold, until the TweenPosition.Begin call in the second part replaces it.
				tpSprCharacter = TweenPosition.Begin (this.sprCharacter.gameObject, 10 * spd, new Vector3 (280, this.sprCharacter.transform.localPosition.y, 0));
				TweenAlpha taLabelSkillName = TweenAlpha.Begin (LabelSkillName.gameObject, 0.25f * spd, 1);
				TweenAlpha taLabelCharacterName = TweenAlpha.Begin (LabelCharacterName.gameObject, 0.25f * spd, 1);
				while (taLabelSkillName.enabled || taLabelCharacterName.enabled) {
					yield return null;
				}
				// This hold is a fixed 0.5s and does not scale with spd.
				yield return new WaitForSeconds (0.5f);
				//start second part
				tpSprCharacter = TweenPosition.Begin (this.sprCharacter.gameObject, 0.1f * spd, new Vector3 (800, this.sprCharacter.transform.localPosition.y, 0));
				taSprCharacter = TweenAlpha.Begin (this.sprCharacter.gameObject, 0.1f * spd, 0);
				tpSprSkillNameBack = TweenScale.Begin (SprSkillNameBack, 0.1f * spd, new Vector3 (1, 0, 1));
				taLabelSkillName = TweenAlpha.Begin (LabelSkillName.gameObject, 0.1f * spd, 0);
				// The character-name fade is stored in tasprCharacterWhite, so the wait below
				// covers it.
				tasprCharacterWhite = TweenAlpha.Begin (LabelCharacterName.gameObject, 0.1f * spd, 0);
				while (tpSprSkillNameBack.enabled || taLabelSkillName.enabled || tasprCharacterWhite.enabled) {
					yield return null;
				}
				if (this.gameObject != null)
						Destroy (this.gameObject);
		}

		/// <summary>
		/// Callers must call this after creating the object, because Start stays blocked until
		/// _aSkillInfo is set.
		/// </summary>
		public void UpdateSkillInfo (A_SkillInfo aSkillInfo)
		{
				this._aSkillInfo = aSkillInfo;
		}
}
