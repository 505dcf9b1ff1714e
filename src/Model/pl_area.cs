namespace Model
{
	/// <summary>
	/// Area position of a player: planet, stage and area ids together.
	/// </summary>
	public class pl_area
	{
        // 플레이어 uid
		public int player_uid;
		
		// 행성 id
		public int planet_id;
		
		// 국가 id
		public int stage_id;
		
		// 요새 id
		public int area_id;
	}
}
