/*
 * Fills one row of the PVP defense log with a single attack record and lets the player view that
 * attacker's deck or start a revenge match. Awake finds the child widgets by name and wires both
 * click handlers, so Init_Data must run after Awake; the popup controller calls Init_Data right
 * after AddComponent. Init_Data stores the record and deck that both click handlers later read. A
 * revenge tap first checks battery and the player's selected deck, then opens a battle-ready
 * screen in revenge mode under the scene's top panel.
 */
using UnityEngine;
public class PVPEnemyAttack_CellCtr : MonoBehaviour {
   GameObject pf_CardMini;
   UILabel userRank;

   UILabel pvpScore_Label;
   UILabel battleTime_Label;
   UISprite battleResult_Spr;
   UISprite tier_Icon;
   UILabel labelNickName;
   GameObject revenge_Button;
   GameObject revengeButton_Able;
   UILabel revengeButton_RevengeAfter;

   /// <summary>
   /// Kept from Init_Data: Click_RevengeButton copies the record into the opponent info, and both
   /// handlers pass the deck on.
   /// </summary>
   Model.pvpEnemyAttackInfo thisEnemy_Info;
   Model.pl_carddeck thisEnemy_CardDeck;
   UILabel totalPower;

   void Awake( ) {
	  pf_CardMini = transform.FindChild("pf_CardMini").gameObject;
	  UIEventListener.Get(pf_CardMini).onClick = Click_ViewEnemyDeck;

	  userRank = transform.FindChild("UserRank").GetComponent<UILabel>( );
	  labelNickName = transform.FindChild("labelNickName").GetComponent<UILabel>( );
	  totalPower = transform.FindChild("TotalPower").FindChild("LabelTotalPower").GetComponent<UILabel>( );

	  pvpScore_Label = transform.FindChild("pvpScore_Label").GetComponent<UILabel>( );
	  battleTime_Label = transform.FindChild("BattleTime_Label").GetComponent<UILabel>( );
	  battleResult_Spr = transform.FindChild("BattleResult_Spr").GetComponent<UISprite>( );
	  tier_Icon = transform.FindChild("Tier_Icon").GetComponent<UISprite>( );

	  revenge_Button = transform.FindChild("Revenge_Button").gameObject;
	  UIEventListener.Get(revenge_Button).onClick = Click_RevengeButton;
	  revengeButton_Able = revenge_Button.transform.FindChild("RevengeAble").gameObject;
	  revengeButton_RevengeAfter = revenge_Button.transform.FindChild("RevengeAfter_Label").GetComponent<UILabel>( );
   }

   /// <summary>
   /// Writes every label and sprite from the record. The leader card feeds the mini card view, and
   /// the deck supplies the total power number.
   /// </summary>
   public void Init_Data( Model.pvpEnemyAttackInfo info ,Model.player_card _thisEnemy_leaderCard ,Model.pl_carddeck _thisEnemy_CardDeck ) {
	  thisEnemy_Info = info;
	  thisEnemy_CardDeck = _thisEnemy_CardDeck;
	  pf_CardMini.AddComponent<CardMiniInfoCtr>( ).UpdateCardInfo(_thisEnemy_leaderCard);
	  tier_Icon.spriteName = PVPDataManager.Ins.TierIcon_Select(info.enemy_score,info.enemy_ranking);
	  userRank.text = "[FFFE20]Rank." + thisEnemy_Info.enemy_level;
	  labelNickName.text = thisEnemy_Info.enemy_nick;
	  pvpScore_Label.text = thisEnemy_Info.enemy_score + "점";

	  // The time bucket is chosen by total length, but the number shown is one component. For
	  // example, 45 minutes shows 45, 5 h 40 min shows 5, and 3 days 2 h shows 3. Inside each
	  // branch the larger units are zero, so the component equals the whole count.
	  System.TimeSpan time = System.DateTime.Now - thisEnemy_Info.battle_time;
	  if( time.TotalMinutes < 60 ) {
		 battleTime_Label.text = time.Minutes.ToString( ) + "분 전";
	  }
	  else if( time.TotalHours < 24 ) {
		 battleTime_Label.text = time.Hours.ToString( ) + "시간 전";
	  }
	  else {
		 battleTime_Label.text = time.Days.ToString( ) + "일전 전";
	  }

	  // Only 1, 0 and -1 pick a sprite; any other value leaves the prefab's sprite unchanged.
	  if( thisEnemy_Info.battle_result == 1 ) {
		 battleResult_Spr.spriteName = "win_text";
	  }
	  else if( thisEnemy_Info.battle_result == 0 ) {
		 battleResult_Spr.spriteName = "draw_text";
	  }
	  else if( thisEnemy_Info.battle_result == -1 ) {
		 battleResult_Spr.spriteName = "lose_text";
	  }

	  // 1 locks the button with a success caption and a grey tint. 0 hides the caption and keeps
	  // the button clickable. -1 and -2 lock the button with a failure caption. Any other value
	  // leaves the prefab's state as it is.
	  if( thisEnemy_Info.revenge_success == 1 ) { // 복수 성공시
		 revenge_Button.collider.enabled = false;
		 revengeButton_RevengeAfter.text = "복수 성공";
		 revengeButton_Able.SetActive(false);
		 revenge_Button.GetComponent<UISprite>( ).color = new Color32(150 ,150 ,150 ,255);
	  }
	  else if( thisEnemy_Info.revenge_success == 0 ) { // 복수 가능
		 revengeButton_RevengeAfter.gameObject.SetActive(false);
	  }
	  else if( thisEnemy_Info.revenge_success == -1 || thisEnemy_Info.revenge_success == -2 ) { // 복수 실패
		 revenge_Button.collider.enabled = false;
		 revengeButton_RevengeAfter.text = "복수 실패";
		 revengeButton_Able.SetActive(false);
		 revenge_Button.GetComponent<UISprite>( ).color = new Color32(150 ,150 ,150 ,255);
	  }


	  // deck_rank is shown with group separators and no decimals, so 12345 becomes 12,345 under a
	  // culture that groups with commas.
	  totalPower.text = _thisEnemy_CardDeck.deck_rank.ToString("N0");
   }

