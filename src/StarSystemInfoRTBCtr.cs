/*
 * Shows a window with three stars for an area's results: victory, friend and all-alive. Awake
 * finds the close button and star0 to star2. Start reads playerAreaInfoRTB, so it must be set
 * before the first frame.
 */
using UnityEngine;

public class StarSystemInfoRTBCtr : MonoBehaviour {
	
	// 획득한 별의 상태를 파악
	public Model.PlayerAreaInfo playerAreaInfoRTB;

	// 창 닫기 버튼
	private GameObject buttonClose;

	// 별
	private UISprite[] star = new UISprite[3];

	private void Awake(){
		buttonClose = transform.FindChild("buttonClose").gameObject;
		UIEventListener.Get(buttonClose).onClick = ClickClose;
		for(int i = 0; i < 3; i++){
			star[i] = transform.FindChild("star"+i).GetComponent<UISprite>();
		}
	}
	
	private void Start () {
		GetStar(playerAreaInfoRTB.star_victory, playerAreaInfoRTB.star_my_friend, playerAreaInfoRTB.star_all_live);
	}
	
	// 획득한 별 표시
	private void GetStar(int victory, int myFriend, int allLive){
		// A star's getStar child is shown only when its flag equals 1. Its getEffect child is
		// shown in every case.
		if(victory.Equals(1)){
			star[0].transform.FindChild("getStar").gameObject.SetActive(true);
		}
		star[0].transform.FindChild("getEffect").gameObject.SetActive(true);
		
		if(myFriend.Equals(1)){
			star[1].transform.FindChild("getStar").gameObject.SetActive(true);
		}
		star[1].transform.FindChild("getEffect").gameObject.SetActive(true);

		if(allLive.Equals(1)){
			star[2].transform.FindChild("getStar").gameObject.SetActive(true);
		}
		star[2].transform.FindChild("getEffect").gameObject.SetActive(true);
	}
	
	// 창 닫기
	private void ClickClose(GameObject go){
		// Disables the button's collider so that a second click cannot run before the window is
		// destroyed.
		go.collider.enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		NGUITools.Destroy(gameObject);
	}
}
