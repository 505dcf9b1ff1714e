/// <summary>
/// Seventeen help topics with consecutive values 0 to 16, the card topics listed first.
/// </summary>
public enum HelpType
{
	CARD_INFO = 0,
	CARD_SELL = 1,
	CARD_EQUNEO = 2,
	CARD_EVOL = 3,
	CARD_FIXEVOL = 4,
	CARD_AWAKE = 5,
	CARD_ENHANCE = 6,
	FRIEND = 7,
	GUILD = 8,
	RAID = 9,
	PVP = 10,
	HISTORIC = 11,
	LAB = 12,
	MINE = 13,
	LOSE = 14,
	OPERATOR = 15,
	PIECE = 16,
}
