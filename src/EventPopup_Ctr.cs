/*
 * Fills one scrolling NGUI label with text built from EventDataManager's tables. Awake caches the
 * scroll view, label and close button, so Init_EventPopup must be called after Awake.
 * Init_EventPopup keeps the events whose window holds the local clock and orders them by
 * view_rank. It then appends one block per event, using the player's progress row matched on both
 * event_id and event_quest_id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Model;

/// <summary>
/// Lobby event popup: lists the events open now (name, period, and the player's progress and
/// reward state) from the event info EventDataManager has just loaded. Close destroys it.
/// </summary>
public class EventPopup_Ctr : MonoBehaviour
{
    private UILabel eventList_Label;
    private UIScrollView scrollView;
    private GameObject close_Button;

    void Awake()
    {
        scrollView = transform.FindChild("ScrollView").GetComponent<UIScrollView>();
        eventList_Label = scrollView.transform.FindChild("EventList_Label").GetComponent<UILabel>();
        close_Button = transform.FindChild("Close_Button").gameObject;
        UIEventListener.Get(close_Button).onClick = Click_Close;
    }

    public void Init_EventPopup()
    {
        System.DateTime now = System.DateTime.Now;
        // Both ends are inclusive and are compared with the device's local time, so an event open
        // from 10:00 to 12:00 still shows at exactly 12:00.
        List<ref_event> openEvents = EventDataManager.Ins.ref_event_list
            .Where(r => r.open_time <= now && now <= r.close_time)
            .OrderBy(r => r.view_rank)
            .ToList();

        StringBuilder sb = new StringBuilder();
        foreach (ref_event refEvent in openEvents)
        {
            player_event playerEvent = EventDataManager.Ins.player_event_list
                .FirstOrDefault(r => r.event_id == refEvent.event_id && r.event_quest_id == refEvent.event_quest_id);

            // [FFFE00] colors the event name, and [FFFFFF] switches back to white for the lines
            // after it.
            sb.Append("[FFFE00]").Append(refEvent.event_name).Append("[FFFFFF]\n");
            sb.Append(refEvent.open_time.ToString("M/d HH:mm")).Append(" ~ ").Append(refEvent.close_time.ToString("M/d HH:mm")).Append("\n");
            // No player row means the quest is not completed, and a received reward outranks
            // completion. Otherwise target_count is shown with group separators, for example 1234
            // as 1,234 under an English culture.
            if (playerEvent == null)
            {
                sb.Append(Message.Ins.EVENT_NOT_QUEST_COMPLETE);
            }
            else if (playerEvent.receive_reward == 1)
            {
                sb.Append(Message.Ins.EVENT_ALREADY_RECEIVE_REWARD);
            }
            else if (playerEvent.complete_event == 1)
            {
                sb.Append(Message.Ins.EVENT_QUEST_COMPLETE);
            }
            else
            {
                sb.Append(playerEvent.target_count.ToString("N0"));
            }
            sb.Append("\n\n");
        }

        // With no open events, the EVENT_OVER_TIME message replaces the empty text, and
        // ResetPosition scrolls back to the top for the new length.
        eventList_Label.text = openEvents.Count > 0 ? sb.ToString() : Message.Ins.EVENT_OVER_TIME;
        scrollView.ResetPosition();
    }

    void Click_Close(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        Destroy(gameObject);
    }
}
