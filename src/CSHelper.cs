using System;

/// <summary>
/// Builds the customer support page address opened in the option panel's web view. The page is
/// on the game server named by Define, with the player's uid and nickname in the query.
/// </summary>
public static class CSHelper
{
    public static string CsUrl(string playerUid, string nickName)
    {
        return Define.Ins.serverPath + "page/CS/support.aspx"
            + "?pi=" + Uri.EscapeDataString(playerUid ?? string.Empty)
            + "&nn=" + Uri.EscapeDataString(nickName ?? string.Empty);
    }
}
