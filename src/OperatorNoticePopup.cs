/*
 * Shows a popup with one notice for each completed operator record mission, voiced by the current
 * main operator. Init supplies the mission list and sets isReady. Start waits for that flag before
 * showing the first notice and making the panel visible. Each confirm click resets the effects and
 * shows the next notice, and the popup destroys itself once every notice has been shown.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using Model;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;

public class OperatorNoticePopup : MonoBehaviour 
{
	List<player_operator_record_mission> operatorRecordMissionInfo;
	player_operator_record_mission currentMissionInfo;
	/// <summary>
	/// totalNoticeCount is the list size; currentCount is the index of the next notice to show and
	/// goes up after each notice is displayed.
	/// </summary>
	int totalNoticeCount;
	int currentCount;
	/// <summary>
	/// Set only by Init; Start polls it once per frame.
	/// </summary>
	bool isReady = false;

	UIPanel panel;
	UILabel operatorCommentLabel;
	UISprite operatorSprite;
	UISprite achievedSprite;
	UISprite effectTextSprite;
	GameObject goConfirmButton;
	csLoadMainPage loadMainPage;

	Vector3 textOriginPos;
	Vector3 characterOriginPos;

	ParticleSystem lineEffect;
	ParticleSystem starEffect;
	ParticleSystem ringEffect;

	Tweener twnText;
	Tweener twnCharacter;
	Tweener twnTextEffect1;
	Tweener twnTextEffect2;
	
	void Awake()
	{
		panel = transform.GetComponent<UIPanel>();
		operatorCommentLabel = transform.FindChild( "OperatorPanel" ).FindChild( "Text" ).GetComponent<UILabel>();
		operatorSprite = transform.FindChild( "OperatorPanel" ).FindChild( "OperatorSprite" ).GetComponent<UISprite>();
		achievedSprite = transform.FindChild( "OperatorPanel" ).FindChild( "AchievedSprite" ).GetComponent<UISprite>();
		effectTextSprite = achievedSprite.transform.FindChild( "EffectText" ).GetComponent<UISprite>();
		goConfirmButton = transform.FindChild( "OperatorPanel" ).FindChild( "Buttons" ).FindChild( "ConfirmButton" ).gameObject;
		lineEffect = transform.FindChild( "OperatorPanel" ).FindChild( "LineEffect" ).particleSystem;
		starEffect = achievedSprite.transform.FindChild( "EffectText" ).FindChild( "Sub2" ).particleSystem;
		ringEffect = achievedSprite.transform.FindChild( "EffectText" ).FindChild( "Sub1" ).particleSystem;
		
		// The starting positions are captured before any tween runs, so TransformInit can restore
		// them between notices.
		textOriginPos = new Vector3( achievedSprite.transform.localPosition.x, achievedSprite.transform.localPosition.y, achievedSprite.transform.localPosition.z );
		characterOriginPos = new Vector3( operatorSprite.transform.localPosition.x, operatorSprite.transform.localPosition.y, operatorSprite.transform.localPosition.z );
		
		//Init state
		panel.alpha = 0.0f;		
		UIEventListener.Get( goConfirmButton ).onClick = ClickConfirmButton;		
	}
	
	IEnumerator Start()
	{
		while( isReady == false )
			yield return null;

		UpdatePanel();
		panel.alpha = 1.0f;
	}

	/// <summary>
	/// Plays the same entrance sequence as UpdatePanel after a 1.5 second delay, without the
	/// dialogue sound.
	/// </summary>
	IEnumerator FirstAnimation()
	{
		yield return new WaitForSeconds( 1.5f );
		lineEffect.Play();

		// HOTween.From animates from the given value back to the current one. The text grows out
		// of a stretched width, and when that ends the glow fades in, scales up and the particle
		// effects start.
		twnText = HOTween.From( achievedSprite.transform, 0.5f, new TweenParms().Prop( "localScale", Vector3.right * 10.0f ).OnComplete( delegate {
			twnTextEffect1 = HOTween.From( effectTextSprite, 0.7f, new TweenParms().Prop( "alpha", 1.0f ) );
			twnTextEffect2 = HOTween.To( effectTextSprite.transform, 0.7f, new TweenParms().Prop( "localScale", Vector3.one * 5.0f ) );		
			
			starEffect.Play();
			ringEffect.Play();
		} ) );

		twnCharacter = HOTween.From( operatorSprite.transform, 0.5f, new TweenParms().Prop( "localPosition", new Vector3( 800.0f, 179.0f, 0.0f ) ) );
	}

	/// <summary>
	/// The list must hold at least one record, because the first UpdatePanel reads index 0.
	/// loadMainPage is only replaced when one is passed in.
	/// </summary>
	public void Init( List<player_operator_record_mission> aPlayerOperatorRecordMission, csLoadMainPage aLoadMainPage = null )
	{
		if( aLoadMainPage != null )
			loadMainPage = aLoadMainPage;
		operatorRecordMissionInfo = aPlayerOperatorRecordMission;
		totalNoticeCount = operatorRecordMissionInfo.Count;
		isReady = true;
	}

	/// <summary>
	/// Stops and clears the particles, kills any running tweens and restores scale, alpha and
	/// positions, so that From tweens on a repeated notice start from the original layout rather
	/// than from a half-finished state.
	/// </summary>
	void TransformInit()
	{
		lineEffect.Stop();
		lineEffect.Clear();
		starEffect.Stop();
		starEffect.Clear();
		ringEffect.Stop();
		ringEffect.Clear();

		if( twnText != null )
			twnText.Kill();
		if( twnCharacter != null )
			twnCharacter.Kill();
		if( twnTextEffect1 != null )
			twnTextEffect1.Kill();
		if( twnTextEffect2 != null )
			twnTextEffect2.Kill();
				
		effectTextSprite.alpha = 0.0f;
		effectTextSprite.transform.localScale = Vector3.one;
		operatorSprite.transform.localPosition = characterOriginPos;
		achievedSprite.transform.localPosition = textOriginPos;
		operatorSprite.transform.localScale = Vector3.one;
		achievedSprite.transform.localScale = Vector3.one;
	}

	void UpdatePanel()
	{
		TransformInit();
		
		player_operator mainOperatorInfo = OperatorDataManager.Ins.mainOperator;
		// Exactly one mission comment must exist for the main operator's id, and mainOperator must
		// not be null.
		ref_operator_comment operatorComment = OperatorDataManager.Ins.refOperatorComment.Single( x => x.comment_type == ( int )OPERATORCOMMENT.COMMENT_MISSION && mainOperatorInfo.operator_id == x.operator_id );
		LoadDialogueSprite( operatorComment );
		
		currentMissionInfo = operatorRecordMissionInfo[ currentCount ];

        StringBuilder tempSb = new StringBuilder();
        // Builds a yellow line from the mission name and a fixed suffix, followed by the
        // operator's comment on the next line.
        tempSb.Append("[FFFF00]").Append(currentMissionInfo.mission_name).Append(" 달성![-]\n");
        tempSb.Append(operatorComment.comment);

		operatorCommentLabel.text = tempSb.ToString();
		
		StartCoroutine( SoundManager.Instance.PlaySFX( SoundManager.SFX_STATE.SFX_ETC_TASK_COMPLETE ) );		

		lineEffect.Play();

		twnText = HOTween.From( achievedSprite.transform, 0.5f, new TweenParms().Prop( "localScale", Vector3.right * 10.0f ).OnComplete( delegate {
			twnTextEffect1 = HOTween.From( effectTextSprite, 0.7f, new TweenParms().Prop( "alpha", 1.0f ) );
			twnTextEffect2 = HOTween.To( effectTextSprite.transform, 0.7f, new TweenParms().Prop( "localScale", Vector3.one * 5.0f ) );
			starEffect.Play();
			ringEffect.Play();
			SoundManager.Instance.LoadAndPlayOperatorMainDialogue( operatorComment.sound_id );
		} ) );
		
		twnCharacter = HOTween.From( operatorSprite.transform, 0.5f, new TweenParms().Prop( "localPosition", new Vector3( 800.0f, 179.0f, 0.0f ) ) );
		
		// With three missions: Start shows index 0 and currentCount becomes 1; two confirms show
		// indices 1 and 2, and currentCount becomes 3; the next confirm finds 3 == 3 and destroys
		// the popup.
		currentCount++;
		
		// The confirm button is turned back on only after the next notice is set up; clicking it
		// turns it off again.
		goConfirmButton.collider.enabled = true;
	}

	void ClickConfirmButton( GameObject goButton )
	{
		goConfirmButton.collider.enabled = false;
		StartCoroutine( SoundManager.Instance.PlaySFX( SoundManager.SFX_STATE.SFX_EFFECT_BUTTON ) );

		if( currentCount == totalNoticeCount )
		{
			Destroy( gameObject );
		}
		else
		{
			UpdatePanel();
		}
	}

	/// <summary>
	/// Outside MainScene it picks which main-scene page to open (mission_type 0 opens the day quest
	/// page, any other value opens achievements) and loads MainScene. Inside MainScene it calls
	/// loadMainPage, which Init must have received.
	/// </summary>
	void ClickGoToMainSceneButton( GameObject goButton )
	{
		StartCoroutine( SoundManager.Instance.PlaySFX( SoundManager.SFX_STATE.SFX_EFFECT_BUTTON ) );
		
		if( SceneManager.Ins.s_currentScene != "MainScene" )
		{
			if( currentMissionInfo.mission_type != 0 )
			{
				CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.OPEN_ACHIEVEMENTS;
			}
			else
			{
				CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.OPEN_DAYQUEST;
			}

			SceneManager.Ins.LoadScene( "MainScene" );
			Destroy( gameObject );
		}
		else
		{
			loadMainPage.OpenTask();
		}
	}

	void LoadDialogueSprite( ref_operator_comment aCommentInfo )
	{
		// Finds the operator asset bundle by number and name. SingleOrDefault gives null if there
		// is no match and throws if there are duplicates.
		Model.bl_assetbundle assetbundle = LoadAssetManager.Ins.assetInfoList
			.Where( r => r.assetbundle_no == 26 )
			.Where( r => r.assetbundle_name == "Operator" )
			.SingleOrDefault();

		// The atlas name and the sprite name both come from image_id, with the atlas adding the
		// "Atlas" suffix.
		UIAtlas atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle( assetbundle, aCommentInfo.image_id + "Atlas" );

		operatorSprite.atlas = atlas;
		operatorSprite.spriteName = aCommentInfo.image_id.ToString();
		operatorSprite.MakePixelPerfect();
		// After pixel-perfect sizing, the sprite is scaled down to 95%.
		operatorSprite.transform.localScale = Vector3.one * 0.95f;
	}	
}
