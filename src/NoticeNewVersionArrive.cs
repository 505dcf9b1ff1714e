/*
 * Shows a new-version notice whose buttons either quit the app or open appstore_url, which must be
 * set before the market button is clicked.
 */
using UnityEngine;

public class NoticeNewVersionArrive : MonoBehaviour {
    GameObject goExitButton;
    GameObject goMarketButton;
    public string appstore_url { get; set; }

    void Awake()
    {
        goExitButton = transform.FindChild("Button").FindChild("GameExitButton").gameObject;
        goMarketButton = transform.FindChild("Button").FindChild("GoToMarket").gameObject;

        UIEventListener.Get(goExitButton).onClick = ClickExit;
        UIEventListener.Get(goMarketButton).onClick = ClickMarketButton;
    }

    void ClickExit(GameObject go)
    {
        Application.Quit();
    }
    void ClickMarketButton(GameObject go)
    {
        // Prints the literal text rather than the URL's value.
        print("appstore_url");
        Application.OpenURL(appstore_url);
    }
}
