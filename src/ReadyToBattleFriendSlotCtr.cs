/*
 * Animates the friend card slot. To open, two gate objects slide apart while a highlight fades in;
 * to close, they slide back to their starting positions. Awake caches the children and records the
 * gates' starting local positions, which CloseSlotGate returns to. Each open or close first kills
 * any running gate or highlight tween, so rapid calls do not leave competing tweens.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using State;

public class ReadyToBattleFriendSlotCtr : MonoBehaviour {
	
	private const string SEAL_SPRITE_NAME = "raid_friend_frame";
	
	// 추가 스프라이트
	private UISprite sprSlotBackground;

	// 문열리는 오브젝트
	private GameObject goUpperGate;
	private GameObject goBottomGate;
	
	// 하이라이트
	private UISprite sprHighlight;
	private UILabel sprFriendLabel;

	// 트윈
	private Tweener tweenerUpper;
	private Tweener tweenerBottom;
	private Tweener tweenerHighlight;

	// 문이 원래 있어야 할 포지션
	private Vector3 posUpperGate;
	private Vector3 posBottomGate;

	private void Awake(){		
		goUpperGate = transform.FindChild("UpperGate").gameObject;
		goBottomGate= transform.FindChild("BottomGate").gameObject;
		sprHighlight= transform.FindChild("Highlight").GetComponent<UISprite>();
		sprFriendLabel= transform.FindChild("Label").GetComponent<UILabel>();
		sprSlotBackground =transform.FindChild("Background").GetComponent<UISprite>();

		// Captured before any tween moves the gates, so these are the closed positions.
		posUpperGate = goUpperGate.transform.localPosition;
		posBottomGate = goBottomGate.transform.localPosition;
	}

	// HOTween 활용하여 Open & Close 메서드	
	public void SealCardSlot(){
		// Only changes the background sprite. The gates and highlight are left as they are.
		sprSlotBackground.spriteName = SEAL_SPRITE_NAME;
	}
   
	public void OpenSlotGate(){
		if(tweenerUpper != null){
			// Killing the in-flight tweens keeps an interrupted open or close from fighting the
			// new one.
			tweenerUpper.Kill();
		}

		if(tweenerBottom != null){
			tweenerBottom.Kill();
		}
		
		if(tweenerHighlight != null){
			tweenerHighlight.Kill();
		}
		
		// The targets are absolute local positions, 60 units above and below the parent's origin,
		// not offsets from the closed positions.
		tweenerUpper = HOTween.To(goUpperGate.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.up * 60));
		tweenerBottom = HOTween.To(goBottomGate.transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.down * 60));
		tweenerHighlight = HOTween.To(sprHighlight, 0.3f, new TweenParms().Prop("alpha", 1.0f));
	}

	// 켜져있는 슬롯Gate를 닫는다.
	public void CloseSlotGate(){
		if(tweenerUpper != null){
			tweenerUpper.Kill();
		}

		if(tweenerBottom != null){
			tweenerBottom.Kill();
		}
		
		if(tweenerHighlight != null){
			tweenerHighlight.Kill();
		}
		
		tweenerUpper = HOTween.To(goUpperGate.transform, 0.3f, new TweenParms().Prop("localPosition", posUpperGate));
		tweenerBottom = HOTween.To(goBottomGate.transform, 0.3f, new TweenParms().Prop("localPosition", posBottomGate));
		tweenerHighlight = HOTween.To(sprHighlight, 0.3f, new TweenParms().Prop("alpha", 0.0f));
	}

	// Friend Label On/Off
	public void HideFriendLabel(){
		// Hides the label through its alpha, leaving the object active.
		sprFriendLabel.alpha = 0.0f;
	}

	public void ShowFriendLabel(){
		sprFriendLabel.alpha = 1.0f;
	}
}
