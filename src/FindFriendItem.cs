/*
 * Shows one recommended or searched player as a list row and lets the user open that player's
 * profile or start a friend request. Awake caches the row's labels and buttons and wires the
 * clicks. Start then waits until the owning tab assigns friendInfo, and only then fills the
 * labels, the leader card and the last-login text. The info button opens a profile popup and shows
 * a wait sprite until it loads. The request button checks the friend cap and the tab's busy flag
 * before opening a request dialog that carries this player's uid and nickname.
 */
using UnityEngine;
using System;
using System.Collections;
using JsonFx.Json;
using Model;

public class FindFriendItem : MonoBehaviour {

	/// <summary>
	/// Owning tab, assigned by it right after the component is added; its isNowRequestFriend flag
	/// blocks new requests from this row.
	/// </summary>
	public FindfriendTab findfriendTab;

	/// <summary>
	/// Row data; Awake resets it to null, so the creator must assign it after AddComponent, by
	/// which point Awake has already run.
	/// </summary>
	public Data_recommendFriend friendInfo { get; set; }

	private UILabel nickNameLabel;			//닉네임
	private UILabel lastAcceptTimeLabel;	//최근일시
	private UILabel levelLabel;				//레벨

	private GameObject info_Button;
	private GameObject requestButton;		//친구신청버튼

	private GameObject identificationCard;
	private GameObject cardNullLabel;
	
	private UILabel totalPower;

	void Awake() {
		friendInfo = null;
			
		// Child paths are fixed by the row prefab; if a child is renamed, FindChild returns null
		// and the chained call throws.
		nickNameLabel = transform.FindChild( "RankAndNickName" ).FindChild( "NIckNameLabel" ).GetComponent<UILabel>();
		levelLabel = transform.FindChild( "RankAndNickName" ).FindChild( "RankLabel" ).FindChild( "Count" ).GetComponent<UILabel>();
		lastAcceptTimeLabel = transform.FindChild( "GameConnectTime" ).FindChild( "Label" ).GetComponent<UILabel>();

		requestButton = transform.FindChild( "Button" ).FindChild( "RequestButton" ).gameObject;
		info_Button = transform.FindChild( "Button" ).FindChild( "Info_Button" ).gameObject;

		identificationCard =  transform.FindChild( "IdentificationCard" ).FindChild( "pf_CardMini" ).gameObject;
		totalPower = transform.FindChild( "TotalPower" ).FindChild( "LabelTotalPower" ).GetComponent<UILabel>();
		cardNullLabel = transform.FindChild( "IdentificationCard" ).FindChild( "CardNull" ).gameObject;
		// The empty-card notice stays hidden until SetFriendInfo finds no matching card.
		cardNullLabel.transform.FindChild( "Label" ).GetComponent<UILabel>().text = "리더카드가\n 설정되지\n 않았습니다";
		cardNullLabel.SetActive( false );

		UIEventListener.Get( info_Button ).onClick = Click_Info;
		UIEventListener.Get( requestButton ).onClick = RequestFriendButton;
    }

    /// <summary>
    /// Polls once per frame because friendInfo is set from outside after the component is created;
    /// if it is never set, the row stays blank.
    /// </summary>
    IEnumerator Start() {
		 
		while(friendInfo == null) {
			yield return null;
		}
		SetFriendInfo();
    }

