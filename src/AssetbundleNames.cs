/// <summary>
/// assetbundle_no of bundles read by the raid screens: the raid background sits in "Etc" (11,
/// the number every "Etc" lookup uses) and the raid boss image in "Card_G" (39).
/// </summary>
public enum AssetbundleNames
{
	RAID_BACKGROUND_1 = 11,
	RAID_BOSS_1 = 39,
}
