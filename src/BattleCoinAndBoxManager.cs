/*
 * Shows the coins gained in battle by counting a label up toward the total, and pulses the label's
 * scale while it counts. CoinGet adds to the shared battle coin total and to a pending amount, and
 * addCoin drains that pending amount into the shown value. Update reads the two flags addCoin sets
 * to grow the label toward MAX_FONT_SIZE, then shrink it back once counting ends. Start registers
 * this instance with the battle manager and zeroes the counters.
 */
using UnityEngine;
using System.Collections;

public class BattleCoinAndBoxManager : MonoBehaviour {

	public int getBox {
		get;
		set;
	}

	private const float FONT_SIZE_ANIMATION_TIME = 2.0f;	// 폰트 크기 변화 총 시간
	private const float NORMAL_FONT_SIZE = 0.9f;		// 일반적인 폰트 크기;
	private const float MAX_FONT_SIZE = 1.3f;			// 최대 폰트 크기

	public UISprite oneSlot;
	public UISprite twoSlot;
	public UISprite threeSlot;

	public UILabel coinLabel;

	int currentGetMoney = 0;

	// 현재 올라가고 있는 코인의 값.
	int nowCoin = 0;

	bool coinAddFlag = false;	// 숫자 올라가고 있는지
	bool animationFlag = false;
	float fontSizeRatio = 0;	// 크기 증감 비율

	// Use this for initialization
	void Start () {
		BattleDataManager.Ins.battleManager.battleCoinAndBoxManager = this;
		BattleDataManager.Ins.battleGetCoin = 0;
		nowCoin = 0;
		currentGetMoney = 0;
		getBox = 0;
		
		coinLabel.gameObject.transform.localScale = Vector3.one * NORMAL_FONT_SIZE;
	}
	
	// Update is called once per frame
	void Update () {
		if (coinAddFlag && animationFlag) {
			if (fontSizeRatio < 1.0f) {
				// The ratio rises by 2 per second, so a full grow or shrink takes about half a
				// second.
				fontSizeRatio += Time.deltaTime * FONT_SIZE_ANIMATION_TIME;
			} else {
				fontSizeRatio = 1.0f;
			}
		} else {
			if (fontSizeRatio > 0.0f) {
				fontSizeRatio -= Time.deltaTime * FONT_SIZE_ANIMATION_TIME;
			} else {
				fontSizeRatio = 0.0f;
				animationFlag = false;
			}
		}

		if (animationFlag) {
			coinLabel.gameObject.transform.localScale = Vector3.one * Mathf.Lerp (NORMAL_FONT_SIZE, MAX_FONT_SIZE, fontSizeRatio);
		}
	}

	IEnumerator addCoin(){
		coinAddFlag = true;
		animationFlag = true;

		while (true) {
			// Takes the largest step that fits, one step per 0.05 s; for example, 620 pending goes
			// 500, 100, 10, 10, which is four ticks.
			if( 500 <= currentGetMoney ){
				nowCoin += 500;
				currentGetMoney -= 500;
			}else if( 100 <= currentGetMoney ){
				nowCoin += 100;
				currentGetMoney -= 100;
			}else if( 50 <= currentGetMoney ){
				nowCoin += 50;
				currentGetMoney -= 50;
			}else if( 10 <= currentGetMoney ){
				nowCoin += 10;
				currentGetMoney -= 10;
			}else if( 0 < currentGetMoney ){
				nowCoin += 1;
				currentGetMoney -= 1;
			}else if( 0 == currentGetMoney ){
				break;
			}

			coinLabel.text = nowCoin.ToString("N0");

			yield return new WaitForSeconds (0.05f);
		}

		coinAddFlag = false;
	}

	public void CoinGet(int coin){
		BattleDataManager.Ins.battleGetCoin += coin;

		// A pending amount of zero means no addCoin is running, so only one counting loop runs and
		// it picks up coins added mid-count.
		if (currentGetMoney == 0) {
			currentGetMoney += coin;
			StartCoroutine (addCoin ());
		} else {
			currentGetMoney += coin;
		}
	}

	/// <summary>
	/// After aniTime, shows the sprite and alternates it between white and gray for roughly one
	/// second, then leaves it white.
	/// </summary>
	IEnumerator BoxGetAnimation(UISprite sprit, float aniTime){
		float overTime = 0;

		yield return new WaitForSeconds (aniTime);
		sprit.alpha = 1;

		while (overTime < 1) {
			yield return new WaitForSeconds (0.05f);
			sprit.color = Color.white;
			yield return new WaitForSeconds (0.05f);
			sprit.color = Color.gray;
			overTime += 0.1f;
		}

		yield return new WaitForSeconds (0.05f);
		sprit.color = Color.white;
	}
}
