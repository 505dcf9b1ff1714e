using System;
using UnityEngine;

/// <summary>
/// Addresses, server states, client version and screen shape read by the rest of the game.
/// The game server and the download server are named by a setting that points at this machine:
/// the environment variable GAME_SERVER_URL, else the PlayerPrefs key GAME_SERVER_URL, else
/// http://127.0.0.1:8080/. Downloads use GAME_CDN_URL (looked up the same way) when it is set,
/// else the game server's address. Every address ends with '/', as callers append "page/..." and
/// "DownloadContents/...".
/// </summary>
public class Define
{
    /// <summary>
    /// State of a server in the server list. 0, named by no member, is a server still being
    /// prepared.
    /// </summary>
    public enum ServerState
    {
        SMOOTH = 1,
        CROWDED = 2,
    }

    /// <summary>
    /// rt_type codes of the nickname pages: 1 for success, negative for each failure.
    /// </summary>
    public enum OutPutResult
    {
        REQ_SUCCESS = 1,
        REQ_FAIL = -1,
        REQ_FAIL_NICKNAME = -2,
        REQ_FAIL_DUPLICATE_NICKNAME = -3,
    }

    // rt_type codes of the pages that check the session: normal, abnormal, and logged in on
    // another device.
    public const int RT_OK = 0;
    public const int RT_NG = 1;
    public const int RT_EXIT = -1;

    public const string SERVER_URL_KEY = "GAME_SERVER_URL";
    public const string CDN_URL_KEY = "GAME_CDN_URL";
    public const string LOCAL_SERVER_URL = "http://127.0.0.1:8080/";

    public string serverPath;
    public string cdnPath;
    public string loginPath;

    // States of servers 1 to 3 in the server list. Server 1 is this machine's server.
    public int serverState1 = (int)ServerState.SMOOTH;
    public int serverState2;
    public int serverState3;

    /// <summary>
    /// Compared with the minor and minor_ex versions that page/Start/getClientVersion.aspx
    /// answers; matching neither stops the game with the new version notice.
    /// </summary>
    public int client_minor_version = 1;

    private static Define instance = null;

    public static Define Ins
    {
        get
        {
            if (instance == null)
            {
                instance = new Define();
            }
            return instance;
        }
    }

    private Define()
    {
        ReadAddresses();
    }

    /// <summary>
    /// Shape of the screen, from its current width and height (long side over short side).
    /// </summary>
    public State.SCREENSIZERATE SCREENSIZERATE
    {
        get
        {
            float longSide = Math.Max(Screen.width, Screen.height);
            float shortSide = Math.Min(Screen.width, Screen.height);
            if (shortSide <= 0f)
            {
                return State.SCREENSIZERATE.SIXTEEN_NINE;
            }
            return RateOf(longSide / shortSide);
        }
    }

    /// <summary>
    /// Chooses server 1, 2 or 3. Every server number leads to the address the setting names, read
    /// again here so that a changed setting takes effect.
    /// </summary>
    public void SetServer(int serverNumber)
    {
        ReadAddresses();
    }

    private void ReadAddresses()
    {
        string server = Setting(SERVER_URL_KEY);
        if (server.Length == 0)
        {
            server = LOCAL_SERVER_URL;
        }
        string cdn = Setting(CDN_URL_KEY);
        if (cdn.Length == 0)
        {
            cdn = server;
        }
        serverPath = WithSlash(server);
        loginPath = serverPath;
        cdnPath = WithSlash(cdn);
    }

    private static string Setting(string key)
    {
        string value = Environment.GetEnvironmentVariable(key);
        if (string.IsNullOrEmpty(value))
        {
            value = PlayerPrefs.GetString(key);
        }
        return value == null ? string.Empty : value.Trim();
    }

    private static string WithSlash(string url)
    {
        return url.EndsWith("/") ? url : url + "/";
    }

    // The nearest listed ratio wins; anything wider than 16:9 is SIXTEEN_NINE_OVER.
    private static State.SCREENSIZERATE RateOf(float ratio)
    {
        if (ratio > 16f / 9f + 0.01f)
        {
            return State.SCREENSIZERATE.SIXTEEN_NINE_OVER;
        }
        State.SCREENSIZERATE[] rates =
        {
            State.SCREENSIZERATE.FIVE_FOUR,
            State.SCREENSIZERATE.FOUR_TREE,
            State.SCREENSIZERATE.THREE_TWO,
            State.SCREENSIZERATE.SIXTEEN_TEN,
            State.SCREENSIZERATE.FIVE_TREE,
            State.SCREENSIZERATE.SEVENTEEN_TEN,
            State.SCREENSIZERATE.SIXTEEN_NINE,
        };
        float[] ratios = { 5f / 4f, 4f / 3f, 3f / 2f, 16f / 10f, 5f / 3f, 17f / 10f, 16f / 9f };
        int best = 0;
        for (int i = 1; i < ratios.Length; i++)
        {
            if (Math.Abs(ratio - ratios[i]) < Math.Abs(ratio - ratios[best]))
            {
                best = i;
            }
        }
        return rates[best];
    }
}
