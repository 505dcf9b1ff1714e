/*
 * Shows a confirmation popup before a summon gacha memory piece is used. Awake caches the labels
 * and wires the two buttons. The creator must then call InitPanel, which looks up the entry for
 * the card's piece_id and fills in the title, the piece price and the luna cost. Confirm compares
 * the player's luna against that cost, then either asks the data manager to use the piece or
 * offers the luna shop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// 소환가챠 기억의단편 사용하기 전 팝업 컨트롤.
/// </summary>
public class SummongachaMemoryTryPopup : MonoBehaviour {
	
	bool isReady = false;
	
	Model.player_summongachar_memory targetCard;
	
	UILabel titleLabel;
	UILabel piecePriceLabel;
	UILabel noticeLabel;
	
	GameObject goConfirmButton;
	GameObject goCancelButton;
	GameObject goPanelOpenButton;
	
	UILabel labelLuna;
	
	void Awake ()
	{
		titleLabel = transform.FindChild("Title").FindChild("Label").GetComponent<UILabel>();
		piecePriceLabel = transform.FindChild("Notice").FindChild("Price").FindChild("Label").GetComponent<UILabel>();
		goConfirmButton = transform.FindChild("Buttons").FindChild("ConfirmButton").gameObject;
		goCancelButton = transform.FindChild("Buttons").FindChild("CancelButton").gameObject;
		noticeLabel = transform.FindChild("Notice").FindChild("Label").GetComponent<UILabel>();
		labelLuna = transform.FindChild("Notice").FindChild("Luna").FindChild("LabelLuna").GetComponent<UILabel>();
		
		UIEventListener.Get (goConfirmButton).onClick = ClickConfirmButton;
		UIEventListener.Get (goCancelButton).onClick = ClickCancelButton;
	}
	
	/// <summary>
	/// Yields once per frame until InitPanel sets isReady, and does nothing more once it is ready.
	/// </summary>
	IEnumerator Start ()
	{
		while (! isReady)
		{
			yield return null;
		}
	}
	
	public void InitPanel (Model.player_summongachar_memory aTargetCard, GameObject aPanelOpenButton)
	{
		targetCard = aTargetCard;
		// Single throws unless exactly one server entry shares the card's piece_id, so the memory
		// list must be loaded before this runs.
		Model.bl_summongacha_memory serverModel = SummongachaDataManager.Ins.summongachaMemoriCardListInfo.Single(x => x.piece_id == targetCard.piece_id);
		
		
		titleLabel.text = aTargetCard.card_name;
		
		piecePriceLabel.text = serverModel.need_piece.ToString();
		
		// N0 adds group separators and drops decimals, so 12000 shows as 12,000 in an en-US
		// culture.
		labelLuna.text = serverModel.need_luna.ToString("N0");
		
		
		isReady = true;
	}
	
	void ClickConfirmButton (GameObject goButton)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		// The cost is read from the list again at click time rather than taken from a stored copy.
		Model.bl_summongacha_memory serverModel = SummongachaDataManager.Ins.summongachaMemoriCardListInfo.Single(x => x.piece_id == targetCard.piece_id);
		
		if (UserDataManager.Ins.userData.luna >= serverModel.need_luna)
		{
			SummongachaDataManager.Ins.SummonGachaUseMemoryPiece(targetCard.piece_id);
		}
		else
		{
			PopUpManager.Instance.PopUp_YesORNo(Message.Ins.SHOP_NO_LUNA, ShopDataManager.Ins.LoadShopForLuna);
		}
		
		// Runs on both branches, so the popup closes whether the piece was used or the shop prompt
		// opened.
		Destroy (gameObject);
	}
	
	void ClickCancelButton (GameObject goButton)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		Destroy (gameObject);
	}
}
