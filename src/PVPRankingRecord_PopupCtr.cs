/*
 * Fills the ranking record popup with three rows: current season, previous season and best season.
 * Each row has a tier icon, a rank with percentile, a score and a win-loss record. Awake caches
 * the four widgets under NowSeason, PastSeason and TopSeason, then calls Init_AllLabel.
 * Init_AllLabel reads myPVPInfo, myPreviousSeasonInfo and myTopSeasonInfo from PVPDataManager in
 * that order, reusing one local variable. A past or best season whose rankTotalUser is 0 is shown
 * as having no record, while the current season is always shown from its data.
 */
using UnityEngine;
public class PVPRankingRecord_PopupCtr : MonoBehaviour {
   GameObject close_Button;

   UISprite nowSeason_TierIcon;
   UILabel nowSeason_Ranking_dynLabel;
   UILabel nowSeason_Score_dynLabel;
   UILabel nowSeason_Record_dynLabel;

   UISprite pastSeason_TierIcon;
   UILabel pastSeason_Ranking_dynLabel;
   UILabel pastSeason_Score_dynLabel;
   UILabel pastSeason_Record_dynLabel;

   UISprite highSeason_TierIcon;
   UILabel highSeason_Ranking_dynLabel;
   UILabel highSeason_Score_dynLabel;
   UILabel highSeason_Record_dynLabel;

   void Awake( ) {
	  close_Button = transform.FindChild("Close_Button").gameObject;
	  UIEventListener.Get(close_Button).onClick = Click_CloseButton;

	  Transform nowSeason = transform.FindChild("NowSeason");
	  nowSeason_TierIcon = nowSeason.FindChild("TierIcon").GetComponent<UISprite>( );
	  nowSeason_Ranking_dynLabel = nowSeason.FindChild("Ranking_dynLabel").GetComponent<UILabel>( );
	  nowSeason_Score_dynLabel = nowSeason.FindChild("Score_dynLabel").GetComponent<UILabel>( );
	  nowSeason_Record_dynLabel = nowSeason.FindChild("Record_dynLabel").GetComponent<UILabel>( );

	  Transform pastSeason = transform.FindChild("PastSeason");
	  pastSeason_TierIcon = pastSeason.FindChild("TierIcon").GetComponent<UISprite>( );
	  pastSeason_Ranking_dynLabel = pastSeason.FindChild("Ranking_dynLabel").GetComponent<UILabel>( );
	  pastSeason_Score_dynLabel = pastSeason.FindChild("Score_dynLabel").GetComponent<UILabel>( );
	  pastSeason_Record_dynLabel = pastSeason.FindChild("Record_dynLabel").GetComponent<UILabel>( );

	  Transform highSeason = transform.FindChild("TopSeason");
	  highSeason_TierIcon = highSeason.FindChild("TierIcon").GetComponent<UISprite>( );
	  highSeason_Ranking_dynLabel = highSeason.FindChild("Ranking_dynLabel").GetComponent<UILabel>( );
	  highSeason_Score_dynLabel = highSeason.FindChild("Score_dynLabel").GetComponent<UILabel>( );
	  highSeason_Record_dynLabel = highSeason.FindChild("Record_dynLabel").GetComponent<UILabel>( );

	  Init_AllLabel( );
   }

