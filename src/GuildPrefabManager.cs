using UnityEngine;

/// <summary>
/// Holds the guild screens' prefabs. The art is not here, so each field holds a blank placeholder
/// named after the field (Engine.Placeholder), made with the manager; the load calls find them
/// already in place.
/// </summary>
public class GuildPrefabManager
{
    private static GuildPrefabManager instance = null;

    public static GuildPrefabManager Ins
    {
        get
        {
            if (instance == null)
            {
                instance = new GuildPrefabManager();
            }
            return instance;
        }
    }

    public GameObject guildTopInfo;
    public GameObject guildInfoPanel;
    public GameObject guildMemberItem;
    public GameObject guildMemberManagement;
    public GameObject guildHistoryItem;

    private GuildPrefabManager()
    {
        guildTopInfo = Engine.Placeholder("guildTopInfo");
        guildInfoPanel = Engine.Placeholder("guildInfoPanel");
        guildMemberItem = Engine.Placeholder("guildMemberItem");
        guildMemberManagement = Engine.Placeholder("guildMemberManagement");
        guildHistoryItem = Engine.Placeholder("guildHistoryItem");
    }

    /// <summary>
    /// Loads the guild scene's prefabs; the placeholders are already there.
    /// </summary>
    public void LoadGuildPrefab()
    {
    }

    /// <summary>
    /// Loads the guild info panel opened from a profile; the placeholder is already there.
    /// </summary>
    public void Load_GuildInfoPanel_Prefab()
    {
    }
}
