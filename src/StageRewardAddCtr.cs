using UnityEngine;
using System.Collections;
using System.Linq;
using Holoville.HOTween;
using System.Collections.Generic;

/// <summary>
/// Area reward box: opened if already claimed, bouncing if the area's victory star is earned, idle
/// otherwise.
/// </summary>
public class StageRewardAddCtr : MonoBehaviour {
	
	// 보상상자 하나당 가지고 있는 데이터
	public Model.ref_reward_add refRewardAdd;
	// 애니메이션을 재생시킬 트윈
	private Tweener tween;

	private GameObject goIdleBox;
	private GameObject goReadyBox;
	private GameObject goBoxGot;
	
	private void Awake(){
		goIdleBox = transform.FindChild("SpriteBoxIdle").gameObject;
		goReadyBox= transform.FindChild("SpriteBoxReady").gameObject;
		goBoxGot = transform.FindChild("SpriteBoxGot").gameObject;
	}
	
	// Use this for initialization
	private void Start () {
		// 이미 받았다면 opened상자로 변경
		if(MissionDataManager.Ins.playerStageRewardAddList.Where(r=>r.area_id == refRewardAdd.area_id).SingleOrDefault() != null){
			goIdleBox.SetActive(false);
			goReadyBox.gameObject.SetActive(false);
			goBoxGot.SetActive(true);
		}else{
			// 범위 보상상자에 해당하는 AreaInfo를 가져온다.
			Model.PlayerAreaInfo areaInfo = MissionDataManager.Ins.playerAreaInfo.Where(r=>r.area_id == refRewardAdd.area_id).SingleOrDefault();
			if(areaInfo != null && areaInfo.star_victory.Equals(1)){
				goIdleBox.SetActive(false);
				goReadyBox.gameObject.SetActive(true);
				StartCoroutine(StartReadyAnimation());
			}
		}	
	}
	
	// 보상을 받을 준비가 되면 실행
	private IEnumerator StartReadyAnimation(){
		// Sequence Parameters
		SequenceParms seqParms = new SequenceParms();
		// Sequence is not AutoKilled upon completion
		seqParms.AutoKill(false);
		// Loops infinitely
		seqParms.Loops(-1);
		
		Sequence seq = new Sequence(seqParms);
		seq.AppendInterval(2.0f);
		seq.Append(HOTween.To(goReadyBox.transform, 0.25f, new TweenParms().Prop("localScale", new Vector3(1.2f, 0.8f, 1))));
		seq.Append(HOTween.To(goReadyBox.transform, 0.05f, new TweenParms().Prop("localScale", Vector3.one)));
		// The true flag makes these moves relative, so the up 10 and down 10 cancel and the box
		// lands where it started.
		seq.Append(HOTween.To(goReadyBox.transform, 0.25f, new TweenParms().Prop("localPosition", Vector3.up*10, true)));
		seq.Append(HOTween.To(goReadyBox.transform, 0.15f, new TweenParms().Prop("localPosition", Vector3.down*10, true)));
		seq.Append(HOTween.To(goReadyBox.transform, 0.25f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.9f, 1))));
		seq.Append(HOTween.To(goReadyBox.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one)));
		
		seq.Play();
		yield return null;
	}
	
	// Click했을 시에 보상메시지를 띄어주는 창을 인스턴시에이션
	private void OnClick(){
		// 버투얼버튼을 클릭시 Collider를 사용하지 못하게 막아줌
		gameObject.GetComponent<BoxCollider>().enabled=false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		// Topanel위에 창을 인스턴시에이션 해준다.
		GameObject topPanel = SceneManager.Ins.topPanel;
		GameObject go = NGUITools.AddChild(topPanel, PrefabManager.Ins.PF_Stage_Reward_Add_Info);	
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale =Vector3.one;
		
		// refRewardAdd데이터를 넘김
		go.AddComponent<StageRewardAddInfoCtr>().refRewardAdd = refRewardAdd;
		// 자식을 넘김
		go.GetComponent<StageRewardAddInfoCtr>().rewardBox = gameObject;
		
		// 컬라이더 다시 살림
		gameObject.GetComponent<BoxCollider>().enabled = true;
	}
}