   void Init_AllLabel( ) {
	  Model.pvpUserInfo part = PVPDataManager.Ins.myPVPInfo;
	  nowSeason_TierIcon.spriteName =
		 PVPDataManager.Ins.TierIcon_Select(part.pvp_score ,part.ranking);
	  // The percentile is ranking divided by rankTotalUser, times 100, with one decimal: rank 50
	  // of 2000 gives 2.5. It is shown after the rank and its suffix.
	  nowSeason_Ranking_dynLabel.text = part.ranking.ToString( ) + "등 (" + ((float)part.ranking / (float)part.rankTotalUser * 100).ToString("N1") + "%)";
	  nowSeason_Score_dynLabel.text = part.pvp_score.ToString( ) + "점";

	  // With no wins the rate is written as a fixed 0.0%, which also avoids dividing 0 by 0 when
	  // there are no games. Otherwise, 30 wins and 10 losses give 30/40*100 = 75.0.
	  if( PVPDataManager.Ins.myPVPInfo.winCount == 0 ) {
		 nowSeason_Record_dynLabel.text = "0승 " + part.loseCount.ToString( ) + "패 (0.0%)";
	  }
	  else {
		 nowSeason_Record_dynLabel.text =
			part.winCount.ToString( ) + "승 " + part.loseCount.ToString( ) + "패 (" + ((float)part.winCount / (float)(part.winCount + part.loseCount) * 100).ToString("N1") + "%)";
	  }

	  part = PVPDataManager.Ins.myPreviousSeasonInfo;

	  // A total of 0 means there is no previous season data. The row then shows a placeholder icon
	  // and a no-record caption in the score label, and leaves the rank and record labels empty.
	  if( PVPDataManager.Ins.myPreviousSeasonInfo.rankTotalUser == 0 ) {
		 pastSeason_TierIcon.spriteName = "introduction_1";
		 pastSeason_Ranking_dynLabel.text = string.Empty;
		 pastSeason_Score_dynLabel.text = "기록 없음.";
		 pastSeason_Record_dynLabel.text = string.Empty;
	  }
	  else {
		 pastSeason_TierIcon.spriteName =
		  PVPDataManager.Ins.TierIcon_Select(part.pvp_score ,part.ranking);
		 pastSeason_Ranking_dynLabel.text = part.ranking.ToString( ) + "등 (" + ((float)part.ranking / (float)part.rankTotalUser * 100).ToString("N1") + "%)";
		 pastSeason_Score_dynLabel.text = part.pvp_score.ToString( ) + "점";
		 if( part.winCount == 0 ) {
			pastSeason_Record_dynLabel.text = "0승 " + part.loseCount.ToString( ) + "패 (0.0%)";
		 }
		 else {
			pastSeason_Record_dynLabel.text =
			   part.winCount.ToString( ) + "승 " + part.loseCount.ToString( ) + "패 (" + ((float)part.winCount / (float)(part.winCount + part.loseCount) * 100).ToString("N1") + "%)";
		 }
	  }

	  part = PVPDataManager.Ins.myTopSeasonInfo;
	  // The same placeholder rule as the previous season, applied to the best season.
	  if( PVPDataManager.Ins.myTopSeasonInfo.rankTotalUser == 0 ) {
		 highSeason_TierIcon.spriteName = "introduction_1";
		 highSeason_Ranking_dynLabel.text = string.Empty;
		 highSeason_Score_dynLabel.text = "기록 없음.";
		 highSeason_Record_dynLabel.text = string.Empty;
	  }
	  else {
		 highSeason_TierIcon.spriteName =
		  PVPDataManager.Ins.TierIcon_Select(part.pvp_score ,part.ranking);
		 highSeason_Ranking_dynLabel.text = part.ranking.ToString( ) + "등 (" + ((float)part.ranking / (float)part.rankTotalUser * 100).ToString("N1") + "%)";
		 highSeason_Score_dynLabel.text = part.pvp_score.ToString( ) + "점";
		 if( part.winCount == 0 ) {
			highSeason_Record_dynLabel.text = "0승 " + part.loseCount.ToString( ) + "패 (0.0%)";
		 }
		 else {
			highSeason_Record_dynLabel.text =
			   part.winCount.ToString( ) + "승 " + part.loseCount.ToString( ) + "패 (" + ((float)part.winCount / (float)(part.winCount + part.loseCount) * 100).ToString("N1") + "%)";
		 }
	  }
   }

   /// <summary>
   /// Disabling the collider first stops a second tap from reaching this handler before Destroy
   /// takes effect at the end of the frame.
   /// </summary>
   void Click_CloseButton( GameObject go ) {
	  go.collider.enabled = false;
	  StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
	  Destroy(gameObject);
   }
}
