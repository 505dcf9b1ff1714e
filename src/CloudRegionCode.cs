/// <summary>
/// Defines the set of currently available Photon-Cloud regions.
/// </summary>
public enum CloudRegionCode
{
	/// <summary>European Servers in Amsterdam (Netherlands).</summary>
	eu = 0,
	/// <summary>US East Coast Servers in Norfolk, Virginia (USA).</summary>
	us = 1,
	/// <summary>Asian Servers in Singapore.</summary>
	asia = 2,
	/// <summary>Japanese Servers in Tokyo.</summary>
	jp = 3,
	/// <summary>Australian Servers in Sydney.</summary>
	au = 5,

	/// <summary>Special code for "no region". Used internally.</summary>
	none = 4,
}

/// <summary>
/// Region bit-flags for regions to enable in WhitelistCloudRegions.
/// </summary>
[System.Flags]
public enum CloudRegionFlag
{
	/// <summary>European Servers in Amsterdam (Netherlands).</summary>
	eu = 1,
	/// <summary>US East Coast Servers in Norfolk, Virginia (USA).</summary>
	us = 2,
	/// <summary>Asian Servers in Singapore.</summary>
	asia = 4,
	/// <summary>Japanese Servers in Tokyo.</summary>
	jp = 8,
	/// <summary>Australian Servers in Sydney.</summary>
	au = 16,
}
