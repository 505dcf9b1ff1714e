using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Keeps the power capsule refill countdown. The server holds the counts and the time of the next
/// refill (userData.powerCapsuleTime); this counts down to it each frame and asks the server for
/// fresh counts when it is reached, while the capsule is below max.
/// </summary>
public class PowerCapsuleCtr : MonoBehaviour
{
    private static PowerCapsuleCtr instance = null;

    public static PowerCapsuleCtr Ins
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(PowerCapsuleCtr)) as PowerCapsuleCtr;
            }
            if (instance == null)
            {
                GameObject go = new GameObject("_PowerCapsuleCtr");
                instance = (PowerCapsuleCtr)go.AddComponent(typeof(PowerCapsuleCtr));
            }
            return instance;
        }
    }

    /// <summary> Seconds left until the next capsule; 0 when none is coming. </summary>
    public float capsuleTime { get; set; }
    /// <summary> Minutes and seconds of capsuleTime, two digits each, for "mm:ss" labels. </summary>
    public string remainMinute { get; set; }
    public string remainSecond { get; set; }

    private bool isRefreshing = false;

    void OnApplicationQuit()
    {
        instance = null;
    }

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        remainMinute = "00";
        remainSecond = "00";
    }

    void Update()
    {
        if (capsuleTime <= 0f)
        {
            return;
        }

        capsuleTime -= Time.deltaTime;
        if (capsuleTime <= 0f)
        {
            capsuleTime = 0f;
            SetRemainText();
            if (!isRefreshing && UserDataManager.Ins.userData.curPowerCapsule < UserDataManager.Ins.userData.maxPowerCapsule)
            {
                StartCoroutine(CalculatorPowerCapsule());
            }
            return;
        }
        SetRemainText();
    }

    /// <summary>
    /// Fetches the user's counts and refill time from the server, then restarts the countdown.
    /// </summary>
    public IEnumerator CalculatorPowerCapsule()
    {
        isRefreshing = true;
        yield return StartCoroutine(UserDataManager.Ins.UpdateData());
        SetCountDown();
        isRefreshing = false;
    }

    /// <summary>
    /// Before a battle: brings the capsule count and countdown up to date.
    /// </summary>
    public IEnumerator setPlayerCapsule()
    {
        yield return StartCoroutine(CalculatorPowerCapsule());
    }

    private void SetCountDown()
    {
        if (UserDataManager.Ins.userData.curPowerCapsule >= UserDataManager.Ins.userData.maxPowerCapsule)
        {
            capsuleTime = 0f;
        }
        else
        {
            double seconds = (UserDataManager.Ins.userData.powerCapsuleTime - DateTime.Now).TotalSeconds;
            capsuleTime = seconds > 0 ? (float)seconds : 0f;
        }
        SetRemainText();
    }

    private void SetRemainText()
    {
        int total = Mathf.CeilToInt(capsuleTime);
        remainMinute = (total / 60).ToString("00");
        remainSecond = (total % 60).ToString("00");
    }
}
