using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Popup shown when the card deck has no room for more cards. "Close" runs the caller's close
/// action; "Card deck" closes the panel the popup came from and goes to the card inventory, where
/// cards can be sold or the deck expanded.
/// </summary>
public class CardSlotNotEnough : MonoBehaviour
{
	private GameObject buttonClose;
	private GameObject buttonCardDeck;

	private Action onClose;
	private Action onMove;
	private GameObject goPanelToClose;

	void Awake()
	{
		buttonClose = transform.FindChild("ButtonClose").gameObject;
		buttonCardDeck = transform.FindChild("ButtonCardDeck").gameObject;
		UIEventListener.Get(buttonClose).onClick = ClickClose;
		UIEventListener.Get(buttonCardDeck).onClick = ClickCardDeck;
	}

	/// <summary>
	/// aOnClose runs on close; aOnMove (may be null) runs before leaving for the card inventory;
	/// aPanelToClose (may be null) is destroyed on leaving. isFromStation marks the station as the
	/// place to come back to.
	/// </summary>
	public void Init(Action aOnClose, Action aOnMove, GameObject aPanelToClose, bool isFromStation)
	{
		onClose = aOnClose;
		onMove = aOnMove;
		goPanelToClose = aPanelToClose;
		if (isFromStation)
		{
			StationDataManager.Ins.isCheckStation = true;
		}
	}

	/// <summary>
	/// From the station: the station panel is closed when the player goes to the card inventory.
	/// </summary>
	public void InitFromStation(Action aOnClose, GameObject aStationPanel)
	{
		Init(aOnClose, null, aStationPanel, true);
	}

	void ClickClose(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		if (onClose != null)
		{
			onClose();
		}
		Destroy(gameObject);
	}

	void ClickCardDeck(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		if (onMove != null)
		{
			onMove();
		}
		if (goPanelToClose != null)
		{
			Destroy(goPanelToClose);
		}
		SceneManager.Ins.LoadScene("CardInvenScene");
		Destroy(gameObject);
	}
}
