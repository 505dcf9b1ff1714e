/*
 * Runs the animation and reward display for one reward box at the end of a battle. After a short
 * delay, Start picks this box's slot from its own object name and moves and shrinks the box into
 * that slot, then hides the slot placeholder. Code outside this class later starts AnimationEnd,
 * which places the box above the screen, drops it with a bounce, swaps in the opened sprites and
 * calls ShowReward. ShowReward picks a Show coroutine from the leading digits of the reward ID;
 * each one spawns a prefab under the box and slides it upward. Update fades the whole panel out
 * every frame while the battle is in a NEXTFIELD, WIN or LOSE state.
 */
using UnityEngine;
using System.Collections;
using Model;
using System.Linq;
using System;
using System.Data;
using Mono.Data.SqliteClient;
using JsonFx.Json;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Path;

public class RewardBoxCtr : MonoBehaviour {
	/// <summary>
	/// This box's own slot number, 1 to 3, set in Start from the object name; it stays 0 for any
	/// other name. Only ShowSecretBox reads it; AnimationEnd uses the shared
	/// RewardDataManager.Ins.boxOrder instead.
	/// </summary>
	private int boxOrder;
	/// <summary>
	/// Slot placeholder found by name in Start and hidden once the box reaches the slot; it stays
	/// null when the name matches no slot, which is why AnimationToLeftUp checks it.
	/// </summary>
	private GameObject box;
	private Vector3 boxPosition;
	private Vector3 boxScale;
	/// <summary>
	/// Opening effect child, kept hidden from Awake until AnimationEnd opens the box.
	/// </summary>
	private GameObject goBoxOpenEffect;
	
	private int _retryRecipeID;
	
	/// <summary>
	/// Awake runs before Start, so the effect is already hidden when the box first appears.
	/// FindChild returns null if no child named RewardBoxEffect exists, and the .gameObject access
	/// then throws.
	/// </summary>
	private void Awake() {
		goBoxOpenEffect = transform.FindChild("RewardBoxEffect").gameObject;
		goBoxOpenEffect.SetActive(false);
	}
	
	private IEnumerator Start() {
		// The slot vectors in RewardDataManager are only read after this 0.4-second wait, so they
		// hold whatever values were set by then.
		yield return new WaitForSeconds(0.4f);
		
		// The object name picks the slot. With any other name, boxPosition stays Vector3.zero, box
		// stays null and boxOrder stays 0, and the box still tweens toward the world origin.
		if(gameObject.transform.name == "RewardBox1") {
			boxPosition = RewardDataManager.Ins.slot1;
			box = GameObject.Find("BoxSlot1").gameObject;
			boxOrder = 1;
		}
		else if(gameObject.transform.name == "RewardBox2") {
			boxPosition = RewardDataManager.Ins.slot2;
			box = GameObject.Find("BoxSlot2").gameObject;
			boxOrder = 2;
		}
		else if(gameObject.transform.name == "RewardBox3") {
			boxPosition = RewardDataManager.Ins.slot3;
			box = GameObject.Find("BoxSlot3").gameObject;
			boxOrder = 3;
		}
		
		// The box shrinks to 40% on x and y while z stays 1, so it fits the slot.
		boxScale = new Vector3(0.4f, 0.4f, 1);
		// Waiting on the nested coroutine makes Start end only after the move into the slot has
		// finished.
		yield return StartCoroutine(AnimationToLeftUp(boxPosition, boxScale));
	}
	
	/// <summary>
	/// 상자로 콘텐츠가 제공될 경우 개별 업데이트 에니매이션을 종료시킨다.
	/// </summary>
	private void Update() {
		// This is set again every frame, so any alpha set elsewhere on this UIPanel is overwritten
		// in the next frame. For example, the box shows again as soon as the state leaves WIN.
		// GetComponent throws if the object has no UIPanel.
		if(BattleDataManager.Ins.battleState == State.BATTLE_STATE.NEXTFIELD || BattleDataManager.Ins.battleState == State.BATTLE_STATE.WIN || BattleDataManager.Ins.battleState == State.BATTLE_STATE.LOSE) {
			gameObject.GetComponent<UIPanel>().alpha = 0;
		}
		else{
			gameObject.GetComponent<UIPanel>().alpha = 1;
		}
	}
	/// <summary>
	/// 배틀 보상을 보유하는 상자를 보여준다.
	/// </summary>
	/// <param name="position">상자가 위치할 보상 슬롯 설정값(왼쪽, 가운데, 오른쪽)</param>
	/// <param name="scale">보상 슬롯의 비율</param>
	private IEnumerator AnimationToLeftUp(Vector3 position, Vector3 scale) {
		
		// Waits one frame before the tweens are built.
		yield return null;
		TweenParms parms = new TweenParms();
		
		parms.Ease(EaseType.EaseInQuart);
		// The position tween targets world position, while the scale tween targets local scale.
		// Both run for 0.3 seconds at the same time on one transform.
		parms.Prop("position", position);
		Tweener tw = HOTween.To(gameObject.transform, 0.3f, parms);
		
		TweenParms paramsScale = new TweenParms();
		paramsScale.Ease(EaseType.Linear);
		paramsScale.Prop("localScale", scale);
		Tweener twScale = HOTween.To(gameObject.transform, 0.3f, paramsScale);
		
		// Yields frame by frame until both 0.3-second tweens report complete. The inner loop does
		// the per-frame waiting.
		while(tw.isComplete == false) {
			while(twScale.isComplete == false) {
				yield return null;
			}
		}
		
		// The placeholder is hidden only after the box covers the slot, so the slot never looks
		// empty during the move.
		if(box != null)
			box.SetActive(false);
	}
	
