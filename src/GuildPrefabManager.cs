using UnityEngine;

/// <summary>
/// Holds the guild screens' prefabs. The art is not here, so each field holds a blank placeholder
/// named after the field (Engine.Placeholder), made with the manager; the load calls find them
/// already in place.
/// </summary>
public class GuildPrefabManager
{
    private static GuildPrefabManager instance = null;
    private const int EMBLEM_COUNT = 10;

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
    public GameObject guildEmblemSelect;

    private GuildPrefabManager()
    {
        guildTopInfo = Engine.Placeholder("guildTopInfo");
        guildInfoPanel = Engine.Placeholder("guildInfoPanel");
        guildMemberItem = Engine.Placeholder("guildMemberItem");
        guildMemberManagement = Engine.Placeholder("guildMemberManagement");
        guildHistoryItem = Engine.Placeholder("guildHistoryItem");
        guildEmblemSelect = Engine.Placeholder("guildEmblemSelect");
        PlaceEmblemSelect();
    }

    /// <summary>
    /// The emblem picker's script and its inspector arrays: the emblems (Emblem_1 to Emblem_10 in
    /// its grid, named as its OnClickEmblem reads them) and the highlight sprite of each.
    /// </summary>
    private void PlaceEmblemSelect()
    {
        GuildEmblemSelect emblemSelect = guildEmblemSelect.AddComponent<GuildEmblemSelect>();
        Transform grid = guildEmblemSelect.transform.Find("GuildEmblemTable/ScrollViewPanel/Grid");
        emblemSelect.goEmblemArray = new GameObject[EMBLEM_COUNT];
        emblemSelect.selectSpriteArray = new UISprite[EMBLEM_COUNT];
        for (int i = 0; i < EMBLEM_COUNT; i++)
        {
            Transform emblem = grid.Find("Emblem_" + (i + 1));
            emblemSelect.goEmblemArray[i] = emblem.gameObject;
            emblemSelect.selectSpriteArray[i] = emblem.Find("Select").gameObject.AddComponent<UISprite>();
        }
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
