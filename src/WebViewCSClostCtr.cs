/*
 * Hides the parent object when the clicked object is named buttonCloseCS or buttonCloseNotice.
 */
using UnityEngine;

public class WebViewCSClostCtr : MonoBehaviour
{
    void OnClick()
    {
        if (name == "buttonCloseCS")//고객센터
            transform.parent.gameObject.SetActive(false);
        if (name == "buttonCloseNotice")
            transform.parent.gameObject.SetActive(false);
    }

}
