/*
 * A raid dialogue with a help button and a cancel button that reports the choice through isChoice
 * and helpFlag. Help sets helpFlag to 1, sends a push with the player's nickname and only then
 * sets isChoice and destroys itself. Cancel sets helpFlag to 0 and isChoice right away but leaves
 * the object alive.
 */
using UnityEngine;
using System.Collections;

public class RaidHelpDialogue : MonoBehaviour {
    private GameObject goHelpToFriendButton;
    private GameObject goCancelButton;

    public bool isChoice { get; set; }
    public int helpFlag { get; set; }

    private void Awake() {
        helpFlag = 0;
        isChoice = false;
        goHelpToFriendButton = transform.FindChild("Buttons").FindChild("HelpToFriendButton").gameObject;
        goCancelButton = transform.FindChild("Buttons").FindChild("CancelButton").gameObject;
        UIEventListener.Get(goHelpToFriendButton).onClick = ClickHelpToFriend;
        UIEventListener.Get(goCancelButton).onClick = ClickCancel;
    }

    private void ClickHelpToFriend(GameObject go) {
        // Both colliders are turned off so that neither button can fire again or after the other.
        go.GetComponent<BoxCollider>().enabled = false;
        goCancelButton.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));

        helpFlag = 1;
        StartCoroutine(CoClickHelpToFriend());
    }

    private IEnumerator CoClickHelpToFriend() {
        // isChoice stays false until the push coroutine has finished, so helpFlag is already 1 by
        // the time it turns true.
        yield return StartCoroutine(UserDataManager.Ins.SendPush(UserDataManager.Ins.userData.player_nickName));
        isChoice = true;
        Destroy(gameObject);
    }

    private void ClickCancel(GameObject go) {
        go.GetComponent<BoxCollider>().enabled = false;
        goHelpToFriendButton.GetComponent<BoxCollider>().enabled = false;

        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

        helpFlag = 0;
        // Unlike the help path, this path does not destroy the dialogue.
        isChoice = true;
    }
}
