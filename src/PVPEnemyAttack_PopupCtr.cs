/*
 * Builds the defense-log popup. For each attack record in PVPDataManager it finds the attacker's
 * deck 1 and its leader card, then creates a cell under the grid. The scroll view is reset once
 * the list is filled.
 */
using UnityEngine;
using System.Linq;
public class PVPEnemyAttack_PopupCtr : MonoBehaviour {
   GameObject enemyAttack_List;
   GameObject enemyAttack_List_Grid;
   GameObject noBattleRecord_Label;

   GameObject close_Button;

   void Awake( ) {
	  close_Button = transform.FindChild("Close_Button").gameObject;
	  UIEventListener.Get(close_Button).onClick = Click_CloseButton;

	  noBattleRecord_Label = transform.FindChild("NoBattleRecord_Label").gameObject;
	  enemyAttack_List = transform.FindChild("EnemyAttack_List").gameObject;
	  enemyAttack_List_Grid = enemyAttack_List.transform.FindChild("Grid").gameObject;

	  // The no-record label stays visible only when there are no records.
	  if( PVPDataManager.Ins.pvpEnemyAttack_InfoList.Count != 0 ) {
		 noBattleRecord_Label.SetActive(false);
	  }

	  for( int i = 0; i < PVPDataManager.Ins.pvpEnemyAttack_InfoList.Count; i++ ) {
		 GameObject tPF_PVPEnemyAttack_Cell = (GameObject)Instantiate(PrefabManager.Ins.PF_PVPEnemyAttack_Cell);

		 // Single throws if the attacker has no deck numbered 1, or more than one. SingleOrDefault
		 // below yields null when no card matches the deck's first slot.
		 Model.pl_carddeck thisEnemy_CardDeck = 
			PVPDataManager.Ins.pvpEnemyAttack_CardDeckList.Where(r => r.player_uid == PVPDataManager.Ins.pvpEnemyAttack_InfoList[i].enemy_uid)
			.Where(r=> r.deck_no == 1 )
			.Single( );
		 Model.player_card thisEnemy_leaderCard =
			PVPDataManager.Ins.pvpEnemyAttack_CardList.Where(r => r.card_uid == thisEnemy_CardDeck.ps_cardUid[0])
			.SingleOrDefault( );

		 tPF_PVPEnemyAttack_Cell.AddComponent<PVPEnemyAttack_CellCtr>( ).Init_Data(PVPDataManager.Ins.pvpEnemyAttack_InfoList[i] ,thisEnemy_leaderCard ,thisEnemy_CardDeck);
		 tPF_PVPEnemyAttack_Cell.transform.parent = enemyAttack_List_Grid.transform;
		 tPF_PVPEnemyAttack_Cell.transform.localPosition = Vector3.zero;
		 tPF_PVPEnemyAttack_Cell.transform.localScale = Vector3.one;
		 
	  }

	  enemyAttack_List.GetComponent<UIScrollView>( ).ResetPosition( );
   }

   public void Click_CloseButton( GameObject go ) {
	  StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
	  Destroy(gameObject);
   }

   /// <summary>
   /// Repeats the scroll reset done at the end of Awake, for callers outside this class.
   /// </summary>
   public void Reset_CellPosition( ) {
	   enemyAttack_List.GetComponent<UIScrollView>( ).ResetPosition( );
   }
}
