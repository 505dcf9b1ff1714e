// Stand-in for NGUI's UIPlaySound: a sound played on request. There is no audio output here, so
// Play does nothing.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
    public AudioClip audioClip;

    public void Play()
    {
    }
}
