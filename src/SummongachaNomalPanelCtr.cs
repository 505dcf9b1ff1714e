/*
 * Drives the weekly rotation panel of the normal summon gacha, for either the legend or the hero
 * type. InitPanel picks the week's entries from SummongachaDataManager (gacha_type 1 for legend, 2
 * otherwise), resolves each to a ref_card and reads the matching piece count. Start waits for
 * that, then UpdatePanel fills the card slots, the cost label, the button state and the countdown.
 * CardRotationCalculator then sleeps until the end of Sunday on the device clock and calls
 * UpdateCardListForWeekOver, which advances the shared week number, refills the slots and restarts
 * the timer. The two buttons open the rotation preview and the try popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;
using Model;


/// <summary>
/// 소환가챠 노말 패널 컨트롤.
/// </summary>
public class SummongachaNomalPanelCtr : MonoBehaviour
{
	bool isReady = false;
	
	/// <summary>
	/// Filled in Awake in the child order of RotationCardList, so slot i shows targetCardList[i].
	/// </summary>
	List<GameObject> goCardList = new List<GameObject>();
	List<ref_card> targetCardList;
	
	SUMMONGACHA_TYPE summonGachaType;
	
	int currentPiece;
	
	UILabel nextTimeLabel;
	UILabel currentPieceCountLabel;
	
	GameObject goGachaButton;
	GameObject goShowRotationButton;
	
	void Awake ()
	{
		nextTimeLabel = transform.FindChild("RenewInfo").FindChild("RemainTimeLabel").GetComponent<UILabel>();
		
		Transform cardList = transform.FindChild("RotationCardList");
		
		for (int i = 0; i < cardList.childCount; i ++)
		{
			GameObject goCard = cardList.GetChild(i).FindChild("pf_CardMini").gameObject;
			
			goCardList.Add (goCard);
		}
		
		goGachaButton = transform.FindChild("GachaButton").gameObject;
		currentPieceCountLabel = goGachaButton.transform.FindChild("Label").GetComponent<UILabel>();
		
		goShowRotationButton = transform.FindChild("ShowRotationButton").gameObject;
		UIEventListener.Get (goShowRotationButton).onClick = ClickRotationButton;
		UIEventListener.Get (goGachaButton).onClick = ClickGachaButton;
	}
	
	/// <summary>
	/// Start runs after Awake, so UpdatePanel is held back until InitPanel has filled
	/// targetCardList and currentPiece; without the wait it would read a null list.
	/// </summary>
	IEnumerator Start ()
	{
		while (! isReady)
		{
			yield return null;
		}
		
		UpdatePanel ();
	}
	
	public void InitPanel (SUMMONGACHA_TYPE aGachaType)
	{
		summonGachaType = aGachaType;
		
		// LEGEND maps to gacha_type 1 and to the legend week and piece count; every other type
		// maps to gacha_type 2 and to the hero ones.
		if (aGachaType == SUMMONGACHA_TYPE.LEGEND)
		{
			int currentWeek = SummongachaDataManager.Ins.summongachaTimeInfo.current_legend_week;
			
			List<ref_summongacha_normal> serverList = SummongachaDataManager.Ins.summongachaCardListInfo.Where(x => x.week_tag == currentWeek && x.gacha_type == 1).ToList();
			
			targetCardList = new List<ref_card>();
			
			for (int i = 0; i < serverList.Count; i++)
			{
				int targetCardId = serverList[i].card_id;
				
				// Single throws if a card_id has no entry, or more than one, in the reference card
				// list.
				targetCardList.Add(InitGameManager.Ins.data_ref_card_list.Single(x => x.card_id == targetCardId));
			}
			
			currentPiece = SummongachaDataManager.Ins.summongachaPlayerPiece.legend_piece_count;
		}
		
		else
		{
			int currentWeek = SummongachaDataManager.Ins.summongachaTimeInfo.current_hero_week;
			
			List<ref_summongacha_normal> serverList = SummongachaDataManager.Ins.summongachaCardListInfo.Where(x => x.week_tag == currentWeek && x.gacha_type == 2).ToList();
			
			targetCardList = new List<ref_card>();
			
			for (int i = 0; i < serverList.Count; i++)
			{
				int targetCardId = serverList[i].card_id;
				
				targetCardList.Add(InitGameManager.Ins.data_ref_card_list.Single(x => x.card_id == targetCardId));
			}
			
			currentPiece = SummongachaDataManager.Ins.summongachaPlayerPiece.hero_piece_count;
		}
		
		isReady = true;
	}
	
	void UpdatePanel ()
	{
		for (int i = 0; i < targetCardList.Count; i++)
		{
			ref_card serverModel = targetCardList[i];
			
			// The components are added here only once, and UpdateCardListForWeekOver later fetches
			// them with GetComponent, so UpdatePanel must run before any week rollover.
			goCardList[i].transform.parent.gameObject.AddComponent<SummongachaNomarlCardClick>().Init(serverModel);
			goCardList[i].AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(serverModel, 1);
		}
		
		// The button label shows the fixed cost, 50 pieces for legend or 100 otherwise, not the
		// number of pieces held.
		StringBuilder sb = new StringBuilder();
		
		if (summonGachaType == SUMMONGACHA_TYPE.LEGEND)
		{
			sb.Append ("50");
		}
		
		else
		{
			sb.Append ("100");
		}
		
		currentPieceCountLabel.text = sb.ToString();
		
		if (summonGachaType == SUMMONGACHA_TYPE.LEGEND)
		{
			// This can only disable the button: 49 legend pieces gray it out, and 50 leave it
			// unchanged. Re-enabling is done by ReActiveGachaButton.
			if (currentPiece < 50)
			{
				goGachaButton.collider.enabled = false;
				goGachaButton.GetComponent<UISprite>().color = Color.gray;
			}
		}
		
		else
		{
			if (currentPiece < 100)
			{
				goGachaButton.collider.enabled = false;
				goGachaButton.GetComponent<UISprite>().color = Color.gray;
			}
		}
		
		// Counts whole days to the Sunday rollover from the device's local day of week, so
		// Thursday shows three days.
		switch (DateTime.Now.DayOfWeek)
		{
		case DayOfWeek.Monday:
			nextTimeLabel.text = "6일 남음";
			break;
			
		case DayOfWeek.Tuesday:
			nextTimeLabel.text = "5일 남음";
			break;
			
		case DayOfWeek.Wednesday:
			nextTimeLabel.text = "4일 남음";
			break;
			
		case DayOfWeek.Thursday:
			nextTimeLabel.text = "3일 남음";
			break;
			
		case DayOfWeek.Friday:
			nextTimeLabel.text = "2일 남음";
			break;
			
		case DayOfWeek.Saturday:
			nextTimeLabel.text = "1일 남음";
			break;
			
		case DayOfWeek.Sunday:
			// On Sunday the label counts hours to midnight, so at 15:40 it shows 24 - 15 = 9
			// hours.
			if (DateTime.Now.Hour < 24)
			{
				int remainHour = 24 - DateTime.Now.Hour;
				
				nextTimeLabel.text = remainHour.ToString() + "시간 남음";
			}
			
			else
			{
				int remainMinute = 60 - DateTime.Now.Minute;
				
				if ( remainMinute > 1)
				{
					nextTimeLabel.text = remainMinute.ToString() + "분 남음";
				}
				
				else
				{
					nextTimeLabel.text = "1분 이내";
				}
			}
			
			break;
		}
		
		StartCoroutine(CardRotationCalculator());
	}
	
	IEnumerator CardRotationCalculator ()
	{
		while (true)
		{
			// The poll interval shrinks as rotation nears: hourly above a day left, each minute
			// above an hour, then one wait to the last second of Sunday.
			float waitTimeTerm = 0;
			
			int remainDay = 0;
			
			// Gives the days left after today until Sunday. Together with the end-of-day hours,
			// minutes and seconds below, this yields the time to Sunday 23:59:59.
			switch (DateTime.Now.DayOfWeek)
			{
			case DayOfWeek.Monday:
				remainDay = 6;
				break;
				
			case DayOfWeek.Tuesday:
				remainDay = 5;
				break;
				
			case DayOfWeek.Wednesday:
				remainDay = 4;
				break;
				
			case DayOfWeek.Thursday:
				remainDay = 3;
				break;
				
			case DayOfWeek.Friday:
				remainDay = 2;
				break;
				
			case DayOfWeek.Saturday:
				remainDay = 1;
				break;
				
			case DayOfWeek.Sunday :
				remainDay = 0;
				break;
			}
			
			// Saturday 22:30:00 gives 1 day, 1 h, 29 min and 59 s = 91,799 s, so the next wait is
			// an hour. Sunday 23:10:00 gives 49 min 59 s = 2,999 s, which is waited in one go.
			int remainHour = 23 - DateTime.Now.Hour;
			int remainMinute = 59 - DateTime.Now.Minute;
			int remainSecond = 59 - DateTime.Now.Second;
			
			TimeSpan remainTime = new TimeSpan(remainDay, remainHour, remainMinute, remainSecond);
			
			float totalRemainSecond = (float)remainTime.TotalSeconds;
			
			// In the last hour the wait runs to the last second of Sunday, which ends the
			// loop.
			if (totalRemainSecond > 0)
			{
				if (totalRemainSecond > 60 * 60 * 24)
				{
					waitTimeTerm = 60 * 60;
				}
				
				else if (totalRemainSecond <= (60 * 60 * 24) && totalRemainSecond > 60 * 60)
				{
					waitTimeTerm = 60;
				}
				
				else
				{
					waitTimeTerm = totalRemainSecond;
				}
				
				yield return new WaitForSeconds(waitTimeTerm);
				
				// Tests the value measured before the wait, so after a final wait of at most an
				// hour the loop exits instead of measuring again.
				if (totalRemainSecond <= 60 * 60)
				{
					break;
				}
			}
			
			else
			{
				break;
			}
		}
		
		// The extra second carries the wait past 23:59:59 into Monday before the rollover runs.
		yield return new WaitForSeconds(1);
		
		UpdateCardListForWeekOver();
	}
	
	void UpdateCardListForWeekOver ()
	{
		// Sets the countdown label straight to the six-day text without reading the clock.
		nextTimeLabel.text = "6일 남음.";
		
		int currentWeek = 0;
		
		int newWeek = 0;
		
		if (summonGachaType == SUMMONGACHA_TYPE.LEGEND)
		{
			currentWeek = SummongachaDataManager.Ins.summongachaTimeInfo.current_legend_week;
			
			// Cycles the weeks 1→2→3→4→1; any other stored value leaves newWeek at 0.
			switch(currentWeek)
			{
			case 1:
				newWeek = 2;
				break;
				
			case 2:
				newWeek = 3;
				break;
				
			case 3:
				newWeek = 4;
				break;
				
			case 4:
				newWeek = 1;
				break;
			}
			
			// Writes back into the shared time info, so later reads of current_legend_week, such
			// as in ClickRotationButton, see the new week.
			SummongachaDataManager.Ins.summongachaTimeInfo.current_legend_week = newWeek;
			
			List<ref_summongacha_normal> serverList = SummongachaDataManager.Ins.summongachaCardListInfo.Where(x => x.week_tag == newWeek && x.gacha_type == 1).ToList();
			
			// Cleared and refilled in place; the slot loop below reuses the components that
			// UpdatePanel added.
			targetCardList.Clear();
			
			for (int i = 0; i < serverList.Count; i++)
			{
				int targetCardId = serverList[i].card_id;
				
				targetCardList.Add(InitGameManager.Ins.data_ref_card_list.Single(x => x.card_id == targetCardId));
			}
			
			for (int i = 0; i < targetCardList.Count; i++)
			{
				ref_card targetCard = targetCardList[i];
				
				// Init reassigns onClick, so the slot now opens the new card without stacking
				// handlers.
				goCardList[i].transform.parent.gameObject.GetComponent<SummongachaNomarlCardClick>().Init(targetCard);
				goCardList[i].GetComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(targetCard, 1);
			}
		}
		
		else
		{
			currentWeek = SummongachaDataManager.Ins.summongachaTimeInfo.current_hero_week;
			
			switch(currentWeek)
			{
			case 1:
				newWeek = 2;
				break;
				
			case 2:
				newWeek = 3;
				break;
				
			case 3:
				newWeek = 4;
				break;
				
			case 4:
				newWeek = 1;
				break;
			}
			
			// Uses the same cycle and write-back as the legend branch, applied to
			// current_hero_week and gacha_type 2.
			SummongachaDataManager.Ins.summongachaTimeInfo.current_hero_week = newWeek;
			
			List<ref_summongacha_normal> serverList = SummongachaDataManager.Ins.summongachaCardListInfo.Where(x => x.week_tag == newWeek && x.gacha_type == 2).ToList();
			
			targetCardList.Clear();
			
			for (int i = 0; i < serverList.Count; i++)
			{
				int targetCardId = serverList[i].card_id;
				
				targetCardList.Add(InitGameManager.Ins.data_ref_card_list.Single(x => x.card_id == targetCardId));
			}
			
			for (int i = 0; i < targetCardList.Count; i++)
			{
				ref_card targetCard = targetCardList[i];
				
				goCardList[i].transform.parent.gameObject.GetComponent<SummongachaNomarlCardClick>().Init(targetCard);
				goCardList[i].GetComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(targetCard, 1);
			}
		}
		
		// Restarts the countdown so the panel keeps rolling over each week for as long as it
		// exists.
		StartCoroutine(CardRotationCalculator());
	}
	
	void ClickRotationButton (GameObject goButton)
	{
		// The collider stays off here, and the button is handed to SummongachaRotationInfo below.
		goButton.collider.enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton (goButton));
		
		GameObject goRotationPanel = (GameObject)GameObject.Instantiate(PrefabManager.Ins.PF_CardRotation_Summon);
		goRotationPanel.transform.parent = SceneManager.Ins.topPanel.transform;
		goRotationPanel.transform.localPosition = Vector3.zero;
		goRotationPanel.transform.localScale = Vector3.one;
		
		List<ref_card> weekCardList = new List<ref_card>();
		
		List<ref_card> twoWeekCardList = new List<ref_card>();
		
		if (summonGachaType == SUMMONGACHA_TYPE.LEGEND)
		{
			int currentWeek = SummongachaDataManager.Ins.summongachaTimeInfo.current_legend_week;
			
			int nextWeek = 0;
			int twoWeek = 0;
			
			// Looks two weeks ahead on the 1–4 cycle, so week 3 gives 4 and then 1; the default
			// branch also covers week 4.
			switch (currentWeek)
			{
			case 1:
				nextWeek = 2;
				twoWeek = 3;
				break;
				
			case 2:
				nextWeek = 3;
				twoWeek = 4;
				break;
				
			case 3:
				nextWeek = 4;
				twoWeek = 1;
				break;
				
			default:
				nextWeek = 1;
				twoWeek = 2;
				break;
			}
			
			List<ref_summongacha_normal> nextList = SummongachaDataManager.Ins.summongachaCardListInfo.Where(x => x.week_tag == nextWeek && x.gacha_type == 1).ToList();
			List<ref_summongacha_normal> twoList = SummongachaDataManager.Ins.summongachaCardListInfo.Where(x => x.week_tag == twoWeek && x.gacha_type == 1).ToList();
			
			
			for (int i = 0; i < nextList.Count; i++)
			{
				int targetCardId = nextList[i].card_id;
				
				weekCardList.Add(InitGameManager.Ins.data_ref_card_list.Single(x=> x.card_id == targetCardId));
			}
			
			for (int i = 0; i < twoList.Count; i++)
			{
				int targetCardId = twoList[i].card_id;
				
				twoWeekCardList.Add(InitGameManager.Ins.data_ref_card_list.Single(x => x.card_id == targetCardId));
			}
		}
		
		else
		{
			int currentWeek = SummongachaDataManager.Ins.summongachaTimeInfo.current_hero_week;
			
			int nextWeek = 0;
			int twoWeek = 0;
			
			switch (currentWeek)
			{
			case 1:
				nextWeek = 2;
				twoWeek = 3;
				break;
				
			case 2:
				nextWeek = 3;
				twoWeek = 4;
				break;
				
			case 3:
				nextWeek = 4;
				twoWeek = 1;
				break;
				
			default:
				nextWeek = 1;
				twoWeek = 2;
				break;
			}
			
			List<ref_summongacha_normal> nextList = SummongachaDataManager.Ins.summongachaCardListInfo.Where(x => x.week_tag == nextWeek && x.gacha_type == 2).ToList();
			List<ref_summongacha_normal> twoList = SummongachaDataManager.Ins.summongachaCardListInfo.Where(x => x.week_tag == twoWeek && x.gacha_type == 2).ToList();
			
			for (int i = 0; i < nextList.Count; i++)
			{
				int targetCardId = nextList[i].card_id;
				
				weekCardList.Add(InitGameManager.Ins.data_ref_card_list.Single(x => x.card_id == targetCardId));
			}
			
			for (int i = 0; i < twoList.Count; i++)
			{
				int targetCardId = twoList[i].card_id;
				
				print ("타겟 카드 id = " + targetCardId);
				
				twoWeekCardList.Add(InitGameManager.Ins.data_ref_card_list.Single(x => x.card_id == targetCardId));
			}
		}
		
		// The preview receives the next week's cards and the following week's cards as separate
		// lists.
		goRotationPanel.AddComponent<SummongachaRotationInfo>().InitPanel(summonGachaType, weekCardList, twoWeekCardList, goButton);
	}
	
	/// <summary>
	/// Re-reads the piece count from the data manager. Unlike UpdatePanel, it also re-enables and
	/// whitens the button when the count meets the cost: 100 hero pieces enable it, and 99 gray it
	/// out.
	/// </summary>
	public void ReActiveGachaButton ()
	{	
		if (summonGachaType == SUMMONGACHA_TYPE.LEGEND)
		{
			currentPiece = SummongachaDataManager.Ins.summongachaPlayerPiece.legend_piece_count;
		}
		
		else
		{
			currentPiece = SummongachaDataManager.Ins.summongachaPlayerPiece.hero_piece_count;
		}
		
		StringBuilder sb = new StringBuilder();
		
		if (summonGachaType == SUMMONGACHA_TYPE.LEGEND)
		{
			sb.Append ("50");
		}
		
		else
		{
			sb.Append ("100");
		}
		
		currentPieceCountLabel.text = sb.ToString ();
		
		if (summonGachaType == SUMMONGACHA_TYPE.LEGEND)
		{
			if (currentPiece < 50)
			{
				goGachaButton.collider.enabled = false;
				goGachaButton.GetComponent<UISprite>().color = Color.gray;
			}
			
			else
			{
				goGachaButton.collider.enabled = true;
				goGachaButton.GetComponent<UISprite>().color = Color.white;
			}
		}
		
		else
		{
			if (currentPiece < 100)
			{
				goGachaButton.collider.enabled = false;
				goGachaButton.GetComponent<UISprite>().color = Color.gray;
			}
			
			else
			{
				goGachaButton.collider.enabled = true;
				goGachaButton.GetComponent<UISprite>().color = Color.white;
			}
		}
	}
	
	void ClickGachaButton (GameObject goButton)
	{
		// The collider is off while the click effect starts and the popup is built, and is turned
		// back on at the end of this same call.
		goButton.collider.enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton (goButton));
		
		GameObject goTryPopup = (GameObject)GameObject.Instantiate(PrefabManager.Ins.PF_SummongachaTryPopup);
		goTryPopup.transform.parent = SceneManager.Ins.topPanel.transform;
		goTryPopup.transform.localPosition = Vector3.zero;
		goTryPopup.transform.localScale = Vector3.one;
		
		goTryPopup.AddComponent<SummongachaNormalTryPopup>().InitPanel (goButton, summonGachaType);
		
		goButton.collider.enabled = true;
	}
}
