/*
 * Styles an area's panel by the current difficulty and lights up to three stars from the player's
 * record for that area, using sprites cached in Awake.
 */
using UnityEngine;
using System.Linq;
using Model;

public class AreaStarSystemCtr : MonoBehaviour {

	UISprite spriteBG;
	public int areaID;	// set in inspector!

	private UISprite[] star = new UISprite[3];

	void Awake() {
		spriteBG = transform.FindChild("spriteBG").GetComponent<UISprite>();

		for (int n = 0; n < star.Length; n++) {
			// Children star0 to star2 map to the victory, friend and all-live stars set in Start.
			star[n] = spriteBG.transform.FindChild("star" + n).GetComponent<UISprite>();
		}
	}
	void Start() {
		switch (MissionDataManager.Ins.areaDifficult) {
		case State.AREA_DIFFICULT.NORMAL :	spriteBG.spriteName = "consume_panel";	break;
		case State.AREA_DIFFICULT.HARD :	spriteBG.spriteName = "consume_panel_2";	break;
		case State.AREA_DIFFICULT.VERY_HARD :	spriteBG.spriteName = "consume_panel_3";	break;
		// Unknown difficulties fall back to the normal panel.
		default :	spriteBG.spriteName = "consume_panel";	break;
		}
		var areas = MissionDataManager.Ins.playerAreaInfo
			.Where(r => r.area_id == areaID);
		// No matching record gives null and leaves the stars as they are; several matches throw.
		var area = areas.SingleOrDefault();
		if (area != null) {
			if (area.star_victory.Equals(1)) {
				star[0].spriteName = "star_icon";
			}
			if (area.star_my_friend.Equals(1)) {
				star[1].spriteName = "star_icon";
			}
			if (area.star_all_live.Equals(1)) {
				star[2].spriteName = "star_icon";
			}
		}	

    }
}
