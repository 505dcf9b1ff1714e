/*
 * Sweeps six line sprites from right to left as a battle cut-scene effect. Awake caches the
 * children Effect1 to Effect6, their sprites and starting world positions, and hides them.
 * LineEffectStart resets each line to a random offset on the right, then the coroutine shows every
 * line and starts one tween per line. Each tween's completion callback hides its own line and puts
 * it back at its start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class BattleCutSceneLineEffect : MonoBehaviour {
    /// <summary>
    /// Length of one sweep in seconds before time scaling; with the random start delay of up to 0.3
    /// s, each line ends within 0.9 s at a time scale of 1.
    /// </summary>
    private const float TOTAL_ANIAMTION_TIME = 0.6f;

    private GameObject[] goLineEffect = new GameObject[6];

    private UISprite[] lineEffectSprite = new UISprite[6];
    private Vector3[] originPos = new Vector3[6];

    /// <summary>
    /// Kept so that a restart can kill sweeps that are still running.
    /// </summary>
    private Tweener[] tweener = new Tweener[6];

    private void Awake() {
        goLineEffect[0] = transform.FindChild("Effect1").gameObject;
        goLineEffect[1] = transform.FindChild("Effect2").gameObject;
        goLineEffect[2] = transform.FindChild("Effect3").gameObject;
        goLineEffect[3] = transform.FindChild("Effect4").gameObject;
        goLineEffect[4] = transform.FindChild("Effect5").gameObject;
        goLineEffect[5] = transform.FindChild("Effect6").gameObject;

        lineEffectSprite[0] = goLineEffect[0].GetComponent<UISprite>();
        lineEffectSprite[1] = goLineEffect[1].GetComponent<UISprite>();
        lineEffectSprite[2] = goLineEffect[2].GetComponent<UISprite>();
        lineEffectSprite[3] = goLineEffect[3].GetComponent<UISprite>();
        lineEffectSprite[4] = goLineEffect[4].GetComponent<UISprite>();
        lineEffectSprite[5] = goLineEffect[5].GetComponent<UISprite>();

        for(int i = 0; i < goLineEffect.Length; ++i) {
            // This world-space copy is the rest position that each reset and each completed sweep
            // returns to.
            originPos[i] = new Vector3(goLineEffect[i].transform.position.x, goLineEffect[i].transform.position.y, goLineEffect[i].transform.position.z);
            lineEffectSprite[i].alpha = 0f;
        }
    }

    private void InitPosition() {
        for(int i = 0; i < goLineEffect.Length; ++i) {
            if(tweener[i] != null) {
                // Without the kill, an old tween would keep moving the line after it has been
                // repositioned.
                tweener[i].Kill();
            }
            lineEffectSprite[i].alpha = 0f;
            goLineEffect[i].transform.position = originPos[i];
            // The world position is restored first and then offset in local space, e.g. by 1500
            // units to the right.
            goLineEffect[i].transform.localPosition += (Vector3.right * Random.Range(1300f, 1800f));
        }
    }

    public void LineEffectStart(float aTimeScale, UpdateType aUpdateType) {
        InitPosition();
        StartCoroutine(CoLineEffectStart(aTimeScale, aUpdateType));
    }

    private IEnumerator CoLineEffectStart(float aTimeScale, UpdateType aUpdateType) {
        for(int i = 0; i < lineEffectSprite.Length; ++i) {
            lineEffectSprite[i].alpha = 1f;
        }
        for(int i = 0; i < goLineEffect.Length; ++i) {
            TweenParms parms = new TweenParms();
            // The move is relative and uses a new random value: an offset of +1500 with a roll of
            // 1600 gives a move of -3200, ending 1700 to the left of the rest position.
            parms.Prop("localPosition", (2f * Vector3.left) * Random.Range(1300f, 1800f), true);
            // The random delays stagger the lines. They are already visible at their start points
            // during the delay.
            parms.Delay(Random.Range(0f, 0.3f));
            parms.Ease(EaseType.Linear);
            // The index travels as a tween parameter so that the shared callback knows which line
            // finished.
            parms.OnComplete(LineEffectEnd, i);
            parms.TimeScale(aTimeScale);
            parms.UpdateType(aUpdateType);
            tweener[i] = HOTween.To(goLineEffect[i].transform, TOTAL_ANIAMTION_TIME, parms);
        }
        yield return null;
    }

    private void LineEffectEnd(TweenEvent data) {
        // The first tween parameter is the index i that was passed to OnComplete.
        int index = (int)((object[])data.parms)[0];
        lineEffectSprite[index].alpha = 0f;
        goLineEffect[index].transform.position = originPos[index];
    }
}
