/*
 * Shows a guild's activity history in an NGUI scroll view and reloads it each time the object is
 * enabled. OnEnable starts StartGuildHistory, which keeps calling GetGuildHistory until a fetch
 * succeeds. GetGuildHistory posts the encrypted time and guild uid, decodes the Base64 JSON reply
 * and fills guildHistoryList newest first. UpdateGuildHistoryScrollView then rebuilds the grid
 * rows and sets how dragging behaves.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using System.Linq;

public class GuildHistory : MonoBehaviour {

	private List<Model.player_guild_history> guildHistoryList;
	private UIScrollView scrollView;
	private UIGrid grid;
	
	/// <summary>
	/// Shared by the fetch and the retry loop: it is cleared on enable and at the start of every
	/// fetch, and set only after the list is fully parsed.
	/// </summary>
	private bool isGuildHistoryDataLoad;

	// Use this for initialization
	void Awake() {	
		scrollView = transform.FindChild("ScrollViewPanel").GetComponent<UIScrollView>();
		grid = scrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
	}
	
	// 길드 히스토리를 불러온다.
	private IEnumerator StartGuildHistory() {
		while(!isGuildHistoryDataLoad) {
			yield return StartCoroutine(GetGuildHistory());
			if(!isGuildHistoryDataLoad) {
				// A failed attempt shows the wait sprite and pauses 1.5 seconds before trying
				// again.
				SceneManager.Ins.WaitSpr_On_Off(true);
				yield return new WaitForSeconds(1.5f);
			} else {
				SceneManager.Ins.WaitSpr_On_Off(false);
			}
		}
		
		UpdateGuildHistoryScrollView();
	}
	
	void OnEnable() {
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		isGuildHistoryDataLoad = false;
		StartCoroutine(StartGuildHistory());
	}
	
	private void UpdateGuildHistoryScrollView() {
		// 우선 초기화.
		for (int i = 0; i < grid.transform.childCount; ++i)
		{
			Destroy(grid.transform.GetChild(i).gameObject);
		}
		
		// 길드 히스토리 정보를 토대로 스크롤 뷰 리스트를 추가해준다.		
		for (int i = 0; i < guildHistoryList.Count; i++) {
			Model.player_guild_history player_guild_history = guildHistoryList[i];
			
			GameObject scrollViewItem = Instantiate(GuildPrefabManager.Ins.guildHistoryItem) as GameObject;
			// The prefab is parented first, then given a zero local position and unit scale, so it
			// sits in the grid's space until the grid lays it out.
			scrollViewItem.transform.parent = grid.transform;
			scrollViewItem.transform.localPosition = Vector3.zero;
			scrollViewItem.transform.localScale = Vector3.one;
			scrollViewItem.AddComponent<GuildHistoryItem>().playerGuildHistory = player_guild_history;		
		}
		
		// With fewer than 4 rows, momentum is off and a drag snaps back through ResetPosition, so
		// a 3-entry list stays in place.
		if(guildHistoryList.Count < 4){
			scrollView.momentumAmount = 0;
			scrollView.dragEffect = UIScrollView.DragEffect.None;
			scrollView.onDragFinished = scrollView.ResetPosition;
		}else{
			scrollView.momentumAmount = 35;
			scrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
			scrollView.onDragFinished = null;
		}
		SetScrollViewReposition();
	}		
	
	private void SetScrollViewReposition() {		
		grid.repositionNow = true;
		// ResetPosition runs after the grid's layout, so the scroll bounds match the new rows.
		grid.onReposition = scrollView.ResetPosition;
	}	
	
	// 길드 히스토리 정보 가져오기
	private IEnumerator GetGuildHistory() {
		isGuildHistoryDataLoad = false;
		
		DateTime sendTime = DateTime.UtcNow;
		// The same sendTime is also passed when encrypting the guild uid.
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_guild_uid = Common.EncryptString_AES(GuildDataManager.Ins.guild_uid.ToString(), sendTime);
		
		string send_url = Define.Ins.serverPath + "page/Guild/guildHistory.aspx";
		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("gu", encrypt_guild_uid);
		WWW www = new WWW(send_url, form);
		yield return www;
		
		// The flag stays false here, so StartGuildHistory waits and tries again.
		if(www.error != null) // 문제 발생.
			yield break;
		
		string serializeString = Common.Base64Decode(www.text);
		
		var reader = JsonReader.Deserialize<Dictionary<string,object>>(serializeString);
		
		IList player_guild_list = reader ["player_guild_history"] as IList;
		guildHistoryList = new List<Model.player_guild_history>();
		for(int i=0;i<player_guild_list.Count; i++) {
			Model.player_guild_history pgh = new Model.player_guild_history();
			IDictionary tmpData = player_guild_list[i] as IDictionary;
						
			pgh.guild_id = Convert.ToInt32(tmpData["guild_id"].ToString());
			pgh.event_id = Convert.ToInt32(tmpData["event_id"].ToString());
			pgh.target_player_uid = Convert.ToInt32(tmpData["target_player_uid"].ToString());
			pgh.target_player_name = tmpData["target_player_name"].ToString();
			pgh.event_count = Convert.ToInt32(tmpData["event_count"].ToString());
			pgh.event_time = Convert.ToDateTime(tmpData["event_time"].ToString());
			
			guildHistoryList.Add(pgh);
		}
		
		// Descending event_time puts the newest event first in the grid.
		guildHistoryList = guildHistoryList.OrderByDescending(x => x.event_time).ToList();
		// This is set last, so the list is complete before the scroll view is built.
		isGuildHistoryDataLoad = true;
	}
}
