/*
 * Shows an event shop popup that is loaded from the server. Awake caches the UI children and hides
 * the panel. Start then runs a web request and waits for it to finish, and InitPanel builds one
 * ShapeDungeonPopupItem row per player entry. It also fills in the piece count, the final reward
 * card and the event period, and only then shows the panel. Each row gets ItemBuy as a callback. A
 * purchase posts to the server, replaces the three cached data sets from the reply, shows a
 * message for the returned code and rebuilds every row through ReflashPanel. Both web coroutines
 * overwrite the same three data fields that InitPanel reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Model;
using JsonFx.Json;
using UnityEngine;

public class ShapeDungeonPopup : MonoBehaviour {

	//	팾업 관련
	private UIPanel panel;
	//	DB 로딩
	private bool isWebloadFinish = false;
	/// <summary>
	/// Reference rows, one per reward type, from the server. InitPanel takes the event start and
	/// end dates from element 0, so the list needs at least one row.
	/// </summary>
	private List<ref_shape_dungeon> refShapeDungeonData;
	/// <summary>
	/// One entry per scroll row. Each row subtracts this entry's reward_count from the matching
	/// reference row's day_buy_limit.
	/// </summary>
	private List<player_shape_dungeon> playerShapeDungeonData;
	/// <summary>
	/// Holds a single object. If the reply lists several, the parsing loop keeps the last one.
	/// </summary>
	private player_event_dungeon playerEventDungeonData;
	//	UI
	private UISprite background;
	private UILabel pieceCountLabel;
	private UILabel eventTimeLabel;
	private GameObject goMainRewardCard;
	private GameObject goCardInfoButton;
	private GameObject goCloseButton;
	//	SCROLL 관련
	private UIScrollView scrollView;
	private UIGrid grid;

	private void Awake()
	{
		//	팝업 초기화, 데이터 로딩
		panel = GetComponent<UIPanel>();
		// Each FindChild chain must match the prefab's hierarchy. If a name is missing, FindChild
		// returns null and the chained GetComponent throws during Awake.
		background = transform.FindChild("Background").GetComponent<UISprite>();
		pieceCountLabel = transform.FindChild("ItemList").FindChild("PieceCount")
			.FindChild("CountLabel").GetComponent<UILabel>();
		goMainRewardCard = transform.FindChild("MainCardInfo").FindChild("CardPanel").FindChild("pf_Card").gameObject;
		goCardInfoButton = transform.FindChild("MainCardInfo").FindChild("CardInfoButton").gameObject;
		eventTimeLabel = transform.FindChild("EventTimeLabel").GetComponent<UILabel>();
		goCloseButton = transform.FindChild("CloseButton").gameObject;
		//	SCROLLVIEW
		scrollView = transform.FindChild("ItemList").FindChild("ScrollView").GetComponent<UIScrollView>();
		grid = scrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
		//	최종보상 카드 false
		goMainRewardCard.SetActive(false);
		//	버튼 이벤트 추가
		UIEventListener.Get(goCloseButton).onClick = ClickDestroyButton;
		UIEventListener.Get(goCardInfoButton).onClick = ClickCardInfoButton;
		//	패널 알파값 0
		panel.alpha = 0;
	}

	/// <summary>
	/// Because Start returns IEnumerator, Unity runs it as a coroutine, and it checks the load flag
	/// once per frame.
	/// </summary>
	private IEnumerator Start()
	{
		//	DB 데이터 가져오기
		StartCoroutine(GetPlayerShapeDungeonDataFromWeb());
		// isWebloadFinish is set only after a reply without an error has been fully parsed.
		while (!isWebloadFinish)
			yield return null;
		//	UI 갱신
		InitPanel();
	}

	/// <summary>
	/// 패널 초기화
	/// </summary>
	private void InitPanel()
	{
		//	물건 갯수만큼 루프
		for (int i = 0; i < playerShapeDungeonData.Count; i++)
		{
			//	아이템 정보
			player_shape_dungeon ItemInfo = playerShapeDungeonData[i];
			//	스크롤 칸 추가
			GameObject temp = NGUITools.AddChild(grid.gameObject, PrefabManager.Ins.PF_ShapeDungenItem);
			//	아이템 초기화
			ShapeDungeonPopupItem tShapeItem = temp.AddComponent<ShapeDungeonPopupItem>();
			// The row keeps ItemBuy and calls it with a reward type, which starts CoItemBuy on
			// this popup.
			tShapeItem.InitPanelItem(refShapeDungeonData, ItemInfo, playerEventDungeonData, ItemBuy);
		}
		//	가지고 있는 조각 갯수 갱신
		StringBuilder sb = new StringBuilder();
		// For example, a current_count of 15 is shown as "X15".
		pieceCountLabel.text = sb.Append("X").Append(playerEventDungeonData.current_count).ToString();
		//	최종보상 카드 활성화 및 데이터 초기화
		goMainRewardCard.SetActive(true);
		// Single throws if no card, or more than one card, has final_reward_id.
		ref_card refCardInfo = InitGameManager.Ins.data_ref_card_list.Single(x => x.card_id == playerEventDungeonData.final_reward_id);
		goMainRewardCard.AddComponent<CardFrontInfoCtr>().UpdateCardInfo(refCardInfo, 1);
		//	이벤트 기간 표시
		eventTimeLabel.text = "진행 기간 : [FFFE00]" + refShapeDungeonData[0].startDate.ToString("yyyy년 M월 d일 HH:mm")
			+ " ~ " + refShapeDungeonData[0].endDate.ToString("yyyy년 M월 d일 HH:mm");
		//	스크롤 갱신
		grid.repositionNow = true;
		// After the grid lays out the new rows, the scroll view is reset to fit them.
		grid.onReposition = scrollView.ResetPosition;
		//	배경화면
		StartCoroutine(SceneManager.Ins.LoadSpriteBG(27, "Event", "event_main_shape", background));
		//	패널 알파값 1
		panel.alpha = 1;
	}

	/// <summary>
	/// DB 데이터 가져오기
	/// </summary>
	private IEnumerator GetPlayerShapeDungeonDataFromWeb()
	{
		//	서버에 보낼 현재 시간
		DateTime sendTime = DateTime.UtcNow;
		//	보낼 데이터 암호화(현재 시간, 고유 번호)
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		// The uid is encrypted with sendTime passed in as well. That is the same instant whose
		// encrypted text is sent as "st".
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		//	웹 보낼 url
		string send_url = Define.Ins.serverPath + "page/Event/getShapeDungeonInfo.aspx";
		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("pu", encrypt_player_uid);
		WWW www = new WWW(send_url, form);
		// Yielding the WWW suspends the coroutine until the request completes.
		yield return www;
		//	정상 처리되면 
		if (www.error == null)
		{
			//	받은 String을 Base64 디코딩
			string serializeString = Common.Base64Decode(www.text);

			// 디코딩한 String을 Dict로 변환
			Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

			//	데이터 받기
			//	던전 공통 정보
			IList ListTabApply = reader["ref_shape_dungeon"] as IList;
			refShapeDungeonData = new List<ref_shape_dungeon>();
			int count = ListTabApply.Count;
			for (int i = 0; i < count; i++)
			{
				IDictionary data = ListTabApply[i] as IDictionary;
				ref_shape_dungeon rsd = new ref_shape_dungeon();
				// Every value goes through ToString before Convert, so numbers and numeric strings
				// both parse. A non-numeric string throws FormatException.
				rsd.reward_type = Convert.ToInt32(data["reward_type"].ToString());
				rsd.reward_name = data["reward_name"].ToString();
				rsd.reward_id = Convert.ToInt32(data["reward_id"].ToString());
				rsd.reward_amount = Convert.ToInt32(data["reward_amount"].ToString());
				rsd.price = Convert.ToInt32(data["price"].ToString());
				rsd.day_buy_limit = Convert.ToInt32(data["day_buy_limit"].ToString());
				// Convert.ToDateTime parses the text with the current culture's date format.
				rsd.startDate = Convert.ToDateTime(data["startDate"].ToString());
				rsd.endDate = Convert.ToDateTime(data["endDate"].ToString());
				refShapeDungeonData.Add(rsd);
			}
			//	유저 조한 정보
			ListTabApply = reader["player_shape_dungeon"] as IList;
			playerShapeDungeonData = new List<player_shape_dungeon>();
			count = ListTabApply.Count;
			for (int i = 0; i < count; i++)
			{
				IDictionary data = ListTabApply[i] as IDictionary;
				player_shape_dungeon psd = new player_shape_dungeon();
				psd.player_uid = Convert.ToInt32(data["player_uid"].ToString());
				psd.reward_type = Convert.ToInt32(data["reward_type"].ToString());
				psd.reward_count = Convert.ToInt32(data["reward_count"].ToString());
				psd.buy_date = Convert.ToDateTime(data["buy_date"].ToString());
				playerShapeDungeonData.Add(psd);
			}
			// If this array is empty, playerEventDungeonData keeps its earlier value, which is
			// null on the first load.
			ListTabApply = reader["player_event_dungeon"] as IList;
			count = ListTabApply.Count;
			for (int i = 0; i < count; i++)
			{
				IDictionary data = ListTabApply[i] as IDictionary;
				player_event_dungeon ped = new player_event_dungeon();
				ped.player_uid = Convert.ToInt32(data["player_uid"].ToString());
				ped.dungeon_type = Convert.ToInt32(data["dungeon_type"].ToString());
				ped.final_reward_id = Convert.ToInt32(data["final_reward_id"].ToString());
				ped.target_count = Convert.ToInt32(data["target_count"].ToString());
				ped.current_count = Convert.ToInt32(data["current_count"].ToString());
				ped.startDate = Convert.ToDateTime(data["startDate"].ToString());
				playerEventDungeonData = ped;
			}
			//	로딩 끝
			isWebloadFinish = true;
		}
	}

	/// <summary>
	/// 최종 보상 카드 정보 보기
	/// </summary>
	/// <param name="go"></param>
	private void ClickCardInfoButton(GameObject go)
	{
		// The collider is switched off while the popup is built and back on at the end of this
		// same call.
		go.GetComponent<Collider>().enabled = false;
		//	효과음
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		//	카드 상세 정보 팝업 생성
		GameObject popup = Instantiate(PrefabManager.Ins.PF_CardCollectionCardInfo_Popup) as GameObject;
		// The popup is parented under topPanel with zero local position and unit scale, so it sits
		// at the panel's origin at its own size.
		popup.transform.parent = SceneManager.Ins.topPanel.transform;
		popup.transform.localPosition = Vector3.zero;
		popup.transform.localScale = Vector3.one;
		// This is the same lookup InitPanel uses, so it throws in the same cases.
		ref_card refCardInfo = InitGameManager.Ins.data_ref_card_list.Single(x => x.card_id == playerEventDungeonData.final_reward_id);
		popup.AddComponent<CardCollectionCardInfoPopup_Ctr>().Init_CardInfoPopup(refCardInfo);
		go.GetComponent<Collider>().enabled = true;
	}

	/// <summary>
	/// 팝업 없애기
	/// </summary>
	/// <param name="go"></param>
	private void ClickDestroyButton(GameObject go)
	{
		//	효과음
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		// Destroying the GameObject also stops any coroutines still running on this component.
		Destroy(gameObject);
	}

	//	아이템 구입시
	private void ItemBuy(int aRewradType)
	{
		// The coroutine runs on this popup rather than on the row that raised the click.
		StartCoroutine(CoItemBuy(aRewradType));
	}

	/// <summary>
	/// 서버에 아이템 구입시 서버에 외부에 반영
	/// </summary>
	private IEnumerator CoItemBuy(int aRewradType)
	{
		// The wait sprite is turned off once the server answers or the request fails.
		SceneManager.Ins.WaitSpr_On_Off(true);
		//	서버에 보낼 현재 시간
		DateTime sendTime = DateTime.UtcNow;
		//	보낼 데이터 암호화(현재 시간, 고유 번호)
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		// The reward type is encrypted with the same sendTime and posted as "rt" next to "st" and
		// "pu".
		string encrypt_reward_type = Common.EncryptString_AES(aRewradType.ToString(), sendTime);
		//	웹 보낼 url
		string send_url = Define.Ins.serverPath + "page/Event/getShapeDungeonItemBuy.aspx";
		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("pu", encrypt_player_uid);
		form.AddField("rt", encrypt_reward_type);
		WWW www = new WWW(send_url, form);
		yield return www;
		//	정상 처리되면 
		if (www.error == null)
		{
			//	받은 String을 Base64 디코딩
			string serializeString = Common.Base64Decode(www.text);

			// 디코딩한 String을 Dict로 변환
			Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

			//	데이터 받기
			//	던전 공통 정보
			IList ListTabApply = reader["ref_shape_dungeon"] as IList;
			// The purchase reply carries the same three data sets as the info request, so all
			// cached data is replaced before the rows are rebuilt.
			refShapeDungeonData = new List<ref_shape_dungeon>();
			int count = ListTabApply.Count;
			for (int i = 0; i < count; i++)
			{
				IDictionary data = ListTabApply[i] as IDictionary;
				ref_shape_dungeon rsd = new ref_shape_dungeon();
				rsd.reward_type = Convert.ToInt32(data["reward_type"].ToString());
				rsd.reward_name = data["reward_name"].ToString();
				rsd.reward_id = Convert.ToInt32(data["reward_id"].ToString());
				rsd.reward_amount = Convert.ToInt32(data["reward_amount"].ToString());
				rsd.price = Convert.ToInt32(data["price"].ToString());
				rsd.day_buy_limit = Convert.ToInt32(data["day_buy_limit"].ToString());
				rsd.startDate = Convert.ToDateTime(data["startDate"].ToString());
				rsd.endDate = Convert.ToDateTime(data["endDate"].ToString());
				refShapeDungeonData.Add(rsd);
			}
			//	유저 조한 정보
			ListTabApply = reader["player_shape_dungeon"] as IList;
			playerShapeDungeonData = new List<player_shape_dungeon>();
			count = ListTabApply.Count;
			for (int i = 0; i < count; i++)
			{
				IDictionary data = ListTabApply[i] as IDictionary;
				player_shape_dungeon psd = new player_shape_dungeon();
				psd.player_uid = Convert.ToInt32(data["player_uid"].ToString());
				psd.reward_type = Convert.ToInt32(data["reward_type"].ToString());
				psd.reward_count = Convert.ToInt32(data["reward_count"].ToString());
				psd.buy_date = Convert.ToDateTime(data["buy_date"].ToString());
				playerShapeDungeonData.Add(psd);
			}
			ListTabApply = reader["player_event_dungeon"] as IList;
			count = ListTabApply.Count;
			for (int i = 0; i < count; i++)
			{
				IDictionary data = ListTabApply[i] as IDictionary;
				player_event_dungeon ped = new player_event_dungeon();
				ped.player_uid = Convert.ToInt32(data["player_uid"].ToString());
				ped.dungeon_type = Convert.ToInt32(data["dungeon_type"].ToString());
				ped.final_reward_id = Convert.ToInt32(data["final_reward_id"].ToString());
				ped.target_count = Convert.ToInt32(data["target_count"].ToString());
				ped.current_count = Convert.ToInt32(data["current_count"].ToString());
				ped.startDate = Convert.ToDateTime(data["startDate"].ToString());
				playerEventDungeonData = ped;
			}
			//	리턴
			IList ListRT = reader["RT"] as IList;
			int rt = 0;
			count = ListRT.Count;
			for (int i = 0; i < count; i++)
			{
				IDictionary data = ListRT[i] as IDictionary;
				rt = Convert.ToInt32(data["rt"].ToString());
			}
			//	서버에서 건너온 리턴값에 대한 메시지
			switch (rt)
			{
				case -1:
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.SHAPE_DUNGEON_ITEM_BUY_FAIL1, null);
					break;
				case -2:
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.SHAPE_DUNGEON_ITEM_BUY_FAIL2, null);
					break;
				case -3:
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.SHAPE_DUNGEON_ITEM_BUY_FAIL3, null);
					break;
				case -4:
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.SHAPE_DUNGEON_ITEM_BUY_FAIL4, null);
					break;
				// 정상 처리
				case 1:
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.SHAPE_DUNGEON_ITEM_BUY_SUCCESS, null);
					break;
			}
			//	로딩 끝
			ReflashPanel();
			SceneManager.Ins.WaitSpr_On_Off(false);
		}
		else
		{
			// On a network error the wait sprite is turned off first and the error text is shown.
			// The cached data is left unchanged.
			SceneManager.Ins.WaitSpr_On_Off(false);
			PopUpManager.Instance.displayerPopup_ReadyToTouch(www.error, null);
		}
	}

	/// <summary>
	/// 패널 다시 갱신
	/// </summary>
	private void ReflashPanel()
	{
		// Destroy takes effect at the end of the frame, so childCount does not shrink inside this
		// loop and every old row is visited.
		for (int i = 0; i < grid.transform.childCount; i++)
		{
			Transform child = grid.transform.GetChild(i);
			Destroy(child.gameObject);
		}
		// InitPanel then adds fresh rows built from the data CoItemBuy just replaced.
		InitPanel();
	}
}
