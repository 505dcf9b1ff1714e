/*
 * Picks a movie file from the name of the GameObject this is attached to and plays it full screen
 * over black once the scene starts, and any input cancels playback.
 */
using UnityEngine;

public class PlayMovie : MonoBehaviour {

	void Start () {
		string strName = string.Empty;

		switch (gameObject.name) {
			case "GameObjectForEnhanceMovie" :		strName = "gacha.mp4"; break;
			case "GameObjectForEvolutionMovie" :	strName = "gacha.mp4"; break;
			case "GameObjectForGachaMovie" :		strName = "gacha.mp4"; break;
			case "GameObjectForAwakeMovie" :		strName = "gacha.mp4"; break;
			case "GameObjectForFixedEvolutionMovie" :		strName = "gacha.mp4"; break;
		}

		Handheld.PlayFullScreenMovie(strName, Color.black, FullScreenMovieControlMode.CancelOnInput);

	}
}
