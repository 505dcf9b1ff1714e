/*
 * Each time the object is enabled, a coroutine waits 0.1 seconds and then resets the child
 * ScrollView to its start position.
 */
using UnityEngine;
using System.Collections;

public class ScrollViewFirstOrder : MonoBehaviour
{
    UIScrollView scrollView;

    // Use this for initialization
    void Awake ()
    {
        scrollView = transform.FindChild("ScrollView").GetComponent<UIScrollView>();
    }

    void OnEnable ()
    {
        StartCoroutine(ScrollViewRePosition());
    }

    IEnumerator ScrollViewRePosition ()
    {
        yield return new WaitForSeconds (0.1f);
        scrollView.ResetPosition();
    }
}
