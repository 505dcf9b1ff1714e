/*
 * Fills a level-up popup with the player's current and next level and the powerCapsule and friend
 * limits for each, then animates it. Awake finds the labels and effects by fixed child paths and
 * hides the rank effect and the shockwave. Start reads UserDataManager and the reference table in
 * InitGameManager. It then starts a scale-from tween, and when that tween completes it calls
 * RankUpLabelEffect.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Model;
using Holoville.HOTween;

public class UserLevelUpCtr : MonoBehaviour
{
	UILabel labelCurrentRank;
	UILabel labelNextRank;
	UILabel labelCurrentFriend;
	UILabel labelNextFriend;
	UILabel labelCurrentPowerCapsule;
	UILabel labelNextPowerCapsule;
	UISprite sprRankUpSpriteEffect;
	GameObject goLevelupImage;
	
	GameObject parShokeWave;

	void Awake(){
		labelCurrentRank = transform.FindChild("spriteBG").FindChild("spriteInfo").FindChild("labelCurrentRank").GetComponent<UILabel>();
		labelCurrentPowerCapsule = transform.FindChild("spriteBG").FindChild("spriteInfo").FindChild("labelCurrentPowerCapsule").GetComponent<UILabel>();
		labelCurrentFriend = transform.FindChild("spriteBG").FindChild("spriteInfo").FindChild("labelCurrentFriend").GetComponent<UILabel>();
		
		labelNextRank = transform.FindChild("spriteBG").FindChild("spriteInfo").FindChild("labelNextRank").GetComponent<UILabel>();
		labelNextPowerCapsule = transform.FindChild("spriteBG").FindChild("spriteInfo").FindChild("labelNextPowerCapsule").GetComponent<UILabel>();
		labelNextFriend = transform.FindChild("spriteBG").FindChild("spriteInfo").FindChild("labelNextFriend").GetComponent<UILabel>();
		
		sprRankUpSpriteEffect = transform.FindChild("spriteBG").FindChild("SpriteEffect").GetComponent<UISprite>();
		goLevelupImage = transform.FindChild("spriteBG").FindChild("spriteLevelUp").gameObject;
		parShokeWave = transform.FindChild("spriteBG").FindChild("spriteLevelUp").FindChild("PanelEffect").FindChild("Sub3").gameObject;
		
		//그냥 꺼두자.
		sprRankUpSpriteEffect.gameObject.SetActive(false);
		parShokeWave.SetActive(false);
		
	}

	IEnumerator Start(){
		labelCurrentRank.text = (UserDataManager.Ins.userData.player_level).ToString();		
		labelNextRank.text = (UserDataManager.Ins.userData.player_level + 1).ToString();
		
		//전자는 현재레벨의 후자는 다음레벨의 니는...
		labelCurrentPowerCapsule.text = InitGameManager.Ins.data_ref_user_data_list.Where(r => r.user_level == UserDataManager.Ins.userData.player_level).Single ().max_powerCapsule.ToString();
		
		// At the top level there is no next row, and the next-level labels repeat the current
		// values. For example, at a final level 30 both capsule labels show the level-30 limit.
		bool hasNextLevel = InitGameManager.Ins.data_ref_user_data_list.Any(r => r.user_level == UserDataManager.Ins.userData.player_level + 1);
		labelNextPowerCapsule.text = hasNextLevel ? InitGameManager.Ins.data_ref_user_data_list.Where(r => r.user_level == UserDataManager.Ins.userData.player_level + 1).Single ().max_powerCapsule.ToString() : labelCurrentPowerCapsule.text;
		
		//similar
		labelCurrentFriend.text = InitGameManager.Ins.data_ref_user_data_list.Where(r => r.user_level == UserDataManager.Ins.userData.player_level).Single ().max_friend.ToString();
		
		labelNextFriend.text = hasNextLevel ? InitGameManager.Ins.data_ref_user_data_list.Where(r => r.user_level == UserDataManager.Ins.userData.player_level + 1).Single ().max_friend.ToString() : labelCurrentFriend.text;
		
		// From starts the image at 2.5 times its scale and shrinks it to its set scale over 1 s.
		HOTween.From(goLevelupImage.transform, 1, new TweenParms().Prop("localScale",Vector3.one * 2.5f).Ease(EaseType.EaseInQuint).OnComplete(RankUpLabelEffect));
		
		// Nothing else happens here; the rest runs from the tween's OnComplete callback.
		yield return null;
	}
	
	void RankUpLabelEffect(){
		parShokeWave.SetActive (true);
		sprRankUpSpriteEffect.gameObject.SetActive(true);
		
		// Both tweens run together for 1 s. The effect doubles in scale while its alpha falls to
		// 0, which leaves it invisible but still active.
		HOTween.To(sprRankUpSpriteEffect.transform,1,new TweenParms().Prop("localScale",Vector3.one * 2).Ease(EaseType.Linear));
		HOTween.To(sprRankUpSpriteEffect,1,new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear));
		
	}
}
