/*
 * Drives a paged popup that lists the player's pending station items in two tabs, rewards and
 * points, with six rows per page and a row of ten page-number buttons grouped into at most four
 * blocks. Awake wires up the child widgets and click handlers. Start registers the instance with
 * StationDataManager, waits for the card history fetch, picks the opening tab and draws the first
 * page. Every refresh sets stationType, currentSelectPageNumber and currentNumberListPage, then
 * calls InitNumberAndOrder to lay out the page buttons and UpdateItemTable to fill the rows from
 * StationDataManager's lists. The collect-all flow goes from a confirmation popup to
 * CoClickAllGet, which checks limits, asks StationDataManager to claim every item of the current
 * tab and redraws from the shortened list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;
public class StationRewardCtr : MonoBehaviour
{
	private GameObject goButtonClose;
	private GameObject goButtonPoint;
	private GameObject goButtonPointDisable;
	private GameObject goButtonReward;
	private GameObject goButtonRewardDisable;
	private GameObject goButtonLeftPageList;
	private GameObject goButtonRightPageList;

	private GameObject goAllItemGetButton;
	/// <summary>
	/// Selects which StationDataManager list (playerStationRewardList or playerStationPointList)
	/// every drawing method reads.
	/// </summary>
	private STATION_TYPE stationType;
	/// <summary>
	/// 1-based block of ten page numbers shown in the page row: block 1 holds pages 1-10 and block
	/// 2 holds pages 11-20. The arrow handlers keep it between 1 and 4.
	/// </summary>
	private int currentNumberListPage = 1;
	/// <summary>
	/// 1-based page whose six items fill the rows. The row shows it in yellow while its number is
	/// in the current block.
	/// </summary>
	private int currentSelectPageNumber = 1;
	/// <summary>
	/// Page-number slots, indexed in child order. numberOriginPosition keeps each slot's starting
	/// world position, so InitNumberAndOrder can reset a slot before shifting it.
	/// </summary>
	private GameObject[] gobuttonPage = new GameObject[10];
	private Vector3[] numberOriginPosition = new Vector3[10];
	/// <summary>
	/// The six row objects. Each one gets a StationTableListCtr in Awake that draws one item or an
	/// empty row.
	/// </summary>
	private GameObject[] goStationList = new GameObject[6];
	private UILabel labelReceivedCount;

	private GameObject rewardNewIcon;
	private GameObject pointNewIcon;

	/// <summary>
	/// Passed to OperatorDataManager when the popup closes.
	/// </summary>
	public csLoadMainPage mainPage { get; set; }

	void Awake()
	{
		goButtonClose = transform.FindChild("ButtonClose").gameObject;
		goButtonPoint = transform.FindChild("SelectRewardCase").FindChild("ButtonPoint").gameObject;
		goButtonPointDisable = goButtonPoint.transform.FindChild("BackgroundDisable").gameObject;
		goButtonReward = transform.FindChild("SelectRewardCase").FindChild("ButtonStation").gameObject;
		goButtonRewardDisable = goButtonReward.transform.FindChild("BackgroundDisable").gameObject;
		labelReceivedCount = transform.FindChild("CountBG").FindChild("labelReceivedCount").GetComponent<UILabel>();
		goAllItemGetButton = transform.FindChild("AllItemGetButton").gameObject;
		goButtonLeftPageList = transform.FindChild("PageControll").FindChild("LeftButton").gameObject;
		goButtonRightPageList = transform.FindChild("PageControll").FindChild("RightButton").gameObject;

		// Slot indices follow the child order under PageNumber. The arrays hold 10 page slots and
		// 6 rows, so the prefab must not have more children than that.
		Transform pageNumberTr = transform.FindChild("PageControll").FindChild("PageNumber");
		int i = 0;
		foreach (Transform tr in pageNumberTr)
		{
			numberOriginPosition[i] = tr.transform.position;
			gobuttonPage[i] = tr.gameObject;
			UIEventListener.Get(tr.gameObject).onClick = this.ClickPageNumber;
			++i;
		}

		Transform itemsTableTr = transform.FindChild("ItemTable");
		i = 0;
		foreach (Transform tr in itemsTableTr)
		{
			// Rows are forced active here, so an inactive row in the prefab still receives
			// content.
			tr.gameObject.SetActive(true);
			goStationList[i] = tr.gameObject;
			goStationList[i].AddComponent<StationTableListCtr>();
			++i;
		}

		rewardNewIcon = goButtonReward.transform.FindChild("NewSprite").gameObject;
		pointNewIcon = goButtonPoint.transform.FindChild("NewSprite").gameObject;
		rewardNewIcon.SetActive(false);
		pointNewIcon.SetActive(false);

		UIEventListener.Get(goButtonPoint).onClick = ClickPoint;
		UIEventListener.Get(goButtonReward).onClick = ClickReward;
		UIEventListener.Get(goButtonClose).onClick = ClickClose;
		UIEventListener.Get(goButtonLeftPageList).onClick = ClickLeftNumberList;
		UIEventListener.Get(goButtonRightPageList).onClick = ClickRightNumberList;
		UIEventListener.Get(goAllItemGetButton).onClick = ClickAllItemGetButton;
	}

	// Use this for initialization
	IEnumerator Start()
	{
		// Registers this instance before the first yield, so StationDataManager can reach it while
		// the history request is pending.
		StationDataManager.Ins.stationRewardCtr = this;

		// Both lists are read only after this fetch finishes.
		yield return StartCoroutine(UserDataManager.Ins.CoGetPlayerCardHistory());

		// Rewards only opens the reward tab, and points only opens the point tab. Both or neither
		// falls to the else branch, which opens the reward tab. UpdateItemCountLabel runs below
		// and resets both new icons from the list counts, so the icon states set here last only
		// until then.
		if (StationDataManager.Ins.playerStationRewardList.Count() != 0 && StationDataManager.Ins.playerStationPointList.Count() == 0)
		{
			stationType = STATION_TYPE.REWARD;
			// The active tab hides its BackgroundDisable overlay and the other tab shows its
			// overlay.
			goButtonRewardDisable.SetActive(false);
			goButtonPointDisable.SetActive(true);
			rewardNewIcon.SetActive(true);
		}
		else if (StationDataManager.Ins.playerStationRewardList.Count() == 0 && StationDataManager.Ins.playerStationPointList.Count() != 0)
		{
			stationType = STATION_TYPE.POINT;
			goButtonRewardDisable.SetActive(true);
			goButtonPointDisable.SetActive(false);
			pointNewIcon.SetActive(true);
		}
		else
		{
			rewardNewIcon.SetActive(true);
			pointNewIcon.SetActive(true);
			stationType = STATION_TYPE.REWARD;
			goButtonRewardDisable.SetActive(false);
			goButtonPointDisable.SetActive(true);
		}

		InitNumberAndOrder();
		UpdateItemTable();

		UpdateItemCountLabel();
	}

	/// <summary>
	/// Fills the six rows from the selected page. Page 3 starts at index (3 - 1) * 6 = 12 and shows
	/// items 12 to 17. Rows past the end of the list are cleared with InitTableVoid. A page beyond
	/// the list shows six empty rows.
	/// </summary>
	public void UpdateItemTable()
	{
		if (stationType == STATION_TYPE.REWARD)
		{
			List<player_station_reward> stationRewardList = StationDataManager.Ins.playerStationRewardList;
			int startIndex = (currentSelectPageNumber - 1) * 6;
			for (int i = 0; i < 6; i++)
			{
				if (startIndex + i < stationRewardList.Count)
					goStationList[i].GetComponent<StationTableListCtr>().InitTableListItem(stationType, stationRewardList[i + startIndex]);
				else
					goStationList[i].GetComponent<StationTableListCtr>().InitTableVoid();
			}
		}
		else
		{
			List<player_station_point> stationRewardList = StationDataManager.Ins.playerStationPointList;
			int startIndex = (currentSelectPageNumber - 1) * 6;
			for (int i = 0; i < 6; i++)
			{
				if (startIndex + i < stationRewardList.Count)
					goStationList[i].GetComponent<StationTableListCtr>().InitTableListItem(stationType, stationRewardList[i + startIndex]);
				else
					goStationList[i].GetComponent<StationTableListCtr>().InitTableVoid();
			}
		}
	}

	/// <summary>
	/// Redraws after the list has shrunk, keeping the current page when it still has items.
	/// </summary>
	public void UpdateItemTableForReward()
	{
		if (stationType == STATION_TYPE.REWARD)
		{
			List<player_station_reward> stationRewardList = StationDataManager.Ins.playerStationRewardList;
			int startIndex = (currentSelectPageNumber - 1) * 6;

			// Equality means the selected page has just become empty. For example, page 3 starts
			// at 12, and the list dropped from 13 items to 12. Only in that case does it step back
			// one page.
			if (startIndex == stationRewardList.Count)
			{
				if (currentSelectPageNumber != 1)
				{
					currentSelectPageNumber--;
					// Stepping back from 31, 21 or 11 lands on 30, 20 or 10, the last page of the
					// previous block, so the block shown moves back with it.
					if (currentSelectPageNumber == 30)
						currentNumberListPage = 3;
					else if (currentSelectPageNumber == 20)
						currentNumberListPage = 2;
					else if (currentSelectPageNumber == 10)
						currentNumberListPage = 1;
				}
				InitNumberAndOrder();
				UpdateItemTable();
			}
			else
			{
				InitNumberAndOrder();
				for (int i = 0; i < 6; i++)
				{
					if (startIndex + i < stationRewardList.Count)
						goStationList[i].GetComponent<StationTableListCtr>().InitTableListItem(stationType, stationRewardList[i + startIndex]);
					else
						goStationList[i].GetComponent<StationTableListCtr>().InitTableVoid();
				}
			}
		}
		else
		{
			List<player_station_point> stationRewardList = StationDataManager.Ins.playerStationPointList;
			int startIndex = (currentSelectPageNumber - 1) * 6;

			if (startIndex == stationRewardList.Count)
			{
				if (currentSelectPageNumber != 1)
				{
					currentSelectPageNumber--;
					if (currentSelectPageNumber == 30)
						currentNumberListPage = 3;
					else if (currentSelectPageNumber == 20)
						currentNumberListPage = 2;
					else if (currentSelectPageNumber == 10)
						currentNumberListPage = 1;
				}
				InitNumberAndOrder();
				UpdateItemTable();
			}
			else
			{
				InitNumberAndOrder();
				for (int i = 0; i < 6; i++)
				{
					if (startIndex + i < stationRewardList.Count)
						goStationList[i].GetComponent<StationTableListCtr>().InitTableListItem(stationType, stationRewardList[i + startIndex]);
					else
						goStationList[i].GetComponent<StationTableListCtr>().InitTableVoid();
				}
			}
		}

		// Setting this flag makes ClickAllItemGetButton refuse a later collect-all with
		// STATION_NOW_ALL_GET while it stays true.
		StationDataManager.Ins.isDoneGetReward = true;
	}

	/// <summary>
	/// Redraws after a collect-all, which can remove many items at once. Any page at or past the
	/// end of the list jumps straight to the last remaining page.
	/// </summary>
	public void UpdateItemTableForRewardForAllItemGet()
	{
		if (stationType == STATION_TYPE.REWARD)
		{
			List<player_station_reward> stationRewardList = StationDataManager.Ins.playerStationRewardList;
			int startIndex = (currentSelectPageNumber - 1) * 6;

			if (startIndex >= stationRewardList.Count)
			{
				if (currentSelectPageNumber != 1)
				{
					// Ceiling division gives the last page, with a minimum of 1. For example, 8
					// items left while on page 5 gives (8 + 5) / 6 = 2, and block (2 - 1) / 10 + 1
					// = 1. An empty list gives page 1.
					currentSelectPageNumber = Mathf.Max(1, (stationRewardList.Count + 5) / 6);
					currentNumberListPage = (currentSelectPageNumber - 1) / 10 + 1;
				}
				InitNumberAndOrder();
				UpdateItemTable();
			}
			else
			{
				InitNumberAndOrder();
				for (int i = 0; i < 6; i++)
				{
					if (startIndex + i < stationRewardList.Count)
						goStationList[i].GetComponent<StationTableListCtr>().InitTableListItem(stationType, stationRewardList[i + startIndex]);
					else
						goStationList[i].GetComponent<StationTableListCtr>().InitTableVoid();
				}
			}
		}
		else
		{
			List<player_station_point> stationRewardList = StationDataManager.Ins.playerStationPointList;
			int startIndex = (currentSelectPageNumber - 1) * 6;

			if (startIndex >= stationRewardList.Count)
			{
				if (currentSelectPageNumber != 1)
				{
					currentSelectPageNumber = Mathf.Max(1, (stationRewardList.Count + 5) / 6);
					currentNumberListPage = (currentSelectPageNumber - 1) / 10 + 1;
				}
				InitNumberAndOrder();
				UpdateItemTable();
			}
			else
			{
				InitNumberAndOrder();
				for (int i = 0; i < 6; i++)
				{
					if (startIndex + i < stationRewardList.Count)
						goStationList[i].GetComponent<StationTableListCtr>().InitTableListItem(stationType, stationRewardList[i + startIndex]);
					else
						goStationList[i].GetComponent<StationTableListCtr>().InitTableVoid();
				}
			}
		}
	}

	void ClickClose(GameObject go)
	{
		// The collider is disabled first so that a second click cannot run the close steps again
		// before Destroy takes effect at the end of the frame.
		go.GetComponent<BoxCollider>().enabled = false;

		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		OperatorDataManager.Ins.OperatorNoticePopup(mainPage);
		PopupShopManager.Ins.PopupShop_AnimationStart();
		Destroy(gameObject);
	}

	/// <summary>
	/// Switches to the point tab and returns to page 1 of block 1. Every step runs synchronously,
	/// so the collider is disabled and re-enabled within the same click.
	/// </summary>
	void ClickPoint(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		goButtonRewardDisable.SetActive(true);
		goButtonPointDisable.SetActive(false);

		stationType = STATION_TYPE.POINT;

		currentSelectPageNumber = 1;
		currentNumberListPage = 1;
		InitNumberAndOrder();
		UpdateItemTable();
		go.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Mirror of ClickPoint for the reward tab.
	/// </summary>
	void ClickReward(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		goButtonRewardDisable.SetActive(false);
		goButtonPointDisable.SetActive(true);
		stationType = STATION_TYPE.REWARD;

		currentSelectPageNumber = 1;
		currentNumberListPage = 1;
		InitNumberAndOrder();
		UpdateItemTable();
		go.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Lays out the page row like InitNumberAndOrder but without moving anything. Pages past the
	/// end are greyed rather than hidden, and the page count is items / 6 + 1, so 12 items give 3
	/// pages.
	/// </summary>
	void InitNumberList()
	{
		int stationItemCount = 0;
		int pageCount = 0;
		if (stationType == STATION_TYPE.REWARD)
		{
			stationItemCount = StationDataManager.Ins.playerStationRewardList.Count;
		}
		else
		{
			stationItemCount = StationDataManager.Ins.playerStationPointList.Count;
		}
		pageCount = stationItemCount / 6 + 1;

		int startNumberPage = (currentNumberListPage - 1) * 10;

		for (int i = 0; i < gobuttonPage.Length; i++)
		{
			int curPageNumber = i + startNumberPage + 1;
			UILabel pageNumber = gobuttonPage[i].GetComponent<UILabel>();
			pageNumber.text = curPageNumber.ToString();

			if (curPageNumber == currentSelectPageNumber)
				pageNumber.color = Color.yellow;
			else
				pageNumber.color = Color.white;

			if (curPageNumber != 1 && curPageNumber > pageCount)
			{
				gobuttonPage[i].collider.enabled = false;
				pageNumber.color = Color.gray;
			}
			else
				gobuttonPage[i].collider.enabled = true;
		}

		if (currentNumberListPage == 1)
		{
			goButtonLeftPageList.GetComponent<UISprite>().color = Color.gray;
			goButtonLeftPageList.collider.enabled = false;
		}
		else
		{
			goButtonLeftPageList.GetComponent<UISprite>().color = Color.white;
			goButtonLeftPageList.collider.enabled = true;
		}

		if (pageCount <= 10 && currentNumberListPage == 1)
		{
			goButtonRightPageList.GetComponent<UISprite>().color = Color.gray;
			goButtonRightPageList.collider.enabled = false;
		}
		else if (pageCount <= 20 && currentNumberListPage == 2)
		{
			goButtonRightPageList.GetComponent<UISprite>().color = Color.gray;
			goButtonRightPageList.collider.enabled = false;
		}
		else if (pageCount <= 30 && currentNumberListPage == 3)
		{
			goButtonRightPageList.GetComponent<UISprite>().color = Color.gray;
			goButtonRightPageList.collider.enabled = false;
		}
		else if (currentNumberListPage == 4)
		{
			goButtonRightPageList.GetComponent<UISprite>().color = Color.gray;
			goButtonRightPageList.collider.enabled = false;
		}
		else
		{
			goButtonRightPageList.GetComponent<UISprite>().color = Color.white;
			goButtonRightPageList.collider.enabled = true;
		}
	}

	void UpdateItemCountLabel()
	{
		int fPCount = StationDataManager.Ins.playerStationPointList.Count;
		int prCount = StationDataManager.Ins.playerStationRewardList.Count;

		// Shows the total, then the reward count and the point count. For example, 4 rewards and 3
		// points gives "7(보급품:4-포인트:3)".
		labelReceivedCount.text = (fPCount + prCount) + "(보급품:" + prCount + "-포인트:" + fPCount + ")";

		// Each tab's new icon shows while its list has entries, whichever tab is open.
		if (fPCount > 0)
			pointNewIcon.SetActive(true);
		else
			pointNewIcon.SetActive(false);

		if (prCount > 0)
			rewardNewIcon.SetActive(true);
		else
			rewardNewIcon.SetActive(false);
	}

	/// <summary>
	/// Rebuilds the page row: number text, highlight, which slots are hidden, arrow states, and the
	/// horizontal placement of the row and the arrows. It also refreshes the count label.
	/// </summary>
	void InitNumberAndOrder()
	{
		int stationItemCount = 0;
		int pageCount = 0;
		int closeCount = 0;
		if (stationType == STATION_TYPE.REWARD)
		{
			stationItemCount = StationDataManager.Ins.playerStationRewardList.Count;
		}
		else
		{
			stationItemCount = StationDataManager.Ins.playerStationPointList.Count;
		}
		UpdateItemCountLabel();

		// Page count is the ceiling of items / 6 with a minimum of 1. For example, 13 items gives
		// (13 - 1) / 6 + 1 = 3, and 0 items gives 1.
		if (stationItemCount < 1)
			pageCount = 1;
		else
			pageCount = (stationItemCount - 1) / 6 + 1;

		int startNumberPage = (currentNumberListPage - 1) * 10;

		bool isFisrtMinusPageNumber = false;
		int firstMinusPageNumberIndex = 0;
		for (int i = 0; i < gobuttonPage.Length; i++)
		{
			// Each slot is reset to its original spot first, so the shift below does not pile up
			// over repeated calls.
			gobuttonPage[i].transform.position = numberOriginPosition[i];
			int curPageNumber = i + startNumberPage + 1;
			UILabel pageNumber = gobuttonPage[i].GetComponent<UILabel>();
			pageNumber.text = curPageNumber.ToString();
			pageNumber.alpha = 1;

			if (curPageNumber == currentSelectPageNumber)
				pageNumber.color = Color.yellow;
			else
				pageNumber.color = Color.white;

			// Page numbers past the last page are made invisible and unclickable. Page 1 always
			// stays, even for an empty list. closeCount counts the hidden slots, and the first
			// hidden slot marks where the right arrow goes.
			if (curPageNumber != 1 && curPageNumber > pageCount)
			{
				closeCount++;
				gobuttonPage[i].collider.enabled = false;
				pageNumber.alpha = 0f;

				if (!isFisrtMinusPageNumber)
				{
					isFisrtMinusPageNumber = true;
					firstMinusPageNumberIndex = i;
				}
			}
			else
				gobuttonPage[i].collider.enabled = true;
		}

		// With no hidden slot, index 9 makes the placement loop put the right arrow after the last
		// slot.
		if (!isFisrtMinusPageNumber)
			firstMinusPageNumberIndex = 9;

		if (currentNumberListPage == 1)
		{
			goButtonLeftPageList.GetComponent<UISprite>().color = Color.gray;
			goButtonLeftPageList.collider.enabled = false;
		}
		else
		{
			goButtonLeftPageList.GetComponent<UISprite>().color = Color.white;
			goButtonLeftPageList.collider.enabled = true;
		}

		// The right arrow is disabled when the current block already reaches the last page, or at
		// block 4. For example, 70 items gives 12 pages: the arrow is enabled in block 1 and
		// disabled in block 2.
		if (pageCount <= 10 && currentNumberListPage == 1)
		{
			goButtonRightPageList.GetComponent<UISprite>().color = Color.gray;
			goButtonRightPageList.collider.enabled = false;
		}
		else if (pageCount <= 20 && currentNumberListPage == 2)
		{
			goButtonRightPageList.GetComponent<UISprite>().color = Color.gray;
			goButtonRightPageList.collider.enabled = false;
		}
		else if (pageCount <= 30 && currentNumberListPage == 3)
		{
			goButtonRightPageList.GetComponent<UISprite>().color = Color.gray;
			goButtonRightPageList.collider.enabled = false;
		}
		else if (currentNumberListPage == 4)
		{
			goButtonRightPageList.GetComponent<UISprite>().color = Color.gray;
			goButtonRightPageList.collider.enabled = false;
		}
		else
		{
			goButtonRightPageList.GetComponent<UISprite>().color = Color.white;
			goButtonRightPageList.collider.enabled = true;
		}

		for (int i = 0; i < gobuttonPage.Length; i++)
		{
			// Each hidden slot moves the whole row 35 units right. With 3 of 10 slots hidden, all
			// slots move 105 units.
			gobuttonPage[i].transform.localPosition += Vector3.right * 35 * closeCount;

			if (i == 0)
			{
				Vector3 vec = gobuttonPage[i].transform.localPosition;
				// The left arrow sits 70 units left of the first slot, after the shift.
				Vector3 vecEdit = new Vector3(vec.x, vec.y, vec.z) + Vector3.left * 70f;
				goButtonLeftPageList.transform.localPosition = vecEdit;
			}
			else if (i == firstMinusPageNumberIndex)
			{
				Vector3 vec = gobuttonPage[i].transform.localPosition;
				Vector3 vecEdit;
				// The right arrow takes the position of the first hidden slot, right after the
				// last visible one. When no slot is hidden, it goes 70 units right of slot 9.
				if (firstMinusPageNumberIndex != 9)
					vecEdit = new Vector3(vec.x, vec.y, vec.z);
				else
					vecEdit = new Vector3(vec.x, vec.y, vec.z) + Vector3.right * 70f;

				goButtonRightPageList.transform.localPosition = vecEdit;
			}
		}
	}

	/// <summary>
	/// Moves to the previous block and selects its last page. For example, block 4 selects page 30.
	/// In block 1 it returns before any redraw, and the page is left unchanged.
	/// </summary>
	void ClickLeftNumberList(GameObject go)
	{
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		if (currentNumberListPage == 4)
			currentSelectPageNumber = 30;
		else if (currentNumberListPage == 3)
			currentSelectPageNumber = 20;
		else if (currentNumberListPage == 2)
			currentSelectPageNumber = 10;

		if (currentNumberListPage > 1)
			currentNumberListPage--;
		else
			return;
		UpdateItemTable();
		InitNumberAndOrder();
	}

	/// <summary>
	/// Moves to the next block and selects its first page. For example, block 1 selects page 11. In
	/// block 4 it returns before any redraw.
	/// </summary>
	void ClickRightNumberList(GameObject go)
	{
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		if (currentNumberListPage == 1)
			currentSelectPageNumber = 11;
		else if (currentNumberListPage == 2)
			currentSelectPageNumber = 21;
		else if (currentNumberListPage == 3)
			currentSelectPageNumber = 31;

		if (currentNumberListPage < 4)
			currentNumberListPage++;
		else
			return;

		UpdateItemTable();
		InitNumberAndOrder();
	}

	void ClickPageNumber(GameObject go)
	{
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		// The slot's object name gives its offset within the current block. For example, "Page4"
		// in block 2 selects page 14. A name not listed leaves the block base, (block - 1) * 10.
		int startNumber = (currentNumberListPage - 1) * 10;
		switch (go.name)
		{
			case "Page1":
				startNumber += 1;
				break;
			case "Page2":
				startNumber += 2;
				break;
			case "Page3":
				startNumber += 3;
				break;
			case "Page4":
				startNumber += 4;
				break;
			case "Page5":
				startNumber += 5;
				break;
			case "Page6":
				startNumber += 6;
				break;
			case "Page7":
				startNumber += 7;
				break;
			case "Page8":
				startNumber += 8;
				break;
			case "Page9":
				startNumber += 9;
				break;
			case "Page10":
				startNumber += 10;
				break;
		}

		currentSelectPageNumber = startNumber;
		InitNumberAndOrder();
		UpdateItemTable();
	}

	void ClickAllItemGetButton(GameObject go)
	{
		// The collider stays disabled on every path that does not show a notice. On the
		// confirmation path, the button is handed to StationDataManager through buttonAllGet.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		// An empty list for the current tab is refused before any popup or flag check.
		if (stationType == STATION_TYPE.REWARD && StationDataManager.Ins.playerStationRewardList.Count <= 0)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.STATION_ALL_NO);
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}
		else if (stationType == STATION_TYPE.POINT && StationDataManager.Ins.playerStationPointList.Count <= 0)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.STATION_ALL_NO);
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}

		// isGettingReward is set by CoClickAllGet before the server call, and isDoneGetReward is
		// set by UpdateItemTableForReward. While either one is true, only the STATION_NOW_ALL_GET
		// notice is shown.
		if (!StationDataManager.Ins.isGettingReward && !StationDataManager.Ins.isDoneGetReward)
		{
			PopUpManager.Instance.PopUp_YesORNoForStation(Message.Ins.STATION_DO_YOU_WANT_ALL_GET, ClickYesAllGet);
			StationDataManager.Ins.buttonAllGet = goAllItemGetButton;
		}
		else
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.STATION_NOW_ALL_GET);
			go.GetComponent<BoxCollider>().enabled = true;
		}
	}

	/// <summary>
	/// The GameObject argument is ignored. The coroutine always works on goAllItemGetButton.
	/// </summary>
	void ClickYesAllGet(GameObject go)
	{

		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		StartCoroutine(CoClickAllGet(goAllItemGetButton));
	}

	IEnumerator CoClickAllGet(GameObject go)
	{
		// The network check finishes before any list is read or changed.
		yield return StartCoroutine(SceneManager.Ins.VerifyNetworkState());

		// Removes an open common popup, found by its clone name, before the result popups are
		// shown.
		if(GameObject.Find("pfCommonPopup(Clone)") != null)
		{
			Destroy(GameObject.Find("pfCommonPopup(Clone)").gameObject);
		}
		// The reward branch first requires at least one entry outside the kinds counted by
		// CheckAllGetEnableForRewardType. It then requires card room: maxCardCnt must exceed
		// curCardCnt + cardCnt, so being exactly at capacity is refused.
		if (stationType == STATION_TYPE.REWARD && StationDataManager.Ins.playerStationRewardList.Count() > 0)
		{
			bool isEnableRewardAllget = CheckAllGetEnableForRewardType();
			if (!isEnableRewardAllget)
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.STATION_EXIST_NOT_ENABLE);
				go.collider.enabled = true;
				yield break;
			}

			int cardCnt = 0;
			if (UserDataManager.Ins.userData.maxCardCnt > UserDataManager.Ins.userData.curCardCnt + cardCnt)
			{
				// The busy flag is set before the overlay and the server call, so
				// ClickAllItemGetButton refuses a second request while this one is running.
				StationDataManager.Ins.isGettingReward = true;
				ShowAllGet();
				yield return StartCoroutine(StationDataManager.Ins.SetAllStation(stationType));
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.STATION_ALL_REWARD);
				// The table is redrawn only after SetAllStation completes, so it reads the list as
				// left by that call.
				UpdateItemTableForRewardForAllItemGet();
				GameObject.Find("PF_TopInfoMainScene(Clone)").GetComponent<TopInfoMainSceneCtr>().UpdateTopInfo();
			}
			else
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.STATION_CARD_COUNT_OVER);
				go.GetComponent<BoxCollider>().enabled = true;
				yield break;
			}
		}
		else if (stationType == STATION_TYPE.REWARD && StationDataManager.Ins.playerStationRewardList.Count() <= 0)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.STATION_ALL_NO);
			go.GetComponent<BoxCollider>().enabled = true;
			yield break;
		}

		if (stationType == STATION_TYPE.POINT && StationDataManager.Ins.playerStationPointList.Count() > 0)
		{
			// Sums reward_amount over the point entries whose reward_id is 710103. The claim is
			// refused when that sum would push friend_point above maxFP. For example, maxFP 100,
			// friend_point 90 and amounts 5 and 10 give 105, which is refused. A total of exactly
			// 100 is allowed.
			Model.UserInfo ui = UserDataManager.Ins.userData;
			int tempFP = 0;
			for (int i = 0; i < StationDataManager.Ins.playerStationPointList.Count; i++)
			{
				if (StationDataManager.Ins.playerStationPointList[i].reward_id == 710103)
				{
					tempFP += StationDataManager.Ins.playerStationPointList[i].reward_amount;
				}
			}

			if (ui.maxFP < (ui.friend_point + tempFP))
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.STATION_THERE_ARE_OVER_THING);
				go.GetComponent<BoxCollider>().enabled = true;
				yield break;
			}

			StationDataManager.Ins.isGettingReward = true;
			ShowAllGet();
			yield return StartCoroutine(StationDataManager.Ins.SetAllStation(stationType));
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.STATION_ALL_POINT);
			UpdateItemTableForRewardForAllItemGet();
			GameObject.Find("PF_TopInfoMainScene(Clone)").GetComponent<TopInfoMainSceneCtr>().UpdateTopInfo();
		}
		else if(stationType == STATION_TYPE.POINT && StationDataManager.Ins.playerStationPointList.Count() <= 0)
		{

			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.STATION_ALL_NO);
			go.GetComponent<BoxCollider>().enabled = true;
			yield break;
		} 
	}

	/// <summary>
	/// Creates the collect-all overlay under the scene's top panel. Scale and position are reset
	/// after reparenting so it appears at the panel's centre at full size. Depth 150 draws it above
	/// panels with lower depth.
	/// </summary>
	void ShowAllGet()
	{
		GameObject go = Instantiate(PrefabManager.Ins.PF_StationAllGet) as GameObject;
		go.transform.parent = SceneManager.Ins.topPanel.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0f, 0f, 0f);
		go.GetComponent<UIPanel>().depth = 150; 
	}

	/// <summary>
	/// Counts reward entries whose reward_id, as decimal text, starts with "794" or "75", or equals
	/// 710102. Collect-all is allowed only if at least one entry falls outside those. For example,
	/// 5 entries with 3 matches gives true, and 5 entries with 5 matches gives false.
	/// </summary>
	bool CheckAllGetEnableForRewardType()
	{
		bool isEnableRewardAllget = false;
		int cardCount = 0;
		cardCount += StationDataManager.Ins.playerStationRewardList.Count((x) =>
		{
			return x.reward_id.ToString().Substring(0, 3) == "794";
		});
		cardCount += StationDataManager.Ins.playerStationRewardList.Count((x) =>
		{
			return x.reward_id == 710102;
		});
		cardCount += StationDataManager.Ins.playerStationRewardList.Count((x) =>
		{
			return x.reward_id.ToString().Substring(0, 2) == "75";
		});

		if (StationDataManager.Ins.playerStationRewardList.Count > cardCount)
		{
			isEnableRewardAllget = true;
		}

		return isEnableRewardAllget;
	}
}
