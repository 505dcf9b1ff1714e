/*
 * Builds and closes a scrollable list of messenger entries. Awake caches the close button, scroll
 * view and grid. Start then fills the grid one frame later by joining the reference messenger list
 * with the player's progress. Each created MessengerListItem holds a reference back to this
 * controller, so it can call ResetGridPosition when it removes itself. Closing plays a short
 * scale-and-fade animation and then destroys the whole panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MessengerCtr : MonoBehaviour
{
    GameObject buttonClose;
    UIScrollView listScrollView;
    UIGrid listGrid;

    void Awake()
    {
        buttonClose = transform.FindChild("buttonClose").gameObject;
        listScrollView = transform.FindChild("spriteListBG").FindChild("TaskList").GetComponent<UIScrollView>();
        listGrid = listScrollView.gameObject.transform.FindChild("Grid").GetComponent<UIGrid>();
        UIEventListener.Get(buttonClose).onClick = ClickClose;
    }

    IEnumerator Start ()
    {
        // Resumes on the next frame, so the list is built after this frame rather than inside
        // Start itself.
        yield return null;
        SetCurrentMessengerData();
    }

    void SetCurrentMessengerData()
    {
        int i = 0;
        foreach(var data in InitGameManager.Ins.refMessengerNeoList)
        {
            // This is null when the player has no entry for this id or the id is above the
            // player's level, and such items are still shown with null progress. SingleOrDefault
            // throws if two progress entries share an id.
            Model.player_messenger playerMessengerInfo = UserDataManager.Ins.playerMessenger.SingleOrDefault(x => x.messenger_id == data.messenger_id  && x.messenger_id <= UserDataManager.Ins.userData.player_level);
            i++;
            // when player complete all mission and received final reward, hide this item
            if (playerMessengerInfo != null && playerMessengerInfo.get_after_reward == 2)
            {
                continue;
            }
            // show task list
            GameObject objMessengerItem = Instantiate(PrefabManager.Ins.PF_MessengerList) as GameObject;
            objMessengerItem.transform.parent = listGrid.transform;
            objMessengerItem.transform.localPosition = Vector3.zero;
            objMessengerItem.transform.localScale = Vector3.one;

            MessengerListItem comp = objMessengerItem.AddComponent<MessengerListItem>();
            comp.messengerCtr = this;
            comp.playerMessengerInfo = playerMessengerInfo;
            comp.messengerInfo = data;
        }
        // The grid is laid out once, after every item has been parented, rather than once per
        // item.
        listGrid.Reposition();
    }

    public void ResetGridPosition(GameObject item)
    {
        // Destroy takes effect at the end of the frame, so the grid is repositioned only after a
        // short wait; otherwise the layout would still include the removed item.
        Destroy(item);
        StartCoroutine(ScrollViewPositionReset());
    }

    IEnumerator ScrollViewPositionReset()
    {
        yield return new WaitForSeconds(0.05f);
        listGrid.Reposition();
        yield return new WaitForSeconds(0.05f);
        listScrollView.ResetPosition();
    }



    void ClickClose(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        StartCoroutine(CoClickClose(go));
    }
    IEnumerator CoClickClose(GameObject go)
    {
        go.collider.enabled = false;
        // Grows the panel to 1.1 over 0.05 s, then shrinks it to zero and fades it out over 0.1 s
        // before it is destroyed.
        TweenScale.Begin(gameObject, 0.05f, new Vector3(1.1f, 1.1f, 0f));
        yield return new WaitForSeconds(0.05f);
        TweenScale.Begin(gameObject, 0.1f, new Vector3(0f, 0f, 0f));
        TweenAlpha.Begin(gameObject, 0.1f, 0f);


        // 꿈의 메신저 답가시오 15렙 때 샵오픈하기 !!!!!!!
         if (UserDataManager.Ins.userData.player_level == 15 && PopupShopManager.Ins.bonusShop_State.Where(r => r.package_id == 315).Single().package_state == 0)
        {
            
            PopupShopManager.Ins.ShowPopupShop_BonusStore_id300(UserDataManager.Ins.userData.player_level);
            PopupShopManager.Ins.PopupShop_AnimationStart();
        }

        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }
}
