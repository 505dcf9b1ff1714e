/*
 * Shows a maintenance notice with two buttons: one quits the app, and the other opens the page set
 * in cafe_url.
 */
using UnityEngine;

public class NoticeMaintenance : MonoBehaviour
{
    GameObject goExitButton;
    GameObject goCafeButton;

    public string cafe_url { get; set; }

    void Awake()
    {
        goExitButton = transform.FindChild("Button").FindChild("GameExitButton").gameObject;
        goCafeButton = transform.FindChild("Button").FindChild("GoToCafe").gameObject;

        UIEventListener.Get(goCafeButton).onClick = ClickCafeButton;
        UIEventListener.Get(goExitButton).onClick = ClickExit;
    }

    void ClickExit(GameObject go)
    {
        Application.Quit();
    }
    void ClickCafeButton(GameObject go)
    {
        bool result = false;
        // The notice is removed instead of opening the page when characters 1 through 10 of the
        // device's unique id match any entry in enableDeviceID. Substring(1, 10) throws if the id
        // is shorter than 11 characters.
        for (int i = 0; i < SceneManager.Ins.enableDeviceID.Length; i++)
        {
            print("기기아이디------" + SystemInfo.deviceUniqueIdentifier.Substring(1, 10));
            print("등록된 아이디 " + i + "번째" + SceneManager.Ins.enableDeviceID[i]);

            if (SystemInfo.deviceUniqueIdentifier.Substring(1, 10) == SceneManager.Ins.enableDeviceID[i])
            {
                result = true;
                break;
            }
        }

        if (!result)
        {
            Application.OpenURL(cafe_url);
        }
        else
        {
            Destroy(gameObject);
        }

    }
}
