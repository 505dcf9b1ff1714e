// Stand-in for the UniWebView plugin's UniWebView component: an in-game web page. Plain here: it
// keeps the address it is given and shows nothing.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public string url;
}