   /// <summary>
   /// The collider goes off first so repeated taps cannot open several screens. Each early exit and
   /// the normal end turn it back on.
   /// </summary>
   void Click_RevengeButton( GameObject go ) {
	  go.collider.enabled = false;
	  StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

	  if( UserDataManager.Ins.userData.curBattery < 1 ) {
		 PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NO_MASTER_KEY ,null);
		 go.collider.enabled = true;
		 SceneManager.Ins.WaitSpr_On_Off(false);
		 return;
	  }
	  // selectedPVPCardDeckNo is 1-based, so deck 1 reads list index 0. A first slot uid of 0
	  // means the deck has no leader card, and the match is refused.
	  if( PVPDataManager.Ins.pvpCardDeck_List[PVPDataManager.Ins.selectedPVPCardDeckNo - 1].ps_cardUid[0] == 0 ) {
		 PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_SELECTED_DECK_NO_CARD ,null);
		 SceneManager.Ins.WaitSpr_On_Off(false);
		 go.collider.enabled = true;
		 return;
	  }

	  Model.pvpUserInfo info = new Model.pvpUserInfo( );
	  info.ranking = thisEnemy_Info.enemy_ranking;
	  info.loseCount = thisEnemy_Info.enemy_loseCount;
	  info.player_uid = thisEnemy_Info.enemy_uid;
	  info.nickname = thisEnemy_Info.enemy_nick;
	  info.player_level = thisEnemy_Info.enemy_level;
	  info.pvp_score = thisEnemy_Info.enemy_score;
	  info.winCount = thisEnemy_Info.enemy_winCount;
	  info.loseCount = thisEnemy_Info.enemy_loseCount;
	  // The logged battle's uid travels with the opponent info as revengeBattleUid, alongside the
	  // Revenge state passed below.
	  info.revengeBattleUid = thisEnemy_Info.battle_uid;

	  GameObject pf_BattleReady_Screen = (GameObject)Instantiate(PrefabManager.Ins.PF_PVPBattleReady_Screen);
	  pf_BattleReady_Screen.AddComponent<PVPBattleReady_ScreenCtr>( ).Init_Data(PVPDataManager.Ins.myPVPInfo ,info ,PVPDataManager.Ins.pvpCardDeck_List[PVPDataManager.Ins.selectedPVPCardDeckNo - 1] ,thisEnemy_CardDeck ,State.PVP_USER_STATE.Revenge);
	  // Assigning parent keeps the world position and scale. Local position and scale are
	  // therefore reset so the screen sits at the panel origin at unit size.
	  pf_BattleReady_Screen.transform.parent = SceneManager.Ins.topPanel.transform;
	  pf_BattleReady_Screen.transform.localPosition = Vector3.zero;
	  pf_BattleReady_Screen.transform.localScale = Vector3.one;

	  go.collider.enabled = true;
   }

   void Click_ViewEnemyDeck( GameObject go ) {
	  GameObject pf_pvpviewEnemyDeck = (GameObject)Instantiate(PrefabManager.Ins.PF_PVPViewEnemyDeck_Popup);
	  // The second argument is the constant 1; how it is used is decided inside the popup.
	  pf_pvpviewEnemyDeck.AddComponent<PVPViewEnemyDeck_PopupCtr>( ).Init_Data(thisEnemy_CardDeck ,1);
	  pf_pvpviewEnemyDeck.transform.parent = SceneManager.Ins.topPanel.transform;
	  pf_pvpviewEnemyDeck.transform.localPosition = Vector3.zero;
	  pf_pvpviewEnemyDeck.transform.localScale = Vector3.one;
   }
}