	void SetFriendInfo() {

		// add getDelegateCard
		Model.ref_card delegatecard = null;
		// Linear search of the reference card table for the player's leader card id; the first
		// match wins.
		for( int i = 0; i < InitGameManager.Ins.data_ref_card_list.Count; i++ ) {
			if( InitGameManager.Ins.data_ref_card_list[ i ].card_id == friendInfo.delegatecard ) {
				delegatecard = InitGameManager.Ins.data_ref_card_list[ i ];
				break;
			}
		}
		// An id with no table entry shows the notice instead of the mini card.
		if( delegatecard == null ) {
			cardNullLabel.SetActive( true );
			identificationCard.SetActive( false );
		} else {
			// The card display component is added at runtime to the mini card object and given the
			// friend's card level.
			var tmpComp = identificationCard.AddComponent<CardMiniInfoCtr>();
			tmpComp.UpdateCardInfoforRefCard( delegatecard, friendInfo.card_level );
		}

		nickNameLabel.text = friendInfo.nick_name;

		// Elapsed time is local DateTime.Now minus login_time as parsed from the server reply.
		TimeSpan termOfLastAccept = DateTime.Now - friendInfo.login_time;

		// Under a day shows hours, under an hour shows a fixed text, otherwise shows days; N0
		// rounds, so 5.6 hours reads 6 and 1.6 days reads 2.
		if(termOfLastAccept.TotalDays < 1) {
			if(termOfLastAccept.TotalHours >= 1) {
				lastAcceptTimeLabel.text = termOfLastAccept.TotalHours.ToString("N0")+" 시간 전 접속";
            } else {
				lastAcceptTimeLabel.text = "한 시간 이내 접속";
            }
        } else {
			lastAcceptTimeLabel.text = termOfLastAccept.TotalDays.ToString("N0")+" 일 전 접속";
        }

		levelLabel.text = friendInfo.player_level.ToString();

		// The profile request receives the total power label and fills it itself.
		StartCoroutine( FriendDataManager.Ins.GetFriendProfile(friendInfo.player_uid,totalPower) );
	}

	/// <summary>
	/// The button's collider stays off until the popup finishes loading, so repeated taps cannot
	/// open several popups.
	/// </summary>
	void Click_Info(GameObject go) {
		go.collider.enabled = false;
		SceneManager.Ins.WaitSpr_On_Off( true );
		StartCoroutine( EffectManager.Ins.ClickButton( go ) );
		StartCoroutine( SoundManager.Instance.PlaySFX( SoundManager.SFX_STATE.SFX_EFFECT_BUTTON ) );

		GameObject subPopupGo = Instantiate( PrefabManager.Ins.PF_Profile_Popup ) as GameObject;
		var tmpCompo = subPopupGo.AddComponent<ProfilePopup_Ctr>();

		StartCoroutine( Co_Click_DetailView( go, tmpCompo ) );
	}

	/// <summary>
	/// Waits for the popup to load this player's profile, then hides the wait sprite and re-enables
	/// the button.
	/// </summary>
	IEnumerator Co_Click_DetailView( GameObject go, ProfilePopup_Ctr tmpCompo ) {
		yield return StartCoroutine( tmpCompo.Init_Profile( friendInfo.player_uid ) );

		SceneManager.Ins.WaitSpr_On_Off( false );
		go.collider.enabled = true;
	}

	/// <summary>
	/// The collider is turned off first and back on at each early exit; on the path that opens the
	/// dialog it stays off and is handed to the dialog as buttonGameObject.
	/// </summary>
	void RequestFriendButton(GameObject go) {

		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		// A user already at or over the friend cap gets a notice and no dialog.
		if (UserDataManager.Ins.userData.maxFriend <= UserDataManager.Ins.userData.curFriend) {
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRIEND_MAX_NOTICES);
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}

		// While the tab is sending a request, a tap does nothing.
		if (findfriendTab.isNowRequestFriend) {
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}

		//대화 메시지 소환 시작

		GameObject goMessageBoxPanel = FriendDataManager.Ins.friendManager.goDialoguePanel;

		// The shared dialogue panel is shown behind the new dialog.
		goMessageBoxPanel.SetActive(true);

		GameObject tempSendtDialoguePanel = (GameObject)Instantiate(PrefabManager.Ins.PF_Dialogue_FindFriend);
		// The dialog is parented under the scene's top panel and reset to unit scale at the
		// panel's origin.
		tempSendtDialoguePanel.transform.parent = SceneManager.Ins.topPanel.transform;
		tempSendtDialoguePanel.transform.localScale = Vector3.one;
		tempSendtDialoguePanel.transform.localPosition = Vector3.zero;

		var findFriendDlg = tempSendtDialoguePanel.AddComponent<FindFriendDlg>();
		// The dialog receives the player, this row and the pressed button.
		findFriendDlg.player_uid = friendInfo.player_uid;
		findFriendDlg.sendGameObject = this.gameObject;
		findFriendDlg.buttonGameObject = go;
		findFriendDlg.nickName = friendInfo.nick_name;

		//대화 메시지 소환 끝

	}

}
