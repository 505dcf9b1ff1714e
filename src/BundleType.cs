/// <summary>
/// assetbundle_no of the sound bundles: "Audio" and "Audio_Add_01". The numbers must match the
/// server's asset bundle list.
/// </summary>
public enum BundleType
{
	SOUND = 16,
	SOUND2 = 21,
}
