using UnityEngine;
using System.Collections;
using Model;

/// <summary>
/// Speech balloon in the lobby for the messenger note the player has not answered yet: the
/// sender's name and note over the lobby, shown until tapped. Closed, the note's rank-up reward is
/// taken (the server answers the missions again); the coroutine ends once it is.
/// </summary>
public class MessengerDialogueCtr : MonoBehaviour
{
    public csLoadMainPage loadMainpage { get; set; }

    private bool isClosed;

    public IEnumerator createMessengerDialogue(ref_messenger_neo messengerInfo)
    {
        GameObject balloon = Instantiate(PrefabManager.Ins.PF_Dialogue_Common2) as GameObject;
        balloon.transform.parent = SceneManager.Ins.topPanel.transform;
        balloon.transform.localPosition = Vector3.zero;
        balloon.transform.localScale = Vector3.one;

        balloon.transform.FindChild("Label").GetComponent<UILabel>().text = "[FFFE00]" + messengerInfo.name + "[FFFFFF]\n" + messengerInfo.comment;
        UIEventListener.Get(balloon).onClick = (go) => { isClosed = true; };

        while (!isClosed && balloon != null)
        {
            yield return null;
        }

        Destroy(balloon);
        yield return StartCoroutine(MessengerDataManager.Ins.GiveMessengerRankUpReward(messengerInfo.messenger_id));
        Destroy(gameObject);
    }
}
