/// <summary>
/// Lazily creates one shared instance on first read of Ins and exposes two public nine-element
/// integer arrays, raid_5thAreaArray and raid_10thAreaArray, with fixed values.
/// </summary>
public class RaidAreaInfoClass
{
	#region Instance
	private static RaidAreaInfoClass instance;
	
	public static RaidAreaInfoClass Ins
	{
		get
		{
			if (instance == null)
			{
				instance = new RaidAreaInfoClass();
			}
			
			
			return instance;
		}
	}
	#endregion
	
	public int[] raid_5thAreaArray = new int[]
	{
		340105,
		340205,
		340305,
		340405,
		340505,
		340605,
		340705,
		340805,
		340905
	};
	
	public int[] raid_10thAreaArray = new int[]
	{
		340110,
		340210,
		340310,
		340410,
		340510,
		340610,
		340710,
		340810,
		340910
	};
}
