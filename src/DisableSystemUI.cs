using UnityEngine;

/// <summary>
/// Hides the device's navigation and status bars (Android immersive mode) so a touch near the edge
/// does not bring them up over the game. Other platforms have none to hide.
/// </summary>
public class DisableSystemUI : MonoBehaviour
{
    // View.SYSTEM_UI_FLAG_HIDE_NAVIGATION | FULLSCREEN | IMMERSIVE_STICKY | LAYOUT_* flags.
    private const int IMMERSIVE_FLAGS = 0x00000002 | 0x00000004 | 0x00001000 | 0x00000100 | 0x00000200 | 0x00000400;

    public static void DisableNavUI()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (activity == null)
            {
                return;
            }
            AndroidJavaObject window = activity.Call<AndroidJavaObject>("getWindow");
            if (window == null)
            {
                return;
            }
            AndroidJavaObject decorView = window.Call<AndroidJavaObject>("getDecorView");
            if (decorView != null)
            {
                decorView.Call("setSystemUiVisibility", IMMERSIVE_FLAGS);
            }
        }
    }
}
