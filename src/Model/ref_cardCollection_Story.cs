/*
 * Story collection row with nine origin-card slots, each an origin id and get flag.
 */
namespace Model {
public class ref_cardCollection_Story 
{
	public int planet;
	public int quest_id;
	public string story_name;
	public int reward;
	public int reward_count;
	public Ori_Card[] origin_card = new Ori_Card[9];

	/// <summary>
	/// Fills all nine slots, so none starts out null.
	/// </summary>
	public ref_cardCollection_Story() 
	{
		for( int i = 0; i < 9; i++ )
			origin_card[i] = new Ori_Card();
	}
	public class Ori_Card
	{
		public int origin_id;
		public bool get_card;
	}
}
}
