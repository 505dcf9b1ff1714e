/*
 * Shows a buy confirmation for one ref_shape_dungeon item and reports the choice through
 * callbacks. The panel stays invisible from Awake until InitGuildShopItemBuyPopup supplies the
 * item and callbacks; Start checks for that each frame, then fills in the name and price and shows
 * the panel. Confirm calls the buy callback with the item's reward_type and destroys the popup.
 * Any other way the popup gets disabled, Cancel included, fires the cancel callback from
 * OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Model;
using UnityEngine;

public class ShapeDungeonItemBuyPopup : MonoBehaviour
{
    private Action ItemBuyCancel;
    private Action<int> ItemBuy;

    private bool isReady = false;

    private UIPanel panel;
    private ref_shape_dungeon targetItem;
    private UILabel itemTitleLabel;
    private UILabel priceLabel;
    private GameObject goCancelButton;
    private GameObject goConfirmButton;
    private bool isItemBuy = false;
    void Awake()
    {
        this.panel = this.GetComponent<UIPanel>();
        this.itemTitleLabel = this.transform.FindChild("Confirm").FindChild("Title").FindChild("Label").GetComponent<UILabel>();
        this.priceLabel = this.transform.FindChild("Confirm").FindChild("Price").FindChild("Label").GetComponent<UILabel>();
        this.panel.alpha = 0;
        this.goCancelButton = this.transform.FindChild("Confirm").FindChild("ButtonCancel").gameObject;
        this.goConfirmButton = this.transform.FindChild("Confirm").FindChild("ButtonOk").gameObject;

        UIEventListener.Get(goCancelButton).onClick = ClickCancelButton;
        UIEventListener.Get(goConfirmButton).onClick = ClickConfirmButton;

        this.panel.alpha = 0;
    }

    IEnumerator Start()
    {
        while (!this.isReady) yield return null;

        this.UpdatePanel();
    }

    void OnDisable()
    {
        // Destroy disables the object first, so this also runs on Cancel; isItemBuy keeps a
        // confirmed purchase from also reporting a cancel.
        if (!this.isItemBuy && this.ItemBuyCancel != null) this.ItemBuyCancel();
    }

    public void InitGuildShopItemBuyPopup(ref_shape_dungeon aTargetItem, Action<int> aItemBuy, Action aItemBuyCancel = null)
    {
        this.ItemBuy = aItemBuy;
        this.ItemBuyCancel = aItemBuyCancel;
        this.targetItem = aTargetItem;
        this.isReady = true;
    }

    void UpdatePanel()
    {
        this.itemTitleLabel.text = this.targetItem.reward_name;
        this.priceLabel.text = this.targetItem.price.ToString("N0");
        this.panel.alpha = 1;
    }

    void ClickCancelButton(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        Destroy(this.gameObject);
    }

    void ClickConfirmButton(GameObject go)
    {
        // Set before Destroy so that OnDisable skips the cancel callback; ItemBuy must be non-null
        // by now.
        this.isItemBuy = true;
        go.collider.enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        this.ItemBuy(this.targetItem.reward_type);
        Destroy(this.gameObject);
    }
}
