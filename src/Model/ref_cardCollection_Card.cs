/*
 * Collection quest row with five card slots, each a card id and get flag.
 */
namespace Model {
public class ref_cardCollection_Card 
{
	public int planet;
	public int quest_id;
	public string name;
	public int reward;
	public int reward_count;
	public Card[] card = new Card[5];

	/// <summary>
	/// Fills every slot, so card[i] is never null after construction.
	/// </summary>
	public ref_cardCollection_Card() 
	{
		for( int i = 0; i < 5; i++ )
			card[i] = new Card();
	}
	public class Card
	{
		public int card_id;
		public bool get_card;
	}
}
}
