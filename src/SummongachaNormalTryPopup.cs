/*
 * Confirmation popup for a normal summon. InitPanel sets the piece icon, title and price for the
 * given type and records the button that opened the popup. Confirm asks SummongachaDataManager to
 * summon with that type; cancel only closes. Both buttons destroy the popup, but only cancel
 * re-enables the opening button's collider.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SummongachaNormalTryPopup : MonoBehaviour
{
    // 레전드,영웅 소환 카드 파편 이름
    private const string LEGEND_PIECE_ICON_NAME = "piece_icon1";
    private const string HERO_PIECE_ICON_NAME = "piece_icon2";

    /// <summary>
    /// Set only by InitPanel; Start polls it.
    /// </summary>
    private bool isReady = false;

    private SUMMONGACHA_TYPE summongachaType;
    private Model.player_summongachar_memory targetCard;

    private UILabel titleLabel;
    private UILabel piecePriceLabel;
    private UISprite pieceSprite;

    private GameObject goConfirmButton;
    private GameObject goCancelButton;
    private GameObject goPanelOpenButton;
    private GameObject lunaObject;

    void Awake()
	{
        titleLabel      = this.transform.FindChild("Title").FindChild("Label").GetComponent<UILabel>();
        piecePriceLabel = this.transform.FindChild("Notice").FindChild("Price").FindChild("Label").GetComponent<UILabel>();
        pieceSprite     = this.transform.FindChild("Notice").FindChild("Price").FindChild("Icon").GetComponent<UISprite>();
        goConfirmButton = this.transform.FindChild("Buttons").FindChild("ConfirmButton").gameObject;
        goCancelButton  = this.transform.FindChild("Buttons").FindChild("CancelButton").gameObject;
        lunaObject = this.transform.FindChild("Notice").FindChild("Luna").gameObject;

        UIEventListener.Get(goConfirmButton).onClick = ClickConfirmButton;
        UIEventListener.Get(goCancelButton).onClick = ClickCancelButton;
	}


	/// <summary>
	/// Hides the Luna object, then waits each frame until InitPanel has run; nothing follows the
	/// wait.
	/// </summary>
	IEnumerator Start()
	{
        lunaObject.SetActive(false);
        while (!isReady)
		{
			yield return null;
		}
	}

    
    public void InitPanel(GameObject aPanelOpenButton, SUMMONGACHA_TYPE aSummongachaType)
    {
        this.goPanelOpenButton = aPanelOpenButton;
        this.summongachaType = aSummongachaType;

        // Every type other than HERO, MEMORY included, gets the legend icon, the legend title and
        // a price of 50.
        if (aSummongachaType == SUMMONGACHA_TYPE.HERO)
        {
            this.pieceSprite.spriteName = HERO_PIECE_ICON_NAME;
            this.titleLabel.text = "영웅 뽑기";
            this.piecePriceLabel.text = "100";
        }
        else
        {
            this.pieceSprite.spriteName = LEGEND_PIECE_ICON_NAME;
            this.titleLabel.text = "미지 뽑기";
            this.piecePriceLabel.text = "50";
        }

        isReady = true;
    }

    void ClickConfirmButton(GameObject goButton)
    {
        // Disabling the collider stops repeat clicks while the popup is being destroyed at the end
        // of the frame.
        goButton.collider.enabled = false;

        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        SummongachaDataManager.Ins.SummonGacha(this.summongachaType);

        Destroy(this.gameObject);
    }

    void ClickCancelButton(GameObject goButton)
    {
        goButton.collider.enabled = false;

        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

        // InitPanel must have run before cancel, or goPanelOpenButton is null and this line
        // throws.
        this.goPanelOpenButton.collider.enabled = true;

        Destroy(this.gameObject);
    }
}
