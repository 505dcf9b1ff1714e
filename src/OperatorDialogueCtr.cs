/*
 * Closes the object it is attached to: each frame it checks whether an object named OPERATOR_VOICE
 * is playing audio, and if so it waits one second, then scales and fades the object to zero.
 */
using UnityEngine;
using System.Collections;

public class OperatorDialogueCtr : MonoBehaviour {

    /// <summary>
    /// Set while OPERATOR_VOICE plays and cleared after the close tweens start.
    /// </summary>
    bool isClose;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        if (GameObject.Find("OPERATOR_VOICE") != null)
        {
            if (GameObject.Find("OPERATOR_VOICE").GetComponent<AudioSource>().audio.isPlaying)
            {
                isClose = true;
            }
        }
        if (isClose)
        {
            print("대화창 끕니다");
            EffectCloseDialogue();
        }
	}
    public void EffectCloseDialogue()
    {
        StartCoroutine(CoEffectCloseDialogue());
    }
    IEnumerator CoEffectCloseDialogue()
    {
        yield return new WaitForSeconds(1.0f);
        TweenScale.Begin(this.gameObject, 0.1f, new Vector3(0, 0, 0));
        TweenAlpha.Begin(this.gameObject, 0.1f, 0);
        isClose = false;
    }
}
