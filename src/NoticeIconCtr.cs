/*
 * Wobbles its object with no end: after a random pause of 2 to 4 seconds, it tweens the Y scale to
 * 0.9, 1.1, 0.9 and back to 1, taking 0.1 s for each step.
 */
using UnityEngine;
using System.Collections;

public class NoticeIconCtr : MonoBehaviour {

	IEnumerator Start () {

		float delayTime = 0.0f;

		while(true)
		{
			delayTime = Random.Range(2.0f, 4.0f);

			yield return new WaitForSeconds(delayTime);
		
			// Each wait matches the 0.1 s tween, so each step finishes before the next begins.
			TweenScale.Begin(gameObject, 0.1f , new Vector3(1.0f, 0.9f, 1.0f));
			yield return new WaitForSeconds(0.1f);
			TweenScale.Begin(gameObject, 0.1f , new Vector3(1.0f, 1.1f, 1.0f));
			yield return new WaitForSeconds(0.1f);
			TweenScale.Begin(gameObject, 0.1f , new Vector3(1.0f, 0.9f, 1.0f));
			yield return new WaitForSeconds(0.1f);
			TweenScale.Begin(gameObject, 0.1f , new Vector3(1.0f, 1.0f, 1.0f));
			yield return new WaitForSeconds(0.1f);
		}
	}

}
