/// <summary>
/// Cut-offs of the raid ranking drop-down. Each value is the rank it stands for, so it can be
/// sent as the reference rank.
/// </summary>
public enum RAID_RANKING_ORDER
{
	RANK_100 = 100,
	RANK_300 = 300,
	RANK_500 = 500,
	RANK_1000 = 1000,
	RANK_2000 = 2000,
	RANK_3000 = 3000,
	RANK_10000 = 10000,
}
