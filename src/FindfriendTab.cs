/*
 * Loads a list of recommended players from the server, or players matching a typed nickname, and
 * shows them in a scroll view filled four rows at a time. dataFindFriendList holds every parsed
 * record, while findFriendItemList holds only the row objects currently built, in display order,
 * with no more than twelve left after each page update. Dragging past the bottom appends the next
 * page and drops the oldest four rows; dragging past the top re-inserts an earlier page and trims
 * the tail. isMakeScrollViewItem lets only one page update run at a time. isNowRequestFriend is
 * set while a friend request is sent; it pauses paging and blocks new requests from the rows, and
 * the list is reloaded when the request finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

using Model;

public class FindfriendTab : MonoBehaviour {

	private UIScrollView findFriendScrollView;          //드래그 받는 스크롤뷰 변수
    private GameObject grid;                            

	/// <summary>
	/// All records from the last load; page p covers indexes (p-1)*4 to (p-1)*4+3.
	/// </summary>
	private List<Data_recommendFriend> dataFindFriendList = new List<Data_recommendFriend>();
    /// <summary>
    /// Row objects now in the grid, front to back; once early rows are trimmed, their indexes no
    /// longer match record indexes.
    /// </summary>
    private List<GameObject> findFriendItemList = new List<GameObject>();

    private GameObject findFriendByNameButton;			//바로불러오기 버튼
	private UILabel inputNickNameLabel;					//입력한 닉네임

	private bool isMakeScrollViewItem = false;
	/// <summary>
	/// Set by the loaders once a response has been parsed or has failed; LoadDataFromWeb and Update
	/// wait on it.
	/// </summary>
	public bool isWebLoadFinish = false;

	/// <summary>
	/// Number of the last page appended at the bottom.
	/// </summary>
	private int pageNum = 1;
	private int maxPageNum;
	/// <summary>
	/// True while RequestFriend waits on the server; rows read it to ignore request taps.
	/// </summary>
	public bool isNowRequestFriend = false;

	void Awake() {
		findFriendScrollView = transform.FindChild("MainPanel").FindChild("ScrollView").GetComponent<UIScrollView>();
		grid = findFriendScrollView.transform.FindChild("Grid").gameObject;

        findFriendByNameButton = transform.FindChild("NickNameWriteForRequest").FindChild("RequestButton").gameObject;
		inputNickNameLabel = transform.FindChild("NickNameWriteForRequest").FindChild("WriteNickName").FindChild("Label").GetComponent<UILabel>();

		UIEventListener.Get(findFriendByNameButton).onClick = FindFriendByName;
	}
    /// <summary>
    /// Start loads the recommendation list once; later reloads come from RequestFriend.
    /// </summary>
    IEnumerator Start() {

        yield return StartCoroutine(LoadDataFromWeb());
    }

    /// <summary>
    /// Starts the download as a separate coroutine and polls the flag each frame, then builds page
    /// one with the content pinned to the top.
    /// </summary>
    IEnumerator LoadDataFromWeb() {

		isWebLoadFinish = false;
        StartCoroutine(FindFriendDataLoadFromWeb());	//웹에서 회원정보 가져오기
		
		while(!isWebLoadFinish) {
			yield return null;
		}

		findFriendScrollView.contentPivot = UIWidget.Pivot.Top;
		UpdateScrollView(false);
		findFriendScrollView.ResetPosition();
    }


	/// <summary>
	/// While the user drags, a page update is tried every frame; the flags stop it during a load, a
	/// rebuild or a request.
	/// </summary>
	void Update() {

		if(findFriendScrollView.isDragging  && !isMakeScrollViewItem && isWebLoadFinish && !isNowRequestFriend) {
            OnDragFinished();
        }
	}
	
	/// <summary>
	/// Replaces the current list with search results: clears records and rows, posts the nickname,
	/// parses the reply and shows its first page.
	/// </summary>
	IEnumerator CoFindFriendByName(GameObject button) {

		dataFindFriendList.Clear();

		foreach(GameObject friend in findFriendItemList) {
				GameObject.Destroy(friend);
        }
		findFriendItemList.Clear();

		 // The UTC send time is encrypted on its own and is also passed in when the nickname and
		 // the player uid are encrypted.
		 DateTime sendTime = System.DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES( sendTime.ToString() ); 

		string nickName = Common.EncryptString_AES( inputNickNameLabel.text, sendTime);
		string player_uid = Common.EncryptString_AES( UserDataManager.Ins.player_uid.ToString(), sendTime ); 

		string send_url = Define.Ins.serverPath +  "page/Friend/findFriends.aspx";

		WWWForm form = new WWWForm();
		form.AddField( "nn", nickName );
		form.AddField( "puid", player_uid );
		form.AddField( "st", encryptTime );

		WWW www = new WWW(send_url, form);
		yield return www;

		// On a network error only the button is restored; the list stays empty.
		if(www.error != null) {
			button.GetComponent<BoxCollider>().enabled = true;
			yield break;
		}

		string serializeString = Common.Base64Decode( www.text );
		var reader = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>( serializeString );

		// The field names here differ from the recommendation reply (delegateCard, cardLevel).
		IList friendList = (IList)reader["FindFriends"];

		foreach(IDictionary data in friendList) {
			Data_recommendFriend friend = new Data_recommendFriend();

			friend.player_uid = System.Convert.ToInt32( data["player_uid"].ToString() );
			friend.nick_name = Common.Base64Decode( data["nick_name"].ToString() );
			friend.player_level = System.Convert.ToInt32( data["player_level"].ToString() );
			friend.delegatecard = System.Convert.ToInt32( data["delegateCard"].ToString() );
			friend.card_level = System.Convert.ToInt32( data["cardLevel"].ToString() );
			friend.curFriend = System.Convert.ToInt32( data["curFriend"].ToString() );
			friend.maxFriend = System.Convert.ToInt32( data["maxFriend"].ToString() );

			friend.login_time = Convert.ToDateTime(data["login_time"].ToString());

			dataFindFriendList.Add(friend);
		}

		pageNum = 1;
		// Integer division: 6 records give 4/4+1 = 2; OnDragFinished recomputes this before using
		// it.
		maxPageNum = (dataFindFriendList.Count - 2) / 4 + 1;

		isWebLoadFinish = true;
		
		findFriendScrollView.contentPivot = UIWidget.Pivot.Top;
		UpdateScrollView(false);
		findFriendScrollView.ResetPosition();

		button.GetComponent<BoxCollider>().enabled = true;
	}

	//닉네임으로 바로찾기 버튼을 눌렀을때의 동작
	void FindFriendByName(GameObject go) {
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		// Tapping while the label still shows its prompt text does nothing.
		if(inputNickNameLabel.text.Equals("친구를 요청할 닉네임을 입력해 주세요.")) {
			return;
		}
        // The search coroutine turns the collider back on when it ends.
        go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(CoFindFriendByName(go));
    }

	/// <summary>
	/// Called while dragging; does nothing with fewer than four records or while a page is being
	/// built.
	/// </summary>
	void OnDragFinished() {

		int tmpRecordCount = dataFindFriendList.Count;
		if(isMakeScrollViewItem || tmpRecordCount < 4) {
			return;
		}

		// Paging switches the pivot to center; full loads set it back to top.
		findFriendScrollView.contentPivot = UIWidget.Pivot.Center;

		// Pages of four, rounded up: 10 records give (int)(9*0.25)+1 = 3, and 8 records give
		// (int)1.75+1 = 2.
		maxPageNum = (int)((dataFindFriendList.Count - 1) * 0.25f) + 1;

        // Offset needed to bring the content bounds back inside the panel; positive y is handled
        // as the top edge and negative y as the bottom edge.
        Vector3 constraint = findFriendScrollView.panel.CalculateConstrainOffset((Vector2)findFriendScrollView.bounds.min, (Vector2)findFriendScrollView.bounds.max);

        if(constraint.y > 0)// 위
        {

			// Going up rebuilds the page three below pageNum after decrementing, so it runs only
			// from page 4 on; at page 4, pageNum becomes 3 and records 0 to 3 are rebuilt at the
			// front.
			if (pageNum >= 4) {
				pageNum--;

				UpdateScrollView(true);
			} else {
				return;
			}
        }
        else if(constraint.y < 0)    // 아래
        {

			// Going down stops at the last page; otherwise the next page is appended.
			if(maxPageNum > pageNum) {
				pageNum++;
			} else {
				return;
			}
			
			UpdateScrollView(false);
        }
	}

	public void UpdateScrollView(bool isTop) {
		StartCoroutine(CoUpdateScrollView(isTop));
	}

	/// <summary>
	/// Builds one page of rows a frame after starting and repositions the grid. It then keeps the
	/// busy flag set for another half second, so a continued drag does not load another page
	/// straight away.
	/// </summary>
	IEnumerator CoUpdateScrollView(bool isTop) {

		isMakeScrollViewItem = true;

		yield return null;

		if(isTop) {
			for(int i = 0; i < 4; i++) {
				// With pageNum 3, i runs 0 to 3 and the offsets are 0 to 3.
				int offsetNum = (pageNum - 3) * 4 + i;
				Data_recommendFriend targetData = dataFindFriendList[offsetNum];

				GameObject go = (GameObject)Instantiate(PrefabManager.Ins.PF_Item_FindFriend);
				go.transform.parent = grid.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;

				FindFriendItem ffi = go.AddComponent<FindFriendItem>();
				ffi.friendInfo = targetData;
				ffi.findfriendTab = this;

				// Names are zero-padded to three digits (7 becomes 007, 42 becomes 042) so they
				// sort as strings in index order; from 100 on, no padding is added.
				if(offsetNum < 100) {
					if(offsetNum < 10) {
						go.name = "00"+((pageNum-3) * 4 + i).ToString();

					} else
						go.name = "0"+((pageNum-3) * 4 + i).ToString();
				} else
					go.name = ((pageNum-3) * 4 + i).ToString();

				// Inserting at i keeps the four new rows in order at the front.
				findFriendItemList.Insert(i,go);
			}

			// Rows beyond twelve are removed from the end of the list.
			if(findFriendItemList.Count > (5 + 4 + 3)) {
				int clearCnt = findFriendItemList.Count - (5 + 4 + 3);
				for(int i=0;i<clearCnt;i++) {
					GameObject destroyGo = findFriendItemList[findFriendItemList.Count - 1];
					findFriendItemList.Remove(destroyGo);
					GameObject.Destroy(destroyGo);
				}
			}

			// The grid repositions on a later frame, so ResetPosition waits one frame for it.
			grid.GetComponent<UIGrid>().repositionNow = true;
			yield return null;
			findFriendScrollView.ResetPosition();

			yield return new WaitForSeconds(0.5f);

        } else {
			for(int i = 0; i < 4; i++) {
				// With pageNum 2 the offsets are 4 to 7; the loop stops at the end of the records,
				// so a last page may hold fewer than four rows.
				int offsetNum = (pageNum - 1) * 4 + i;

				if(offsetNum >= dataFindFriendList.Count) break;
				
				Data_recommendFriend targetData = dataFindFriendList[offsetNum];

				GameObject go = (GameObject)Instantiate(PrefabManager.Ins.PF_Item_FindFriend);
				go.transform.parent = grid.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;

				FindFriendItem ffi = go.AddComponent<FindFriendItem>();
				ffi.friendInfo = targetData;
				ffi.findfriendTab = this;

				if(offsetNum < 100) {
					if(offsetNum < 10) {
						go.name = "00" + ((pageNum - 1) * 4 + i).ToString();

					} else
						go.name = "0" + ((pageNum - 1) * 4 + i).ToString();
				} else
					go.name = ((pageNum-1)*4 + i).ToString();

				findFriendItemList.Add(go);
			}

			// Once past twelve rows, the four oldest rows at the front are destroyed.
			if(findFriendItemList.Count > (5 + 4 + 3)) {
				int clearCnt = 4;
				
				for(int i=0;i<clearCnt;i++) {
					GameObject destroyGo = findFriendItemList[0];
					findFriendItemList.Remove(destroyGo);
					GameObject.Destroy(destroyGo);
				}
			}

			grid.GetComponent<UIGrid>().repositionNow = true;
			yield return null;
			findFriendScrollView.ResetPosition();

			yield return new WaitForSeconds(0.5f);

		}

		isMakeScrollViewItem = false;

    }

    /// <summary>
    /// Builds a row for every record at once, with no paging, and repositions immediately.
    /// </summary>
    private void UpdateScrollViewForFindfriend() {	
		foreach(Data_recommendFriend data in dataFindFriendList) {

            GameObject go = (GameObject)Instantiate(PrefabManager.Ins.PF_Item_FindFriend);
            go.transform.parent = grid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            FindFriendItem ffi = go.AddComponent<FindFriendItem>();
            ffi.friendInfo = data;
            ffi.findfriendTab = this;

            findFriendItemList.Add(go);
        }

		grid.GetComponent<UIGrid>().Reposition();
		findFriendScrollView.ResetPosition();
	}

	/// <summary>
	/// Fetches recommended players; on error it still sets the flag, so the waiting loader goes on
	/// with an empty list.
	/// </summary>
	IEnumerator FindFriendDataLoadFromWeb() {

        dataFindFriendList.Clear();

		//player_uid
		string encrypt_player_uid = UserDataManager.Ins.player_uid.ToString();

		string send_url = Define.Ins.serverPath + "page/Friend/getRecommendFriend.aspx";

		WWWForm form = new WWWForm();
		form.AddField( "player_uid", encrypt_player_uid );

		WWW www = new WWW(send_url, form);
		yield return www;

		if(www.error != null) {
			isWebLoadFinish = true;
			yield break;
		}

		string serializeString = Common.Base64Decode( www.text );
		var reader = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>( serializeString );

		// Each entry becomes a Data_recommendFriend; numbers and dates are parsed from their
		// string form, and the nickname is Base64-decoded.
		IList friendList = (IList)reader["RecommendFriend"];

		foreach(IDictionary data in friendList) {
			Data_recommendFriend friend = new Data_recommendFriend();

			friend.player_uid = System.Convert.ToInt32( data["player_uid"].ToString() );
			friend.nick_name = Common.Base64Decode( data["nick_name"].ToString() );
			friend.player_level = System.Convert.ToInt32( data["player_level"].ToString() ); 
			friend.delegatecard = System.Convert.ToInt32( data["delegatecard"].ToString() ); 
			friend.card_level = System.Convert.ToInt32( data["card_level"].ToString() );
			friend.curFriend = System.Convert.ToInt32( data["curFriend"].ToString() );
			friend.maxFriend = System.Convert.ToInt32( data["maxFriend"].ToString() );

			friend.login_time = Convert.ToDateTime(data["login_time"].ToString());

			dataFindFriendList.Add(friend);
		}

		isWebLoadFinish = true;
	}

	/// <summary>
	/// Sends a friend request, then rebuilds the tab from a fresh recommendation load; a network
	/// error only clears the busy flag.
	/// </summary>
	public IEnumerator RequestFriend(int friend_uid, GameObject sendGameObject) {
		isNowRequestFriend = true;
		string encrypt_player_uid = UserDataManager.Ins.player_uid.ToString();
		string encrypt_friend_uid = friend_uid.ToString();

		string send_url = Define.Ins.serverPath + "page/Friend/requestFriend.aspx";

		WWWForm form = new WWWForm();
		form.AddField( "player_uid", encrypt_player_uid );
		form.AddField( "friend_uid", encrypt_friend_uid );

		WWW www = new WWW(send_url, form);
		yield return www;

		if(www.error != null) {
			isNowRequestFriend = false;
			yield break;
		}

		//리턴 파싱

		string serializeString = Common.Base64Decode( www.text );
		var reader = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>( serializeString );
		IList requestReturn = (IList)reader["Result"];
		// The reply's first Result entry carries an RT code.
		int rt = Convert.ToInt32(((IDictionary)requestReturn[0])["RT"]);
	
		//다시 불러오기
		pageNum = 1;

		maxPageNum = (dataFindFriendList.Count - 2) / 4 + 1;

		// Records and rows are cleared before reloading, so LoadDataFromWeb starts from an empty
		// grid.
		dataFindFriendList.Clear();
        foreach(GameObject go in findFriendItemList) {
            GameObject.Destroy(go);
        }
		findFriendItemList.Clear();
		
		// The busy flag is cleared before the reload, so paging can resume once the new list
		// arrives.
		isNowRequestFriend = false;
		yield return StartCoroutine(LoadDataFromWeb());


		// After the reload, the send-request tab's isSendRequestAdd flag is set.
		FriendDataManager.Ins.friendManager.goSendRequest.GetComponent<SendRequestTab>().isSendRequestAdd = true;
	}

	/// <summary>
	/// Plays the click effect on the tab itself each time it is shown.
	/// </summary>
	void OnEnable() {
		StartCoroutine(EffectManager.Ins.ClickButton(this.gameObject));
	}
}
