/*
 * Lists the friend requests the player has sent, loaded from the server, in a scroll view holding
 * at most three pages of four items. Start waits for the load and builds the first page. Dragging
 * past an edge then adds the previous or next page through CoUpdateScrollView and trims the far
 * end, with isMakeScrollViewItem and isWebLoadFinish gating this. Cancelling a request, or
 * re-enabling the tab with isSendRequestAdd set, destroys all items and reloads from page 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using JsonFx.Json;
using Model;

public class SendRequestTab : MonoBehaviour {

	UIScrollView sendRequestScrollView;
	GameObject	grid;


	/// <summary>
	/// Cleared at the end of LoadDataFromWeb; while true, OnEnable never triggers a refresh.
	/// </summary>
	bool		isFirst				=	true;
	
	/// <summary>
	/// One-based number of the page at the bottom of the shown window; once three pages are shown,
	/// the window covers pages pageNum-2 to pageNum.
	/// </summary>
	int			pageNum				=	1;

	List<Data_FriendRequest_me>			 dataSendRequestList			=	new List<Data_FriendRequest_me>();
	List<GameObject>					sendRequestItemList				=	new List<GameObject>();
	
	/// <summary>
	/// True while CoUpdateScrollView runs, including its trailing half-second wait, so drags add no
	/// page meanwhile.
	/// </summary>
	bool		isMakeScrollViewItem	=	false;
	public bool isSendRequestAdd		=	false;

	public bool isWebLoadFinish = false;
	public bool isNowSendRequestCancel = false;
	public bool isNowSendMessage = false;

	/// <summary>
	/// Count of four-item pages, that is, the entry count divided by four and rounded up: 9 entries
	/// give (8*0.25 → 2) + 1 = 3.
	/// </summary>
	int maxPageNum = 0;

	void Awake()
	{
		sendRequestScrollView = transform.FindChild("MainPanel").FindChild("ScrollView").GetComponent<UIScrollView>();
		grid = sendRequestScrollView.transform.FindChild("Grid").gameObject;
	}

	// Use this for initialization
	IEnumerator Start ()
	{
		yield return StartCoroutine(LoadDataFromWeb());
	}

	void Update()
	{
		// OnDragFinished is called every frame while the view is being dragged, not only when a
		// drag ends. The flags keep it from firing before data exists or during a rebuild.
		if(sendRequestScrollView.isDragging && !isMakeScrollViewItem && isWebLoadFinish)
			OnDragFinished();
	}

	/// <summary>
	/// Polls isWebLoadFinish each frame. The flag is also set on a network error, so an error leads
	/// to building from an empty list, which creates no items.
	/// </summary>
	IEnumerator LoadDataFromWeb()
	{
		StartCoroutine(SendRequestDataLoadFromWeb());

		while(!isWebLoadFinish)
		{
			yield return null;
		}

		sendRequestScrollView.contentPivot = UIWidget.Pivot.Top;
		
		UpdateScrollView(false);
		
		isFirst = false;

	}

	void OnDragFinished()
	{
		int sendCnt = dataSendRequestList.Count;
		// With fewer than four entries everything fits on the first page, so no paging happens.
		if (isMakeScrollViewItem || sendCnt <4) {
			return;
		}
		
		//Scroll View 중앙 고정
		sendRequestScrollView.contentPivot = UIWidget.Pivot.Center;
		maxPageNum = (int)((dataSendRequestList.Count-1) * 0.25f) + 1;
		
		//현재 Scroll View의 bounds의 위치를 구해온다.
		Vector3 dst	= sendRequestScrollView.panel.CalculateConstrainOffset(sendRequestScrollView.bounds.min, sendRequestScrollView.bounds.max);
		// The sign of the offset needed to bring the content back inside the panel picks the
		// direction. Positive is handled as the top edge (previous page), negative as the bottom
		// edge (next page), and zero does nothing.
		if(dst.y > 0.0f)
		{
			// At pageNum 3 or less the window already starts at page 1. From 4 upward, pageNum
			// drops by one and the page above is built; for example, 4 → 3 builds entries 0-3.
			if(pageNum < 4)
			{
				return;
			}
			
			pageNum--;
			
			//이전 Page 아이템들 생성, 가장 아랫쪽 4개는 파괴
			UpdateScrollView(true);
		}
		else if(dst.y < 0.0f)
		{
			if(maxPageNum > pageNum)
			{
				pageNum++;
			}
			//이미 가장 하단에 있기 때문에 그냥 종료
			else
			{
				return;
			} 
			
			//다음 Page 아이템들 생성, 가장 윗쪽 4개는 파괴
			UpdateScrollView(false);
		}
	}	
		
	
	//Scroll View 업데이트
	public void UpdateScrollView(bool isTop)
	{
		StartCoroutine(CoUpdateScrollView(isTop));
	}

	/// <summary>
	/// Builds one page of four items and keeps the list in display order. With isTop it builds the
	/// page above, inserting each item at index i so the four stay ascending, then drops items from
	/// the end until 12 remain. Otherwise it appends page pageNum and removes the first four once
	/// more than 12 exist. For example, with 13 entries, appending page 4 adds one item (13 total),
	/// four leave from the top, and nine remain.
	/// </summary>
	IEnumerator CoUpdateScrollView(bool isTop)
	{
		isMakeScrollViewItem	=	true;
		
		yield return null;
		
		if(isTop)
		{
			for(int i=0; i<4; i++)
			{
				int offsetNum = (pageNum-3)*4+i;
				
				Data_FriendRequest_me targetData = dataSendRequestList[offsetNum];
				
				//instantiate
				GameObject	go		=	Instantiate(PrefabManager.Ins.PF_Item_SendRequest) as GameObject;
				go.transform.parent 		=	grid.transform;
				go.transform.localScale 	=	Vector3.one;
				go.transform.localPosition 	=	Vector3.zero;
				
				SendRequestItem sri = go.AddComponent<SendRequestItem>();
				sri.friendInfo = targetData;
				sri.sendRequestTab = this;
				// Names are zero-padded to three digits (7 → "007", 42 → "042", 130 → "130"), so
				// their string order matches entry order up to 999.
				if(offsetNum < 100){
					//10의 자리, 1의 자리 체크
					if(offsetNum < 10){
						go.name = "00" + ((pageNum-3)*4+i).ToString();
					}else{
						go.name = "0" + ((pageNum-3)*4+i).ToString();
					}
				}else{
					go.name = "" + ((pageNum-3)*4+i).ToString();
				}
				sendRequestItemList.Insert(i, go);
			}
			//Grid Position Reset
			
			
			if(sendRequestItemList.Count > 12)
			{
				int clearCnt = sendRequestItemList.Count - 12;
				for(int i=0; i<clearCnt; i++)
				{
					GameObject destroyGo = sendRequestItemList[sendRequestItemList.Count-1];
					sendRequestItemList.Remove(destroyGo);
					Destroy(destroyGo);
				}
			}

			grid.GetComponent<UIGrid>().Reposition();

			//한프레임 쉬어준다
			yield return null;
			
			sendRequestScrollView.ResetPosition();
			
			// The half-second wait keeps isMakeScrollViewItem true, so a drag still in progress
			// does not immediately request another page.
			yield return new WaitForSeconds(0.5f);
		}
		else
		{
			for(int i=0; i<4; i++)
			{
				int offsetNum = (pageNum-1)*4+i;
				
				// The last page may hold fewer than four entries, so building stops at the end of
				// the data.
				if(offsetNum >= dataSendRequestList.Count)
					break;
					
				Data_FriendRequest_me targetData = dataSendRequestList[offsetNum];
				
				//instantiate
				GameObject	go		=	Instantiate(PrefabManager.Ins.PF_Item_SendRequest) as GameObject;
				go.transform.parent 		=	grid.transform;
				go.transform.localScale 	=	Vector3.one;
				go.transform.localPosition 	=	Vector3.zero;
				
				SendRequestItem sri = go.AddComponent<SendRequestItem>();
				sri.friendInfo = targetData;
				sri.sendRequestTab = this;
				if(offsetNum < 100)
				{
					if(offsetNum < 10)
					{
						go.name = "00" + ((pageNum-1)*4+i).ToString();
					}					
					else
					{
						go.name = "0" + ((pageNum-1)*4+i).ToString();
					}
				}
				else
				{
					go.name = "" + ((pageNum-1)*4+i).ToString();
				}
				
				sendRequestItemList.Add(go);
			}

			//Grid Position Reset
			
			
			if(sendRequestItemList.Count > 12)
			{
				int clearCnt = 4;
				for(int i=0; i<clearCnt; i++)
				{
					GameObject destroyGo = sendRequestItemList[0];
					sendRequestItemList.Remove(destroyGo);
					Destroy(destroyGo);
				}
			}
			
			grid.GetComponent<UIGrid>().Reposition();
			
			//한프레임 쉬어준다
			yield return null;
			
			sendRequestScrollView.ResetPosition();
			
			yield return new WaitForSeconds(0.5f);
		}

		isMakeScrollViewItem	=	false;
	}
	
	/// <summary>
	/// Creates one item for every loaded entry at once, with no paging, naming or window limit.
	/// </summary>
	void UpdateScrollViewForSendRequest()
	{
		foreach(var temp in dataSendRequestList)
		{
			//instantiate
			GameObject	go		=	Instantiate(PrefabManager.Ins.PF_Item_SendRequest) as GameObject;
			go.transform.parent 		=	grid.transform;
			go.transform.localScale 	=	Vector3.one;
			go.transform.localPosition 	=	Vector3.zero;

			SendRequestItem sri = go.AddComponent<SendRequestItem>();
			sri.friendInfo = temp;
			sri.sendRequestTab = this;
			
			sendRequestItemList.Add(go);
		}
		
		//Grid Position Reset
		grid.GetComponent<UIGrid>().Reposition();
		
		sendRequestScrollView.ResetPosition();
	}

	/// <summary>
	/// Posts sender uid, friend uid, text and send time, each encrypted by
	/// Common.EncryptString_AES; the last three calls also receive the same UTC send time.
	/// isNowSendMessage is cleared on every exit. A network error ends the call silently, rt 1 only
	/// logs, and rt 0 shows the bad-word popup.
	/// </summary>
	public IEnumerator SendMessageToFriend(int friend_uid , string sendText)
	{
		isNowSendMessage = true;

		yield return null;
		
		System.DateTime sendTime = System.DateTime.UtcNow;

		string	encryptTime		= 	Common.EncryptString_AES(sendTime.ToString());
		string	encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(),sendTime);
		string	encrypt_friend_uid = Common.EncryptString_AES(friend_uid.ToString(),sendTime);
		string	encrypt_send_text = Common.EncryptString_AES(sendText,sendTime);
		string	send_url		= 	Define.Ins.serverPath + "page/Friend/sendFriendMessage.aspx";
		
		WWWForm form	=	new WWWForm();
		form.AddField("pu", encrypt_player_uid);
		form.AddField("ru", encrypt_friend_uid);
		form.AddField("cont", encrypt_send_text);
		form.AddField("st", encryptTime);
		
		WWW	www	=	new WWW(send_url, form);

		yield return www;
		
		if(www.error != null)
		{
			isNowSendMessage = false;
			yield break;
		}
		
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		
		int rt = Convert.ToInt32(reader["rt"].ToString());
		
		if(rt == 1) // 성공했다는 뜻이겠찌ㅡ
		{
			print("_______________________________메세지 보내기가 성공했습니다..!");
		}
		if(rt == 0)
		{	
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.FRIEND_BAD_WORD_INPUT, null);
		}
		
		isNowSendMessage = false;
	}
	
	/// <summary>
	/// Clears the list and the finish flag first so that pollers wait for fresh data. It then posts
	/// the player uid as plain text and parses SendRequestFriendList, Base64-decoding the nickname
	/// and request time.
	/// </summary>
	IEnumerator SendRequestDataLoadFromWeb()
	{
		dataSendRequestList.Clear();
		
		isWebLoadFinish = false;

		int player_uid = UserDataManager.Ins.player_uid;
		
		string	encrypt_player_uid		= 	player_uid.ToString();
		string	send_url		= 	Define.Ins.serverPath + "page/Friend/getSendFriendRequestList.aspx";
		
		WWWForm form	=	new WWWForm();
		form.AddField("player_uid", encrypt_player_uid);

		WWW	www	=	new WWW(send_url, form);

		yield return www;
		
		if(www.error != null)
		{
			isWebLoadFinish = true;
			yield break;
		}
		
		
		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		IList sendRequestFriendList = (IList)reader["SendRequestFriendList"];
		
		foreach (IDictionary data in sendRequestFriendList)
		{
			Data_FriendRequest_me friend = new Data_FriendRequest_me();

			friend.player_uid 					= Convert.ToInt32(data["player_uid"].ToString());
			friend.nick_name 						= Common.Base64Decode(data["nick_name"].ToString());
			friend.player_level 					= Convert.ToInt32(data["player_level"].ToString());
			friend.delegatecard 					= Convert.ToInt32(data["delegatecard"].ToString());
			friend.card_level 					= Convert.ToInt32(data["card_level"].ToString());
			friend.curFriend 						= Convert.ToInt32(data["curFriend"].ToString());
			friend.maxFriend 						= Convert.ToInt32(data["maxFriend"].ToString());
			friend.request_time 		 	  		= Common.Base64Decode(data["request_time"].ToString());
			
			dataSendRequestList.Add(friend);
		}

		isWebLoadFinish = true;

	}

	/// <summary>
	/// Cancels the sent request to friend_uid and reads RT from the first result row; 0 and 1 are
	/// only logged. Whatever RT is, it then resets to page 1, destroys every item and reloads,
	/// keeping isNowSendRequestCancel true until the reload has its data.
	/// </summary>
	public IEnumerator RequestCancel(int friend_uid , GameObject sendGameObject)
	{
		isNowSendRequestCancel = true;

		yield return null;
	
		print("삭제할 친구 id = " + friend_uid);
	
		string	encrypt_player_uid = UserDataManager.Ins.player_uid.ToString();
		string	encrypt_target_uid = friend_uid.ToString();

		string send_url = Define.Ins.serverPath + "page/Friend/requestFriendCancel.aspx";
	
		WWWForm form	=	new WWWForm();
		form.AddField("player_uid", encrypt_player_uid);
		form.AddField("target_uid", encrypt_target_uid);

		WWW	www	=	new WWW(send_url, form);

		yield return www;
		if(www.error != null)
		{
			isNowSendRequestCancel = false;
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		var reader = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		IList requestReturn = (IList)reader["result"];
		
		int rt = Convert.ToInt32(((IDictionary)requestReturn[0])["RT"]);
		
		switch(rt)
		{
			case 0:
				print("정상적으로 취소가 되었다.");
				break;
			case 1:
				print("이미 친구인 상태");
				break;
		}

		pageNum = 1;

		// Page count for one fewer entry, taken from the count before clearing: 9 entries give
		// (7*0.25 → 1) + 1 = 2 pages for the remaining 8.
		maxPageNum = (int)((dataSendRequestList.Count-2) * 0.25f) + 1;

		dataSendRequestList.Clear();

		foreach(GameObject go in sendRequestItemList)
		{
			Destroy(go);
		}
		sendRequestItemList.Clear();
		yield return StartCoroutine(LoadDataFromWeb());

		isNowSendRequestCancel = false;
	}

	/// <summary>
	/// pageNum returns to 1 before the fetch so the first page is rebuilt; isSendRequestAdd is
	/// cleared only once the data has arrived.
	/// </summary>
	IEnumerator RefrashSendRequestList()
	{
		pageNum = 1;

		StartCoroutine(SendRequestDataLoadFromWeb());

		while(!isWebLoadFinish)
		{
			yield return null;
		}
		
		sendRequestScrollView.contentPivot = UIWidget.Pivot.Top;
		
		UpdateScrollView(false);
		
		
		sendRequestScrollView.ResetPosition();
		
		isSendRequestAdd = false;
	}

	/// <summary>
	/// If isSendRequestAdd was set while the tab was hidden and the first load is done, the items
	/// are destroyed and the list reloads. isWebLoadFinish is cleared first so that Update cannot
	/// page against stale data in the meantime.
	/// </summary>
	void OnEnable()
	{
		StartCoroutine(EffectManager.Ins.ClickButton(gameObject));

		if(isSendRequestAdd && !isFirst)
		{
			isWebLoadFinish = false;

			foreach(GameObject go in sendRequestItemList)
			{
				Destroy(go);
			}
			sendRequestItemList.Clear();
			
			print("리스트를 업데이트 합니다");
			StartCoroutine(RefrashSendRequestList());
		}
		else
		{
			isSendRequestAdd = false;
		}
	}

}
