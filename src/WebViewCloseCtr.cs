/*
 * Plays the cancel sound on click and destroys this object's parent, closing the panel it belongs
 * to.
 */
using UnityEngine;

public class WebViewCloseCtr : MonoBehaviour
{
    void OnClick()
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        NGUITools.Destroy(gameObject.transform.parent.gameObject);
    }
}