	/// <summary>
	/// 보상 상자가 슬롯으로 이동해서 개방되는 에니매이션 코드이다.
	/// </summary>
	/// <param name="rewardType"> 보상 고유ID</param>
	/// <param name="rewardCount"> 보상 수량</param>
	public IEnumerator AnimationEnd(int rewardType, int rewardCount) {
		
		int _rewardType = rewardType;
		int _rewardCount = rewardCount;
		
		yield return null;
		
		// The shared box count sets the horizontal spread, and this box's name picks its place in
		// it. With a count of 3, RewardBox1 starts at (-250, 600); with a count of 2, RewardBox1
		// starts at (-125, 600). A box whose name is not listed for the current count, or any
		// count other than 1 to 3, keeps its current position.
		switch(RewardDataManager.Ins.boxOrder) {
		case 1:
			gameObject.transform.localPosition = new Vector3(0, 600, 0);
			break;
		case 2:
			if(gameObject.name == "RewardBox1") {
				gameObject.transform.localPosition = new Vector3(-125, 600, 0);
			}
			if(gameObject.name == "RewardBox2") {
				gameObject.transform.localPosition = new Vector3(125, 600, 0);
			}
			break;
		case 3:
			if(gameObject.name == "RewardBox1") {
				gameObject.transform.localPosition = new Vector3(-250, 600, 0);
			}
			if(gameObject.name == "RewardBox2") {
				gameObject.transform.localPosition = new Vector3(0, 600, 0);
			}
			if(gameObject.name == "RewardBox3") {
				gameObject.transform.localPosition = new Vector3(250, 600, 0);
			}
			break;
		}
		
		// The scale from the slot move (0.4) is reset to full size before the drop.
		gameObject.transform.localScale = Vector3.one;
		TweenParms parmsScale = new TweenParms();
		parmsScale.Ease(EaseType.EaseInQuart);
		parmsScale.Prop("localScale", new Vector3(1, 1, 1));
		HOTween.To(gameObject.transform, 0.5f, parmsScale);
		
		// Set destination
		TweenParms parms = new TweenParms();
		parms.Ease(EaseType.EaseInQuart);
		// The third argument makes the target relative, so the box moves 340 units down from where
		// it starts. Over 0.01 seconds this is close to a jump; for example, (-250, 600) becomes
		// (-250, 260).
		parms.Prop("localPosition", new Vector3(0, -340, 0), true);
		Tweener tweener = HOTween.To(gameObject.transform, 0.01f, parms);

		// The second move must start from the position this first tween reaches, so the coroutine
		// waits for it here.
		while(tweener.isComplete == false) {
			yield return null;
		}
		
		// The same parms object is changed to a new relative move of another 340 units down with a
		// bounce ease. This takes (-250, 260) to (-250, -80) over 0.7 seconds.
		parms.NewProp("localPosition", new Vector3(0, -340, 0), true);
		parms.Ease(EaseType.EaseOutBounce);
		HOTween.To(gameObject.transform, 0.7f, parms);
		
		// This is a fixed wait, not a check on the bounce tween. The 1.12 seconds covers the
		// 0.7-second bounce plus a pause before the box opens.
		yield return new WaitForSeconds(1.12f);
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BOX_OPEN));
		
		//Box_Open_Effect 오픈
		goBoxOpenEffect.SetActive(true);
		// The idle sprite is swapped for the open sprite and the opening animation. Each FindChild
		// throws if that child is missing.
		gameObject.transform.FindChild("spriteIdle").gameObject.SetActive(false);
		gameObject.transform.FindChild("spriteOpen").gameObject.SetActive(true);
		gameObject.transform.FindChild("spriteAnimationOpenEffect").gameObject.SetActive(true);
		
		// ShowReward is called directly, and it starts its own coroutine on this object.
		// AnimationEnd therefore ends without waiting for the reward icon.
		ShowReward(_rewardType, _rewardCount);
	}
	
	/// <summary>
	/// 상자에 포함된 보상 컨탠츠를 보상 종류에 맞춰 오픈한다.
	/// </summary>
	/// <param name="rewardType">보상 값</param>
	public void ShowReward(int rewardType, int rewardAmount) {
		
		int _rewardType = rewardType;
		int _rewardAmount = rewardAmount;
		
		// The category comes from the leading decimal digits of the ID. Substring throws
		// ArgumentOutOfRangeException for a one-digit ID such as 7. Example: 11020301 gives "11",
		// which sets targetType to 11 and runs ShowCard.
		string shareField = _rewardType.ToString().Substring(0, 2);
		int targetType = -1;
		
		// 일괄 처리 항목 정리
		if(shareField == "11" || shareField == "12" || shareField == "18") {
			targetType = 11;
		}
		else if(shareField == "74") {
			targetType = 74;
		}
		else if(shareField == "75") {
			targetType = 75;
		}
		else if(shareField == "84") {
			targetType = 84;
		}
		else if(shareField == "85") {
			targetType = 85;
		}
		else if(_rewardType.ToString().Substring(0, 3) == "794") {
			targetType = 794;
		}
		else if(shareField == "10") {
			targetType = 10;
		}
		else {
			// Any other ID is used whole as the switch key, so IDs such as 710104 must match a
			// case exactly.
			targetType = _rewardType;
		}
		
		// There is no default case. An ID that matches nothing shows no reward, even though the
		// box has already opened. Both 710104 and 720201 lead to ShowLuna.
		switch(targetType) {
		case 10:
			StartCoroutine(ShowMemoryPiece(_rewardType, _rewardAmount));
			break;
		case 11:
			StartCoroutine(ShowCard(_rewardType));
			break;
		case 74:
			StartCoroutine(ShowRecipe(_rewardType));
			break;
		case 75:
			StartCoroutine(ShowEquipment(_rewardType));
			break;
		case 84:
			StartCoroutine(ShowSecretBox(_rewardType));
			break;
		case 85:
			StartCoroutine(ShowOperatorGift(_rewardType, _rewardAmount));
			break;
		case 794:
			StartCoroutine(ShowGachaBooster(_rewardType));
			break;
		case 79500101:
		case 79500201:
			StartCoroutine(ShowSummongachaPiece(_rewardType, _rewardAmount));
			break;
		case 710101:
			StartCoroutine(ShowPowerCapsule(_rewardType, _rewardAmount));
			break;
		case 710103:
			StartCoroutine(ShowFriendPoint(_rewardType, _rewardAmount));
			break;
		case 710104:
			StartCoroutine(ShowLuna(_rewardType, _rewardAmount));
			break;
		case 710105:
			StartCoroutine(ShowLon(_rewardType, _rewardAmount));
			break;
		case 710106:
			StartCoroutine(ShowMasterCoin(_rewardType, _rewardAmount));
			break;
		case 720101:
			StartCoroutine(ShowGachaTicket(_rewardType, _rewardAmount));
			break;
		case 720201:
			StartCoroutine(ShowLuna(_rewardType, _rewardAmount));
			break;
		}
	}
	/// <summary>
	/// 상자에 포함된 강화 소환권(skill_ticket) 콘텐츠를 보여준다.
	/// </summary>
	/// <param name="aRewardType">강화 소환권 고유 ID</param>
	private IEnumerator ShowSummongachaPiece(int aRewardType, int aRewardAmount) {
		
		int rewardType = aRewardType;
		int rewardAmount = aRewardAmount;
		
		// Spawns the shared reward-icon prefab as a child of the box at 63% scale. This spawn,
		// tween and label pattern is repeated by ShowOperatorGift, ShowPowerCapsule,
		// ShowFriendPoint, ShowLuna, ShowLon, ShowMasterCoin, ShowGachaTicket and
		// ShowGachaBooster.
		GameObject PF_Icon = Instantiate(PrefabManager.Ins.PF_RewardIcon) as GameObject;
		// Reparenting keeps the world position, so the next line resets the local position to put
		// the icon at the box center.
		PF_Icon.transform.parent = gameObject.transform;
		PF_Icon.transform.localPosition = Vector3.zero;
		PF_Icon.transform.localScale = new Vector3(0.63f, 0.63f, 1);
		
		TweenParms parmsIcon = new TweenParms();
		parmsIcon.Ease(EaseType.EaseOutQuart);
		// A relative move: the icon rises 100 units above the box center over 0.5 seconds.
		parmsIcon.Prop("localPosition", new Vector3(0, 100, 0), true);
		Tweener twIcon = HOTween.To(PF_Icon.transform, 0.5f, parmsIcon);
		
		//트윈 이동장소 보상타입과 같음
		UISprite spriteIcon = PF_Icon.transform.FindChild("spriteLuna").GetComponent<UISprite>();
		// The sprite is looked up by the reward ID written as text, so the atlas needs a sprite
		// named exactly after each ID shown this way.
		spriteIcon.spriteName = rewardType.ToString();
		UILabel amountLabel = PF_Icon.transform.FindChild("spriteLuna").FindChild("labelAmount").GetComponent<UILabel>();
		// N0 adds group separators and no decimals in the current culture; for example, 12345
		// becomes "12,345" under en-US.
		amountLabel.text = aRewardAmount.ToString("N0");
		
		while(twIcon.isComplete == false) {
			yield return null;
		}
	}
	
	/// <summary>
	/// 상자에 포함된 기억의 파편 콘텐츠를 보여준다.
	/// </summary>
	/// <param name="aRewardType">소환권 파편 고유 ID</param>
	private IEnumerator ShowMemoryPiece(int aRewardType, int aRewardAmount) {
		
		int rewardType = aRewardType;
		int rewardAmount = aRewardAmount;
		
		GameObject PF_Memory_Piece = Instantiate(PrefabManager.Ins.PF_Memory_Piece) as GameObject;
		PF_Memory_Piece.transform.parent = gameObject.transform;
		PF_Memory_Piece.transform.localScale = Vector3.one * 0.8f;
		PF_Memory_Piece.transform.localPosition = Vector3.zero;
		
		// Single throws if no entry, or more than one entry, has this piece_id, so an ID missing
		// from the reference table stops the coroutine here.
		Model.ref_summongacha_memory targetInfo = InitGameManager.Ins.ref_summongacha_memory.Single(x => x.piece_id == aRewardType);
		// The memory-piece component is added at runtime and given the reference row and the
		// amount.
		PF_Memory_Piece.AddComponent<SummongachaMemoryPiece>().Init(targetInfo, aRewardAmount);
			
		TweenParms parmsMemoryPiece = new TweenParms();
		parmsMemoryPiece.Ease(EaseType.EaseOutQuart);
		parmsMemoryPiece.Prop("localPosition", new Vector3(0, 100, 0), true);
		Tweener twMemoryPiece = HOTween.To(PF_Memory_Piece.transform, 0.5f, parmsMemoryPiece);
		
		while(twMemoryPiece.isComplete == false) {
			yield return null;
		}
	}
	
	/// <summary>
	/// 상자에 포함된 회사 제공 보상을 보여준다.
	/// </summary>
	/// <param name="rewardType">회사 제공 보상 고유 ID</param>
	private IEnumerator ShowOperatorGift(int rewardType, int rewardAmount) {
		
		int _rewardType = rewardType;
		int _rewardAmount = rewardAmount;
		
		// Uses the same icon steps as ShowSummongachaPiece; the sprite and amount come from the
		// reward ID and amount passed in.
		GameObject PF_PowerCapsule = Instantiate(PrefabManager.Ins.PF_RewardIcon) as GameObject;
		PF_PowerCapsule.transform.parent = gameObject.transform;
		PF_PowerCapsule.transform.localPosition = Vector3.zero;
		PF_PowerCapsule.transform.localScale = new Vector3(0.63f, 0.63f, 1);
		
		TweenParms parmsPowerCapsule = new TweenParms();
		parmsPowerCapsule.Ease(EaseType.EaseOutQuart);
		parmsPowerCapsule.Prop("localPosition", new Vector3(0, 100, 0), true);
		Tweener twPowerCapsule = HOTween.To(PF_PowerCapsule.transform, 0.5f, parmsPowerCapsule);

		//트윈 이동장소 보상타입과 같음
		UISprite spriteIcon = PF_PowerCapsule.transform.FindChild("spriteLuna").GetComponent<UISprite>();
		spriteIcon.spriteName = _rewardType.ToString();
		UILabel powerCapsuleAmount = PF_PowerCapsule.transform.FindChild("spriteLuna").FindChild("labelAmount").GetComponent<UILabel>();
		powerCapsuleAmount.text = _rewardAmount.ToString("N0");
		
		while(twPowerCapsule.isComplete == false) {
			yield return null;
		}
	}
	
	/// <summary>
	/// 상자에 포함된 전투 관련 보상을 보여준다.
	/// </summary>
	/// <param name="rewardType">전투 보상 고유 ID</param>
	private IEnumerator ShowPowerCapsule(int rewardType, int rewardAmount) {
		
		int _rewardType = rewardType;
		int _rewardAmount = rewardAmount;
		
		// Runs the same icon routine. The sprite name is the full reward ID string, for example
		// "710101".
		GameObject PF_PowerCapsule = Instantiate(PrefabManager.Ins.PF_RewardIcon) as GameObject;
		PF_PowerCapsule.transform.parent = gameObject.transform;
		PF_PowerCapsule.transform.localPosition = Vector3.zero;
		PF_PowerCapsule.transform.localScale = new Vector3(0.63f, 0.63f, 1);
		
		TweenParms parmsPowerCapsule = new TweenParms();
		parmsPowerCapsule.Ease(EaseType.EaseOutQuart);
		parmsPowerCapsule.Prop("localPosition", new Vector3(0, 100, 0), true);
		Tweener twPowerCapsule = HOTween.To(PF_PowerCapsule.transform, 0.5f, parmsPowerCapsule);
		
		//트윈 이동장소 보상타입과 같음
		UISprite spriteIcon = PF_PowerCapsule.transform.FindChild("spriteLuna").GetComponent<UISprite>();
		spriteIcon.spriteName = _rewardType.ToString();
		UILabel powerCapsuleAmount = PF_PowerCapsule.transform.FindChild("spriteLuna").FindChild("labelAmount").GetComponent<UILabel>();
		powerCapsuleAmount.text = _rewardAmount.ToString("N0");
		
		while(twPowerCapsule.isComplete == false) {
			yield return null;
		}
	}

	/// <summary>
	/// 상자에 포함된 협력 포인트 관련 보상을 보여준다.
	/// </summary>
	/// <param name="rewardType">협력 포인트 보상 고유 ID</param>
	private IEnumerator ShowFriendPoint(int rewardType, int rewardAmount) {
		
		int _rewardType = rewardType;
		int _rewardAmount = rewardAmount;
		
		// Uses the same icon steps; the amount label shows rewardAmount with group separators.
		GameObject PF_FriendPoint = Instantiate(PrefabManager.Ins.PF_RewardIcon) as GameObject;
		PF_FriendPoint.transform.parent = gameObject.transform;
		PF_FriendPoint.transform.localPosition = Vector3.zero;
		PF_FriendPoint.transform.localScale = new Vector3(0.63f, 0.63f, 1);
		
		TweenParms parmsFriendPoint = new TweenParms();
		parmsFriendPoint.Ease(EaseType.EaseOutQuart);
		parmsFriendPoint.Prop("localPosition", new Vector3(0, 100, 0), true);
		Tweener twFriendPoint = HOTween.To(PF_FriendPoint.transform, 0.5f, parmsFriendPoint);
		
		//트윈 이동장소 보상타입과 같음
		UISprite spriteIcon = PF_FriendPoint.transform.FindChild("spriteLuna").GetComponent<UISprite>();
		spriteIcon.spriteName = _rewardType.ToString();
		UILabel lunaAmount = PF_FriendPoint.transform.FindChild("spriteLuna").FindChild("labelAmount").GetComponent<UILabel>();
		lunaAmount.text = _rewardAmount.ToString("N0");
		
		while(twFriendPoint.isComplete == false) {
			yield return null;
		}
	}
	
	/// <summary>
	/// 상자에 포함된 루나 관련 보상을 보여준다.
	/// </summary>
	/// <param name="rewardType">루나 보상 고유 ID</param>
	private IEnumerator ShowLuna(int rewardType, int rewardAmount) {
		
		int _rewardType = rewardType;
		int _rewardAmount = rewardAmount;
		
		// Runs the same icon routine and serves both IDs that ShowReward sends here, so each needs
		// its own sprite name in the atlas.
		GameObject PF_Luna = Instantiate(PrefabManager.Ins.PF_RewardIcon) as GameObject;
		PF_Luna.transform.parent = gameObject.transform;
		PF_Luna.transform.localPosition = Vector3.zero;
		PF_Luna.transform.localScale = new Vector3(0.63f, 0.63f, 1);
		
		TweenParms parmsLuna = new TweenParms();
		parmsLuna.Ease(EaseType.EaseOutQuart);
		parmsLuna.Prop("localPosition", new Vector3(0, 100, 0), true);
		Tweener twLuna = HOTween.To(PF_Luna.transform, 0.5f, parmsLuna);
		
		//트윈 이동장소 보상타입과 같음
		UISprite spriteIcon = PF_Luna.transform.FindChild("spriteLuna").GetComponent<UISprite>();
		spriteIcon.spriteName = _rewardType.ToString();
		UILabel lunaAmount = PF_Luna.transform.FindChild("spriteLuna").FindChild("labelAmount").GetComponent<UILabel>();
		lunaAmount.text = _rewardAmount.ToString("N0");
		
		while(twLuna.isComplete == false) {
			yield return null;
		}
	}
	
	/// <summary>
	/// 상자에 포함된 Lon 관련 보상을 보여준다.
	/// </summary>
	/// <param name="rewardType">Lon 보상 고유 ID</param>
	private IEnumerator ShowLon(int rewardType, int rewardAmount) {
		
		int _rewardType = rewardType;
		int _rewardAmount = rewardAmount;
		
		// Uses the same icon steps as the other currency rewards.
		GameObject PF_Lon = Instantiate(PrefabManager.Ins.PF_RewardIcon) as GameObject;
		PF_Lon.transform.parent = gameObject.transform;
		PF_Lon.transform.localPosition = Vector3.zero;
		PF_Lon.transform.localScale = new Vector3(0.63f, 0.63f, 1);
		
		TweenParms parmsLon = new TweenParms();
		parmsLon.Ease(EaseType.EaseOutQuart);
		parmsLon.Prop("localPosition", new Vector3(0, 100, 0), true);
		Tweener twLon = HOTween.To(PF_Lon.transform, 0.5f, parmsLon);
		
		//트윈 이동장소 보상타입과 같음
		UISprite spriteIcon = PF_Lon.transform.FindChild("spriteLuna").GetComponent<UISprite>();
		spriteIcon.spriteName = _rewardType.ToString();
		UILabel lonAmount = PF_Lon.transform.FindChild("spriteLuna").FindChild("labelAmount").GetComponent<UILabel>();
		lonAmount.text = _rewardAmount.ToString("N0");
		
		while(twLon.isComplete == false) {
			yield return null;
		}
	}
	
	/// <summary>
	/// 상자에 포함된 Mater Coin 관련 보상을 보여준다.
	/// </summary>
	/// <param name="rewardType">Mater Coin 보상 고유 ID</param>
	private IEnumerator ShowMasterCoin(int rewardType, int rewardAmount) {
		
		int _rewardType = rewardType;
		int _rewardAmount = rewardAmount;
		
		// Uses the same icon steps. The coroutine ends when the 0.5-second rise completes.
		GameObject PF_MC = Instantiate(PrefabManager.Ins.PF_RewardIcon) as GameObject;
		PF_MC.transform.parent = gameObject.transform;
		PF_MC.transform.localPosition = Vector3.zero;
		PF_MC.transform.localScale = new Vector3(0.63f, 0.63f, 1);
		
		TweenParms parmsMC = new TweenParms();
		parmsMC.Ease(EaseType.EaseOutQuart);
		parmsMC.Prop("localPosition", new Vector3(0, 100, 0), true);
		Tweener twMC = HOTween.To(PF_MC.transform, 0.5f, parmsMC);
		
		//트윈 이동장소 보상타입과 같음
		UISprite spriteIcon = PF_MC.transform.FindChild("spriteLuna").GetComponent<UISprite>();
		spriteIcon.spriteName = _rewardType.ToString();
		UILabel MCAmount = PF_MC.transform.FindChild("spriteLuna").FindChild("labelAmount").GetComponent<UILabel>();
		MCAmount.text = _rewardAmount.ToString("N0");
		
		while(twMC.isComplete == false) {
			yield return null;
		}
	}
	
	/// <summary>
	///상자에 포함된 가챠 티켓 관련 보상을 보여준다.
	/// </summary>
	/// <param name="rewardType">가챠 티켓 관련 보상 고유 ID</param>
	private IEnumerator ShowGachaTicket(int rewardType, int rewardAmount) {
		
		int _rewardType = rewardType;
		int _rewardAmount = rewardAmount;
		
		// Uses the same icon steps, with the amount label filled from rewardAmount.
		GameObject PF_GachaTicket = Instantiate(PrefabManager.Ins.PF_RewardIcon) as GameObject;
		PF_GachaTicket.transform.parent = gameObject.transform;
		PF_GachaTicket.transform.localPosition = Vector3.zero;
		PF_GachaTicket.transform.localScale = new Vector3(0.63f, 0.63f, 1);
		
		TweenParms parmsGachaTicket = new TweenParms();
		parmsGachaTicket.Ease(EaseType.EaseOutQuart);
		parmsGachaTicket.Prop("localPosition", new Vector3(0, 100, 0), true);
		Tweener twGachaTicket = HOTween.To(PF_GachaTicket.transform, 0.5f, parmsGachaTicket);
		
		//트윈 이동장소 보상타입과 같음
		UISprite spriteIcon = PF_GachaTicket.transform.FindChild("spriteLuna").GetComponent<UISprite>();
		spriteIcon.spriteName = _rewardType.ToString();
		UILabel gachaTicketAmount = PF_GachaTicket.transform.FindChild("spriteLuna").FindChild("labelAmount").GetComponent<UILabel>();
		gachaTicketAmount.text = _rewardAmount.ToString("N0");
		
		while(twGachaTicket.isComplete == false) {
			yield return null;
		}
	}
	
	/// <summary>
	/// 상자에 포함된 타임 부스터 관련 보상을 보여준다.
	/// </summary>
	/// <param name="rewardType">타임 부스터 관련 보상 고유 ID</param>
	private IEnumerator ShowGachaBooster(int rewardType) {
		
		int _rewardType = rewardType;
		
		// Uses the same icon steps, but no amount is passed in, so the amount label is made
		// invisible instead of filled.
		GameObject PF_GachaTicket = Instantiate(PrefabManager.Ins.PF_RewardIcon) as GameObject;
		PF_GachaTicket.transform.parent = gameObject.transform;
		PF_GachaTicket.transform.localPosition = Vector3.zero;
		PF_GachaTicket.transform.localScale = new Vector3(0.63f, 0.63f, 1);
		
		TweenParms parmsGachaTicket = new TweenParms();
		parmsGachaTicket.Ease(EaseType.EaseOutQuart);
		parmsGachaTicket.Prop("localPosition", new Vector3(0, 100, 0), true);
		Tweener twGachaTicket = HOTween.To(PF_GachaTicket.transform, 0.5f, parmsGachaTicket);
		
		//트윈 이동장소 보상타입과 같음
		UISprite spriteIcon = PF_GachaTicket.transform.FindChild("spriteLuna").GetComponent<UISprite>();
		spriteIcon.spriteName = _rewardType.ToString();
		UILabel gachaTicketAmount = PF_GachaTicket.transform.FindChild("spriteLuna").FindChild("labelAmount").GetComponent<UILabel>();
		// Setting alpha to 0 keeps the label object but hides it.
		gachaTicketAmount.alpha = 0;
		
		while(twGachaTicket.isComplete == false) {
			yield return null;
		}
	}
	
	/// <summary>
	/// 상자에 포함된 카드 콘텐츠를 보여준다.
	/// </summary>
	/// <param name="rewardType">카드 고유 ID</param>
	private IEnumerator ShowCard(int rewardType) {
		int _rewardType = rewardType;
		
		// SingleOrDefault returns null when no card has this ID, and that null is passed to
		// UpdateCardInfo. It throws if two cards share the ID.
		ref_card refCard = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == _rewardType).SingleOrDefault();
		
		GameObject PF_RewardCard = Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;
		PF_RewardCard.transform.parent = gameObject.transform;
		PF_RewardCard.transform.localPosition = Vector3.zero;
		// The z scale is set to 0 here, unlike the z of 1 used for the icon prefabs.
		PF_RewardCard.transform.localScale = new Vector3(0.8f, 0.8f, 0);
		
		RewardCardMiniCtr rewardCardMiniCtr = PF_RewardCard.AddComponent<RewardCardMiniCtr>();
		rewardCardMiniCtr.UpdateCardInfo(refCard);
		
		TweenParms parmsCard = new TweenParms();
		parmsCard.Ease(EaseType.EaseOutQuart);
		parmsCard.Prop("localPosition", new Vector3(0, 100, 0), true);
		Tweener twCard = HOTween.To(PF_RewardCard.transform, 0.5f, parmsCard);
		
		while(twCard.isComplete == false) {
			yield return null;
		}
	}
	
	/// <summary>
	/// 상자에 포함된 장비 콘텐츠를 보여준다.
	/// </summary>
	/// <param name="rewardType">장비 고유 ID</param>
	private IEnumerator ShowEquipment(int rewardType) {
		int _rewardType = rewardType;
		
		GameObject PF_RewardEquipment = Instantiate(PrefabManager.Ins.PF_EquipmentNeoIcon) as GameObject;
		PF_RewardEquipment.transform.parent = gameObject.transform;
		PF_RewardEquipment.transform.localPosition = Vector3.zero;
		PF_RewardEquipment.transform.localScale = Vector3.one;
		// The layer is set on the spawned root only; setting GameObject.layer does not change the
		// layer of its children.
		PF_RewardEquipment.layer = LayerMask.NameToLayer("EFFECT");
		
		RewardEquipmentIconCtr rewardEquipmentIconCtr = PF_RewardEquipment.AddComponent<RewardEquipmentIconCtr>();
		// The equipment ID is passed through unchanged as the reward ID.
		rewardEquipmentIconCtr.UpdateEquipment(_rewardType);
		
		TweenParms parmsCard = new TweenParms();
		parmsCard.Ease(EaseType.EaseOutQuart);
		parmsCard.Prop("localPosition", new Vector3(0, 100, 0), true);
		Tweener twCard = HOTween.To(PF_RewardEquipment.transform, 0.5f, parmsCard);
		
		while(twCard.isComplete == false) {
			yield return null;
		}
	}
	
	/// <summary>
	/// 상자에 포함된 시크릿박스 콘텐츠를 보여준다.
	/// </summary>
	/// <param name="secretBoxID">시크릿 박스 ID</param>
	private IEnumerator ShowSecretBox(int secretBoxID) {
		
		int _secretBoxID = secretBoxID;
		
		GameObject PF_RewardEquipment = Instantiate(PrefabManager.Ins.PF_EquipmentNeoIcon) as GameObject;
		PF_RewardEquipment.transform.parent = gameObject.transform;
		PF_RewardEquipment.transform.localPosition = Vector3.zero;
		PF_RewardEquipment.transform.localScale = Vector3.one;
		PF_RewardEquipment.layer = LayerMask.NameToLayer("EFFECT");
		
		RewardEquipmentIconCtr rewardEquipmentIconCtr = PF_RewardEquipment.AddComponent<RewardEquipmentIconCtr>();
		// Passes this box's own slot number from Start, not the shared box count, together with
		// the secret box ID.
		rewardEquipmentIconCtr.UpdateEquipmentFromSecretBox(_secretBoxID, boxOrder);
		
		TweenParms parmsCard = new TweenParms();
		parmsCard.Ease(EaseType.EaseOutQuart);
		parmsCard.Prop("localPosition", new Vector3(0, 100, 0), true);
		Tweener twCard = HOTween.To(PF_RewardEquipment.transform, 0.5f, parmsCard);
		
		while(twCard.isComplete == false) {
			yield return null;
		}
	}
	
	
	/// <summary>
	/// 보상 장비 얻기 작업 - 디바이스 데이터 서버 저장
	/// </summary>
	/// <param name="equipmentID">장비의 고유ID</param>
	private IEnumerator SetRewardEquipment(int equipmentID) {
		
		// Sends an equipment grant to the server. It posts the encrypted send time under "ha", and
		// the player uid and equipment ID under "pi" and "ei", both encrypted with the same send
		// time. The response text is Base64-decoded and parsed as JSON.
		yield return null;
		
		int _equipmentID = equipmentID;
		
		DateTime sendTime = DateTime.UtcNow;
		// The time is turned into text with DateTime.ToString, so its format follows the current
		// culture.
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		int player_uid = UserDataManager.Ins.player_uid;
		string encrypt_player_uid = Common.EncryptString_AES(player_uid.ToString(), sendTime);
		string encrypt_equipmet_id = Common.EncryptString_AES(_equipmentID.ToString(), sendTime);
		
		string send_url = Define.Ins.serverPath + "page/BattleResult/SetRewardEquipment.aspx";
		
		WWWForm form = new WWWForm();
		form.AddField("ha", encryptTime);
		form.AddField("pi", encrypt_player_uid);
		form.AddField("ei", encrypt_equipmet_id);
		
		WWW www = new WWW(send_url, form);
		yield return www;
		// A network error ends the coroutine quietly, with no popup and no retry.
		if(www.error != null) {
			yield break;
		}
		
		string serializeString = Common.Base64Decode(www.text);		
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		
		Return_status return_status = new Return_status();
		// reader["data1"] throws if the key is missing. Each entry overwrites return_status, so
		// the last entry decides the result.
		IList data1 = (IList)reader["data1"];
		foreach(IDictionary data in data1) {
			return_status.rt_type = Convert.ToInt32(data["rt_type"].ToString());
			return_status.rt_desc = data["rt_desc"].ToString();
		}
		// A result of 1 only writes a log message, -1 shows the server's rt_desc in a popup, and 0
		// or any other value does nothing.
		switch(return_status.rt_type) {
		case 0:
		break;
		case 1:
			//장비 획득 성공 - 서버 제외 프로세스 처리
			Debug.Log("장비 획득 성공");
			break;
		case -1:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(return_status.rt_desc, null);
			break;
		}
	}
	
	/// <summary>
	/// 보상 상자 안에 콘텐츠로 포함된 레시피를 보여준다.
	/// </summary>
	/// <param name="rewardType">레시피 고유 ID</param>
	private IEnumerator ShowRecipe(int rewardType) {
		
		// Works like the other prefab rewards, but uses the recipe icon prefab on the EFFECT
		// layer.
		int _rewardType = rewardType;
		
		GameObject PF_RewardRecipe = Instantiate(PrefabManager.Ins.PF_RecipeIcon) as GameObject;
		PF_RewardRecipe.transform.parent = gameObject.transform;
		PF_RewardRecipe.transform.localPosition = Vector3.zero;
		PF_RewardRecipe.transform.localScale = new Vector3(0.63f, 0.63f, 1);
		PF_RewardRecipe.layer = LayerMask.NameToLayer("EFFECT");
		
		RewardRecipeIconCtr rewardRecipeIconCtr = PF_RewardRecipe.AddComponent<RewardRecipeIconCtr>();
		// The reward ID is set on the component after AddComponent has returned.
		rewardRecipeIconCtr.rewardType = _rewardType;
		
		TweenParms parmsCard = new TweenParms();
		parmsCard.Ease(EaseType.EaseOutQuart);
		parmsCard.Prop("localPosition", new Vector3(0, 100, 0), true);
		Tweener twCard = HOTween.To(PF_RewardRecipe.transform, 0.5f, parmsCard);
		
		while(twCard.isComplete == false) {
			yield return null;
		}
	}
	
	/// <summary>
	/// Sends a recipe grant to the server. It posts the encrypted send time under "dt", and the
	/// player uid and recipe ID as integer fields under "pi" and "ri". It then reads the response
	/// the same way as SetRewardEquipment.
	/// </summary>
	private IEnumerator SetRewardRecipe(int recipeID) {
		
		int _recipeID = recipeID;
		
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		int player_uid = UserDataManager.Ins.player_uid;
		string encrypt_player_uid = Common.EncryptString_AES(player_uid.ToString(), sendTime);
		string encrypt_recipe_id = Common.EncryptString_AES(_recipeID.ToString(), sendTime);
		
		string send_url = Define.Ins.serverPath + "page/BattleResult/SetRewardRecipe.aspx";
		
		WWWForm form = new WWWForm();
		form.AddField("dt", encryptTime);
		form.AddField("pi", UserDataManager.Ins.player_uid);
		form.AddField("ri", _recipeID);
		WWW www = new WWW(send_url, form);
		yield return www;
		// A network error ends the coroutine here without telling the player.
		if(www.error != null) {
			yield break;
		}
		
		string serializeString = Common.Base64Decode(www.text);		
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		
		Return_status return_status = new Return_status();
		// The last entry in data1 sets rt_type and rt_desc, just as in SetRewardEquipment.
		IList data1 = (IList)reader["data1"];
		foreach(IDictionary data in data1) {
			return_status.rt_type = Convert.ToInt32(data["rt_type"].ToString());
			return_status.rt_desc = data["rt_desc"].ToString();
		}
		// A result of 1 logs success, -1 shows rt_desc in a popup, and 0 or any other value does
		// nothing.
		switch(return_status.rt_type) {
		case 0:
		break;
		case 1:
			//레시피 얻기 성공 - 서버 제외 프로세스 처리
			Debug.Log("레시피 저장 성공");
			break;
		case -1:
			/////레시피 얻기 실패에 따른 팝업 처리
			PopUpManager.Instance.displayerPopup_ReadyToTouch(return_status.rt_desc, null);
			break;
		}
	}
}
