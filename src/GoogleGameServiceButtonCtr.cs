/*
 * Wires two child buttons so they open the Google Play achievements and leaderboard screens
 * through GooglePlayGameManager. Each click runs the same steps: it plays the shared button
 * effect, removes any object named OPERATOR_VOICE, then opens the screen.
 */
using UnityEngine;
using GooglePlayGames;

public class GoogleGameServiceButtonCtr : MonoBehaviour
{
    private GameObject buttonLeaderBoard;
    private GameObject buttonAchieve;

    void Awake()
    {
        // Children are looked up by exact name once, in Awake; if a child is renamed, FindChild
        // returns null and this line throws.
        this.buttonAchieve = transform.FindChild("buttonAchieve").gameObject;
        this.buttonLeaderBoard = transform.FindChild("buttonLeaderBoard").gameObject;

        UIEventListener.Get(this.buttonAchieve).onClick = ClickAchieve;
        UIEventListener.Get(this.buttonLeaderBoard).onClick = ClickLeaderBoard;
    }

    void ClickAchieve(GameObject go)
    {
        // The collider is turned off at the start of the handler and back on at its end, both
        // within the same call.
        go.GetComponent<BoxCollider>().enabled = false;

        StartCoroutine(EffectManager.Ins.ClickButton(go));

        if (GameObject.Find("OPERATOR_VOICE") != null)
            GameObject.Destroy(GameObject.Find("OPERATOR_VOICE"));

        GooglePlayGameManager.Ins.ShowAchievement();

        go.GetComponent<BoxCollider>().enabled = true;

    }

    void ClickLeaderBoard(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

            StartCoroutine(EffectManager.Ins.ClickButton(go));

        if (GameObject.Find("OPERATOR_VOICE") != null)
            GameObject.Destroy(GameObject.Find("OPERATOR_VOICE"));

        GooglePlayGameManager.Ins.ShowLeaderboard();

        go.GetComponent<BoxCollider>().enabled = true;

    }
}
