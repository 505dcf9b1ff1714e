/*
 * Builds one purchasable row in the event shop list. Awake caches the child widgets and hides both
 * button states and both reward visuals. InitPanelItem is called with the shared data and a buy
 * callback. It shows the purchases left today, turns on exactly one button state, and shows either
 * a memory-piece view or a plain sprite. Clicking buy checks the piece count against the price
 * locally before opening a confirmation popup, and that popup is handed the buy callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Model;
using UnityEngine;

public class ShapeDungeonPopupItem : MonoBehaviour
{
	//	참조 데이터 정보
	private List<ref_shape_dungeon> refShapeDungeonData;
	//	보유 아이템 정보
	private player_shape_dungeon playerShapeDungeonInfo;
	//	보유 이벤트 던전 정보
	private player_event_dungeon playerEventDungeon;
	//	UI
	private UILabel itemInfoLabel;
	private UILabel itemBuyLimitLabel;
	private UILabel itemPriceLabel;
	//	기본 아이템 스프라이트
	private UISprite rewardSprite;
	private GameObject goMemoriPiece;
	
	private GameObject goBuyButton;
	private GameObject goBuyDisableButton;
	//	아이템 구입 액션
	private System.Action<int> ItemBuyAction;

	private void Awake()
	{
		//	라벨
		itemInfoLabel = transform.FindChild("ItemLabel").GetComponent<UILabel>();
		itemBuyLimitLabel = transform.FindChild("DayBuyLimitLabel").FindChild("Label").GetComponent<UILabel>();

		//	버튼
		goBuyButton = transform.FindChild("BuyButton").FindChild("BuyEnableState").gameObject;
		itemPriceLabel = goBuyButton.transform.FindChild("CountLabel").GetComponent<UILabel>();
		goBuyDisableButton = transform.FindChild("BuyButton").FindChild("BuyDisableState").gameObject;
		// Both states start off so that InitPanelItem can turn on only the one that applies.
		goBuyButton.SetActive(false);
		goBuyDisableButton.SetActive(false);

		//	아이템 스프라이트
		rewardSprite = transform.FindChild("RewardImage").FindChild("RewardSprite").GetComponent<UISprite>();
		goMemoriPiece = transform.FindChild("RewardImage").FindChild("MemoriPiece").FindChild("PF_Memory_Piece").gameObject;
		// Both reward visuals stay hidden until InitPanelItem knows which kind of reward this row
		// shows.
		rewardSprite.alpha = 0;
		goMemoriPiece.SetActive(false);
	}

	/// <summary>
	/// 데이터로 초기화
	/// </summary>
	public void InitPanelItem(List<ref_shape_dungeon> aRefShapeDungeonData,
		player_shape_dungeon aPlayerShapeDungeonInfo, player_event_dungeon aPlayerEventDungeon, System.Action<int> aItemBuyAction)
	{
		ItemBuyAction = aItemBuyAction;
		refShapeDungeonData = aRefShapeDungeonData;
		playerShapeDungeonInfo = aPlayerShapeDungeonInfo;
		playerEventDungeon = aPlayerEventDungeon;
		// Single throws if no reference row, or more than one, has this entry's reward_type.
		ref_shape_dungeon itemRefInfo = aRefShapeDungeonData.Single(x => x.reward_type == aPlayerShapeDungeonInfo.reward_type);
		itemInfoLabel.text = itemRefInfo.reward_name;
		//	구매제한(일일 제한 개수 - 오늘 구매 개수)
		int todayBuy = aPlayerShapeDungeonInfo.reward_count;
		// For example, a limit of 5 with 2 bought gives 3. With 7 bought the result is clamped to
		// 0, and the disabled state is shown.
		int iBuyLimit = Mathf.Clamp(itemRefInfo.day_buy_limit - todayBuy, 0, 99999);
		StringBuilder sb = new StringBuilder();
		sb.Append("1일 ").Append(iBuyLimit).Append("개 제한");
		itemBuyLimitLabel.text = sb.ToString();
		//	버튼 활성/비활성
		if (iBuyLimit > 0)
		{
			goBuyButton.SetActive(true);
			sb.Remove(0, sb.Length);
			sb.Append("X").Append(itemRefInfo.price);
			itemPriceLabel.text = sb.ToString();
			// Only the enabled state gets a click handler.
			UIEventListener.Get(goBuyButton).onClick = ClickItemBuy;
		}
		else
		{
			goBuyDisableButton.SetActive(true);
		}
		//	조각 이미지 일 경우
		if (InitGameManager.Ins.ref_summongacha_memory.Exists(x => x.piece_id == itemRefInfo.reward_id))
		{
			//	조각 초기화
			ref_summongacha_memory piece = InitGameManager.Ins.ref_summongacha_memory.Single(x => x.piece_id == itemRefInfo.reward_id);
			goMemoriPiece.SetActive(true);
			goMemoriPiece.AddComponent<SummongachaMemoryPiece>().Init(piece, itemRefInfo.reward_amount);
		}
		//	일반 이미지 일 경우
		else
		{
			rewardSprite.alpha = 1;
			// The sprite name is reward_id written as decimal text, so the atlas needs a sprite
			// with that exact name.
			rewardSprite.spriteName = itemRefInfo.reward_id.ToString();
		}
	}

	/// <summary>
	/// 아이템 구입 팝업
	/// </summary>
	private void ClickItemBuy(GameObject go)
	{
		// The collider stays off until the early return below, or until the confirmation popup
		// runs the closing action.
		go.GetComponent<Collider>().enabled = false;
		//	SE 컨트롤
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		//	아이템 REF 데이터 얻기
		ref_shape_dungeon itemRefInfo = refShapeDungeonData.Single(x => x.reward_type == playerShapeDungeonInfo.reward_type);
		//	보유 조각 개수
		int currentPiece = playerEventDungeon.current_count;
		//	보유 조각이 부족할 경우
		if (currentPiece < itemRefInfo.price)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.SHAPE_DUNGEON_ITEM_BUY_FAIL4, null);
			go.GetComponent<Collider>().enabled = true;
			return;
		}
		//	아이템 구매 팝업
		GameObject popup = NGUITools.AddChild(SceneManager.Ins.topPanel , PrefabManager.Ins.PF_ShapeDungeonItemBuyPopup);
		// The last argument turns this button's collider back on when it is invoked.
		popup.AddComponent<ShapeDungeonItemBuyPopup>().InitGuildShopItemBuyPopup(itemRefInfo, ItemBuyAction, () =>
		{
			go.GetComponent<Collider>().enabled = true;
		});
	}
}
