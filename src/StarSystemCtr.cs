/*
 * Shows a result panel with three stars: victory, friend and all-alive. GetStar scales the panel
 * to full size, lights each star whose flag equals 1 and shows each star's effect. It then
 * switches to "star_icon" any star already recorded in playerAreaInfo.
 */
using System;
using System.Collections;
using UnityEngine;
using Model;

public class StarSystemCtr : MonoBehaviour
{
		private UISprite[] star = new UISprite[3];
		public PlayerAreaInfo playerAreaInfo{ get; set;}

		private void Awake ()
		{
				for (int i = 0; i<3; i++) {
						// The children must be named star0 to star2, and that order maps to the
						// three flags.
						star [i] = this.transform.FindChild ("star" + i).GetComponent<UISprite> ();
				}
		}

		/// <summary>
		/// Only a flag value of exactly 1 lights its star. playerAreaInfo must be set before the
		/// final checks run.
		/// </summary>
		public IEnumerator GetStar (int victory, int myFriend, int allLive)
		{
				TweenScale ts = TweenScale.Begin (this.gameObject, 0.2f, Vector3.one);
					
				while (ts.enabled) {
						yield return null;
				}

				
				if (victory.Equals (1))
						star [0].transform.FindChild ("getStar").gameObject.SetActive (true);
				// The effect is shown for each star whether or not it was earned.
				star [0].transform.FindChild ("getEffect").gameObject.SetActive (true);
				if (myFriend.Equals (1))
						star [1].transform.FindChild ("getStar").gameObject.SetActive (true);
				star [1].transform.FindChild ("getEffect").gameObject.SetActive (true);
				if (allLive.Equals (1))
						star [2].transform.FindChild ("getStar").gameObject.SetActive (true);
				star [2].transform.FindChild ("getEffect").gameObject.SetActive (true);
			
				// These checks read the stored area record, not the parameters.
				if (playerAreaInfo.star_victory.Equals (1)) {
						star [0].GetComponent<UISprite> ().spriteName = "star_icon";
				}
				if (playerAreaInfo.star_my_friend.Equals (1)) {
						star [1].GetComponent<UISprite> ().spriteName = "star_icon";
				}
				if (playerAreaInfo.star_all_live.Equals (1)) {
						star [2].GetComponent<UISprite> ().spriteName = "star_icon";
				}

		}
}
