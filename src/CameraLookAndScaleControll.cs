/*
 * Drives the battle camera rig by tweening the GameCamera object's position and the orthographic
 * size of two cameras, the one on this object and the EffectCamera child, with HOTween.
 * GetUnitPosition has to run first: it fills the per-slot unit positions and the team center
 * points that the shot methods move to. Most shots are coroutines that start fire-and-forget
 * tweens; a few poll Tweener.isComplete so a caller that yields on them resumes only after the
 * move ends. Two pairs of endless zoom tweeners are kept in properties so ToNormalPositionCamera
 * or ZoomInForWideBuffStop can kill them. Several shots also hide the skill control bar by scaling
 * it to zero, and ToNormalPositionCamera shows it again.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CameraLookAndScaleControll : MonoBehaviour {
	
	/// <summary>
	/// Captured once in Awake from this object's transform, then used as the world-position target
	/// when the GameCamera object is sent back.
	/// </summary>
	private Vector3 originalPosition;
	/// <summary>
	/// One entry per formation slot, indices 0 to 5 mapping to L1_1 to L2_3. Filled in the order
	/// units are passed to GetUnitPosition.
	/// </summary>
	Vector3[] player1Position = new Vector3[6];
	Vector3[] player2Position = new Vector3[6];
	/// <summary>
	/// Team center targets for base shots. Their final values come from the end of GetUnitPosition,
	/// not from Awake.
	/// </summary>
	Vector3 player1CenterPos = Vector3.zero;
	Vector3 player1CenterPos2 = Vector3.zero;
	Vector3 player2CenterPos = Vector3.zero;
	GameObject gameCamera;
	Transform effectCamera;
	Transform skillControllBar;
	UISprite sprWhiteOut;
	
	private Camera mainCam;
	private Camera effectCam;
	
	// Use this for initialization
	void Awake()
	{
		// Lookups go by object name and child path, so renaming GameCamera, WhiteOut/Sprite,
		// EffectCamera or AnchorBottomRight/SkillControl in the scene makes these throw before any
		// shot can run.
		gameCamera = GameObject.Find("GameCamera");
		sprWhiteOut = gameCamera.transform.FindChild("WhiteOut").FindChild("Sprite").GetComponent<UISprite>();
		skillControllBar = GameObject.Find("AnchorBottomRight").transform.FindChild("SkillControl");
		effectCamera = gameCamera.transform.FindChild("EffectCamera");
		originalPosition = transform.position;
		
		effectCam = effectCamera.GetComponent<Camera>();
		mainCam = GetComponent<Camera>();
		
		// A zero scale keeps the white-out sprite invisible until WhiteOut scales it up.
		sprWhiteOut.transform.localScale = Vector3.zero;
	}
	
	#region White OUT
	
	public void WhiteOut(float duration )
	{
		StartCoroutine(WhiteOutSeq(duration));
	}
	
	/// <summary>
	/// Shows the sprite at full opacity, fades alpha to 0 over duration, waits for the fade to end
	/// and then hides it again by scale. Example: duration 0.5 gives a one-frame delay, a
	/// half-second flash, then the zero scale.
	/// </summary>
	private IEnumerator WhiteOutSeq(float duration )
	{
		yield return null;
		sprWhiteOut.transform.localScale = Vector3.one;
		sprWhiteOut.alpha = 1;
		TweenParms parms = new TweenParms()
			.Prop ("alpha",0.0f);
		Tweener tweener = HOTween.To (sprWhiteOut,duration, parms);		

		// Polled each frame so the sprite is not collapsed before the fade has finished.
		while ( !tweener.isComplete )
		{
			yield return null;
		}
		
		sprWhiteOut.transform.localScale = Vector3.zero;		
	}
	#endregion


	/// <summary>
	/// Each team array holds six slots, so more than six units for one team throws
	/// IndexOutOfRangeException. Units fill slots in array order: the fourth unit passed becomes
	/// slot L2_1.
	/// </summary>
	public void GetUnitPosition(GameObject[] player1, GameObject[] player2)
	{
		int nIDX = 0;		
		foreach( GameObject unit in player1 )
		{
			player1Position[nIDX] = unit.transform.position;
			nIDX++;

			player1CenterPos += unit.transform.position;
		}
		
		nIDX = 0;
		foreach( GameObject unit in player2 )
		{
			player2Position[nIDX] = unit.transform.position;
			nIDX++;
			
			player2CenterPos += unit.transform.position;
		}
		
		// These assignments replace the summed positions, so every base shot later targets these
		// fixed local points whatever the units' positions.
		player2CenterPos = new Vector3( 0.64f , 0.31f , 0);
		player1CenterPos2 = new Vector3( -0.35f , -0.28f , 0);
		player1CenterPos = new Vector3( -0.35f , -0.48f , 0);
	}
	

	
	#region Zoom


	/// <summary>
	/// Moves to the second team-one point over 0.2 s and hides the skill bar. The zoom is left
	/// unchanged.
	/// </summary>
	public IEnumerator ZoomInForLevelUp()
	{
		TweenParms parms = new TweenParms()
			.Prop ("localPosition", player1CenterPos2);		
		
		//Main Camera Movement
		HOTween.To(gameCamera.transform, 0.2f, parms );
		
		HideGUIStatas();
		
		yield return null;
	}
	
	/// <summary>
	/// The same TweenParms drives both cameras with equal duration, keeping their orthographic
	/// sizes matched. The leading yield delays the zoom by one frame.
	/// </summary>
	public IEnumerator ZoomSet( float aZoom , float aTime )
	{
		yield return null;
		
		TweenParms parms = new TweenParms()
			.Prop ("orthographicSize", aZoom );
		HOTween.To (mainCam,aTime, parms);		
		HOTween.To (effectCam,aTime, parms);		
	}
	
	/// <summary>
	/// Size 1.0 is the normal zoom that the instant reset and the step-wise zoom out also end at.
	/// </summary>
	public IEnumerator ZoomToNormal()
	{
		TweenParms parms = new TweenParms()
			.Prop ("orthographicSize", 1.0f );
			
		HOTween.To (mainCam,0.5f, parms);
		HOTween.To (effectCam,0.5f, parms);
		
		yield return null;
	}
	
	public IEnumerator ZoomToNormal( float aTime )
	{
		TweenParms parms = new TweenParms()
			.Prop ("orthographicSize", 1.0f );
		
		HOTween.To (mainCam,aTime, parms);
		HOTween.To (effectCam,aTime, parms);
		
		yield return null;
	}
	
	/// <summary>
	/// Uses world position, unlike the localPosition shots, and waits until the 0.2 s move
	/// completes.
	/// </summary>
	private IEnumerator PositionToNormal() {
		TweenParms parms = new TweenParms()
			.Prop ("position", originalPosition)
			.Ease( EaseType.EaseInStrong);
			
		Tweener tw = HOTween.To (gameCamera.transform,0.2f, parms);
		
		while ( !tw.isComplete )
		{
			yield return null;
		}
	}

	#endregion
	/// <summary>
	/// The endless incremental zoom tweeners would keep shrinking the size after the reset, so they
	/// are killed before the zoom and position tweens start.
	/// </summary>
	public IEnumerator ToNormalPositionCamera()
	{
		if ( tweenerForWideBuffMain != null )
			tweenerForWideBuffMain.Kill();
		if ( tweenerForWideBuffEffect != null )
			tweenerForWideBuffEffect.Kill();
		if ( tweener221007Main != null )
			tweener221007Main.Kill();
		if ( tweener221007Effect != null )
			tweener221007Effect.Kill();
		
		StartCoroutine( ZoomToNormal() );
		StartCoroutine( PositionToNormal() );
		ShowGUIStatas();
		yield return null;
	}
	
	/// <summary>
	/// Same reset without killing the looping tweeners and without showing the skill bar.
	/// </summary>
	public IEnumerator ToNormalPositionCameraInBattle()
	{
		StartCoroutine( ZoomToNormal() );
		StartCoroutine( PositionToNormal() );
		yield return null;
	}
	
	/// <summary>
	/// Resets only the zoom. The camera position stays where the last shot left it.
	/// </summary>
	public void ToNormalPositionCameraInstant()
	{
		mainCam.orthographicSize = 1;
		effectCam.orthographicSize = 1;
		
	}
	
	void ShowGUIStatas()
	{
		skillControllBar.localScale = Vector3.one;
	}
	void HideGUIStatas()
	{
		skillControllBar.localScale = Vector3.zero;
	}
	
	
	
	
	
	/// <summary>
	/// Moves to one unit's recorded slot. The z component is dropped, so the target is (x, y, 0).
	/// An unmatched team or slot leaves moveTo as the zero vector, and the camera still tweens to
	/// local origin.
	/// </summary>
	public IEnumerator ToTeamUnitCamera( State.UNIT_TEAM team , State.UNIT_POSITION unitPos )
	{
		yield return null;
		Vector3 moveTo = new Vector3();
		
		TweenParms parms = new TweenParms();
		
		if ( team == State.UNIT_TEAM.P1 )
		{
			switch( unitPos )
			{
			case State.UNIT_POSITION.L1_1 : moveTo = new Vector3( player1Position[0].x , player1Position[0].y ); break;
			case State.UNIT_POSITION.L1_2 : moveTo = new Vector3( player1Position[1].x , player1Position[1].y ); break;
			case State.UNIT_POSITION.L1_3 : moveTo = new Vector3( player1Position[2].x , player1Position[2].y ); break;
			case State.UNIT_POSITION.L2_1 :	moveTo = new Vector3( player1Position[3].x , player1Position[3].y ); break;
			case State.UNIT_POSITION.L2_2 : moveTo = new Vector3( player1Position[4].x , player1Position[4].y ); break;
			case State.UNIT_POSITION.L2_3 : moveTo = new Vector3( player1Position[5].x , player1Position[5].y ); break;
			}
		}
		else if( team == State.UNIT_TEAM.P2 )
		{
			switch( unitPos )
			{
			case State.UNIT_POSITION.L1_1 :	moveTo = new Vector3( player2Position[0].x , player2Position[0].y ); break;
			case State.UNIT_POSITION.L1_2 : moveTo = new Vector3( player2Position[1].x , player2Position[1].y ); break;
			case State.UNIT_POSITION.L1_3 : moveTo = new Vector3( player2Position[2].x , player2Position[2].y ); break;
			case State.UNIT_POSITION.L2_1 :	moveTo = new Vector3( player2Position[3].x , player2Position[3].y ); break;
			case State.UNIT_POSITION.L2_2 : moveTo = new Vector3( player2Position[4].x , player2Position[4].y ); break;
			case State.UNIT_POSITION.L2_3 : moveTo = new Vector3( player2Position[5].x , player2Position[5].y ); break;
			}
		}

		parms = new TweenParms()
			.Prop ("localPosition", moveTo);	
		HOTween.To (gameCamera.transform, 0.2f, parms);		
	}
	
	public IEnumerator ToMoveP1Camera()
	{
		yield return null;
		// Moves a fixed distance of 0.1 toward the team-one center. With (-0.35, -0.48, 0), length
		// ≈ 0.594, the target is about (-0.059, -0.081, 0).
		TweenParms parms = new TweenParms()
			.Prop ("localPosition", player1CenterPos.normalized * 0.1f);
		HOTween.To (gameCamera.transform, 0.15f, parms);		
	}
	
	/// <summary>
	/// Any team other than P1 goes to the team-two center.
	/// </summary>
	public IEnumerator ToTeamBaseCamera( State.UNIT_TEAM team )
	{
		yield return null;
		TweenParms parms = new TweenParms();
		if ( team == State.UNIT_TEAM.P1 )
		{
			parms = new TweenParms()
				.Prop ("localPosition", player1CenterPos);	
			HOTween.To (gameCamera.transform,0.2f, parms);		
		}
		else
		{
			parms = new TweenParms()
				.Prop ("localPosition", player2CenterPos);	
			HOTween.To (gameCamera.transform,0.2f, parms);		
		}
		HideGUIStatas();
	}
	public IEnumerator ToPlayer1BaseCamera()
	{
		TweenParms parms = new TweenParms()
			.Prop ("localPosition", player1CenterPos2);	
		HOTween.To (gameCamera.transform,0.2f, parms);		

		HideGUIStatas();
		yield return null;
	}
	
	/// <summary>
	/// Combines the second team-one point with a zoom to 0.7, both over 0.3 s. The three skill-user
	/// shots at the end all start this same shot.
	/// </summary>
	public IEnumerator ToPlayer1BaseCameraForWideEffectSkill()
	{
		TweenParms parms = new TweenParms()
			.Prop ("localPosition", player1CenterPos2);
		HOTween.To (gameCamera.transform,0.3f, parms);		
		StartCoroutine( ZoomSet( 0.7f, 0.3f ) );
		yield return null;
	}
	
	/// <summary>
	/// Zooms out to 1.1 over 0.8 s while easing back to the original world position, and completes
	/// only when the move is done.
	/// </summary>
	public IEnumerator ToNormalPositionGranade() {
		StartCoroutine ( ZoomSet( 1.1f, 0.8f ) );
		TweenParms parms = new TweenParms()
			.Prop ("position", originalPosition)
			.Ease( EaseType.EaseInStrong);
			
		Tweener tw = HOTween.To (gameCamera.transform, 0.8f , parms);
		while ( !tw.isComplete )
		{
			yield return null;
		}
	}
		
	public IEnumerator ZoomOutFor221039()
	{
		TweenParms parms = new TweenParms()
			.Prop ("position", originalPosition);
		HOTween.To (gameCamera.transform, 0.3f , parms);
		StartCoroutine ( ZoomSet( 1, 0.3f ) );
		yield return null;
	}
	
	/// <summary>
	/// Not a coroutine: starts the 0.9 zoom directly.
	/// </summary>
	public void ZoomOutFor221017PreAttack()
	{
		StartCoroutine ( ZoomSet( 0.9f , 0.3f ) );
	}
	
	/// <summary>
	/// Returns to the original position and zoom 1 in 0.5 s, then starts a slow 3 s drift to 1.01.
	/// </summary>
	public IEnumerator ZoomOutFor221017()
	{
		TweenParms parms = new TweenParms()
			.Prop ("position", originalPosition);
			
		Tweener tw= HOTween.To (gameCamera.transform, 0.5f , parms);		
		StartCoroutine ( ZoomSet( 1 , 0.5f ) );
		if ( !tw.isComplete )
		{
			yield return null;
		}		
		StartCoroutine ( ZoomSet( 1.01f , 3.0f ) );
	}
	
	public IEnumerator ToStartFor221006()
	{
		yield return null;
		HideGUIStatas();
	}
	/// <summary>
	/// The true flag makes the values relative: size drops by 0.03 and the camera shifts right by
	/// 0.05 from wherever they are, so repeated calls add up.
	/// </summary>
	public IEnumerator ZoomFor221041_ZoomIn()
	{
		TweenParms parms = new TweenParms()
			.Prop ("orthographicSize", -0.03f,true)
			.Ease( EaseType.EaseOutExpo );
		
		HOTween.To (mainCam, 1.0f , parms);		
		HOTween.To (effectCam, 1.0f , parms);
		HOTween.To (gameCamera.transform, 1.0f , new TweenParms().Prop ("position", Vector3.right * 0.05f, true ) );
		
		yield return null;
	}
	
	/// <summary>
	/// Only parms1 is used: a relative drop of 0.15 with elastic easing over 0.4 s.
	/// </summary>
	public IEnumerator RecoilFor221041()
	{
		
		TweenParms parms1 = new TweenParms();
		TweenParms parms2 = new TweenParms();
			
		parms1.Ease( EaseType.EaseOutElastic );
		parms1.Prop ( "position", Vector3.down * 0.15f, true );
		parms2.Prop ("position",Vector3.up * 0.12f, true );
	
		HOTween.To ( gameCamera.transform, 0.4f , parms1 );
	
		yield return null;
	}
	
	/// <summary>
	/// Relative size change of -0.05 over 1 s, easing out.
	/// </summary>
	public IEnumerator ZoomOutFor221027_Slow()
	{
		TweenParms parms = new TweenParms()
			.Prop ("orthographicSize", -0.05f,true)
			.Ease( EaseType.EaseOutExpo );
		
		HOTween.To (mainCam, 1.0f , parms);		
		HOTween.To (effectCam, 1.0f , parms);
				
		yield return null;
	}
	
	public IEnumerator To221042AttackCamera()
	{
		TweenParms parms = new TweenParms()
			.Prop ( "position", originalPosition + Vector3.right * 0.1f )
			.Ease ( EaseType.EaseInStrong );
		HOTween.To( gameCamera.transform, 1.0f, parms );
		yield return null;
	}
	
	/// <summary>
	/// Drifts 0.1 left of the original position while zooming to 0.95, both over 1.5 s, and
	/// finishes with the move.
	/// </summary>
	public IEnumerator To221042AttackBeforeCamera()
	{
		TweenParms parms = new TweenParms()
			.Prop ( "position", originalPosition + Vector3.left * 0.1f )
			.Ease ( EaseType.EaseInStrong );
		Tweener tw = HOTween.To( gameCamera.transform, 1.5f, parms );
		
		StartCoroutine( ZoomSet( 0.95f , 1.5f ) );
		
		while( tw.isComplete == false )
			yield return null;
		
	}
	
	/// <summary>
	/// Target is 0.5 above the second team-one point: (-0.35, 0.22, 0) with the values set in
	/// GetUnitPosition.
	/// </summary>
	public IEnumerator To221042ReadyCamera()
	{
		TweenParms parms = new TweenParms()
			.Prop ( "localPosition", player1CenterPos2  + Vector3.up * 0.5f ); 
		
		HOTween.To ( gameCamera.transform , 1 , parms );
				
		StartCoroutine( ZoomSet( 0.8f, 1f ) );

		yield return null;
	}
	
	/// <summary>
	/// Linear 0.8 s move to the team-two center, with a 1 s zoom to 0.8.
	/// </summary>
	public IEnumerator ToSingleObjectTypeHowitzer()
	{
		yield return null;
		TweenParms parms = new TweenParms()
			.Prop ("localPosition", player2CenterPos)
			.Ease( EaseType.Linear );
		HOTween.To (gameCamera.transform, 0.8f, parms);		
		StartCoroutine( ZoomSet( 0.8f, 1f ) );
	}
	
	/// <summary>
	/// Snaps at once with no tween. A caller must call it each frame to follow a moving target.
	/// </summary>
	public void ToSingleObjectTracingCamera( Transform aTargetObjTrans )
	{
		gameCamera.transform.position = aTargetObjTrans.position;
	}
	
	/// <summary>
	/// Stored so the endless wide-buff zoom can be stopped later.
	/// </summary>
	public Tweener tweenerForWideBuffMain{set; get;}
	public Tweener tweenerForWideBuffEffect{ set; get;}
	
	/// <summary>
	/// Each 0.05 s loop subtracts another 0.001 from the size, and Loops(-1) never ends, so the
	/// zoom creeps in about 0.02 per second. From 1.0 it reaches about 0.98 after one second, and
	/// it keeps going until killed.
	/// </summary>
	public IEnumerator ZoomInForWideBuff()
	{
		
		TweenParms parms = new TweenParms()
			.Prop ( "orthographicSize", -0.001f,true)
			.Ease ( EaseType.Linear )
			.Loops (-1, LoopType.Incremental );
			
		tweenerForWideBuffMain = HOTween.To (mainCam, 0.05f , parms);		
		tweenerForWideBuffEffect = HOTween.To (effectCam, 0.05f , parms);
		yield return null;
	}
	
	public void ZoomInForWideBuffStop()
	{
		if ( tweenerForWideBuffMain != null )
		{
			tweenerForWideBuffMain.Pause();
			tweenerForWideBuffMain.Kill();
		}
		if ( tweenerForWideBuffEffect != null )
		{
			tweenerForWideBuffEffect.Pause();
			tweenerForWideBuffEffect.Kill();
		}
	}
	
	public IEnumerator ZoomInFor221041()
	{
		TweenParms parms = new TweenParms()
			.Prop ("orthographicSize", 0.95f );
		
		HOTween.To (mainCam, 0.2f , parms);
		HOTween.To (effectCam, 0.2f , parms);			
				 
		yield return null;
	}

	public Tweener tweener221007Main{ set; get; }
	public Tweener tweener221007Effect{ set; get; }
	
	public IEnumerator ZoomInFor221007_Instante()
	{
		yield return null;
	}
	
	/// <summary>
	/// Same endless creep at half the rate, about 0.01 per second, held in the 221007 tweener
	/// properties.
	/// </summary>
	public IEnumerator ZoomInFor221007_SlowZoomIn()
	{
		TweenParms parms = new TweenParms()
			.Prop ("orthographicSize", -0.0005, true)
			.Ease ( EaseType.Linear )
			.Loops (-1, LoopType.Incremental );

		tweener221007Main = HOTween.To (mainCam,0.05f, parms);		
		tweener221007Effect = HOTween.To (effectCam,0.05f, parms);		
		yield return null;
	}
	
	/// <summary>
	/// Overwrites the 221007 properties with 3 s tweens back to size 1, so a later kill targets
	/// these tweens.
	/// </summary>
	public IEnumerator ZoomOutFor221007()
	{
		TweenParms parms = new TweenParms()
			.Prop ("orthographicSize", 1 );
		TweenParms parms2 = new TweenParms()
			.Prop ("position", originalPosition );
		
		tweener221007Main = HOTween.To (mainCam,3f, parms);		
		tweener221007Effect = HOTween.To (effectCam,3f, parms);
		HOTween.To (mainCam, 3f, parms2 ); 
		HOTween.To (effectCam,3f, parms2 ); 
		
		
		yield return null;
	}
	
	
	#region ShockWave Zoom Out
	public void ShockwaveCameraZoomOut_Old() {
		StartCoroutine ( InstantCameraZoomOutShockWave_Old () );
	}
	
	/// <summary>
	/// Tween time scales with battleSpeed: 0.2 × 2 gives 0.4 s. The skill bar is hidden only for P1
	/// or P2, but the step-wise zoom out runs for any team.
	/// </summary>
	public void SetCameraToCharacterPosition( State.UNIT_TEAM team , State.UNIT_POSITION unitPos )
	{
		Vector3 moveTo = new Vector3();
		
		if ( team == State.UNIT_TEAM.P1 )
		{
			switch( unitPos )
			{
			case State.UNIT_POSITION.L1_1 : moveTo = new Vector3( player1Position[0].x , player1Position[0].y ); break;
			case State.UNIT_POSITION.L1_2 : moveTo = new Vector3( player1Position[1].x , player1Position[1].y ); break;
			case State.UNIT_POSITION.L1_3 : moveTo = new Vector3( player1Position[2].x , player1Position[2].y ); break;
			case State.UNIT_POSITION.L2_1 :	moveTo = new Vector3( player1Position[3].x , player1Position[3].y ); break;
			case State.UNIT_POSITION.L2_2 : moveTo = new Vector3( player1Position[4].x , player1Position[4].y ); break;
			case State.UNIT_POSITION.L2_3 : moveTo = new Vector3( player1Position[5].x , player1Position[5].y ); break;
			}
			TweenPosition.Begin ( gameCamera, 0.2f * BattleDataManager.Ins.battleSpeed, moveTo );
			skillControllBar.localScale = Vector3.zero;
		}
		else if( team == State.UNIT_TEAM.P2 )
		{
			switch( unitPos )
			{
			case State.UNIT_POSITION.L1_1 :	moveTo = new Vector3( player2Position[0].x , player2Position[0].y ); break;
			case State.UNIT_POSITION.L1_2 : moveTo = new Vector3( player2Position[1].x , player2Position[1].y ); break;
			case State.UNIT_POSITION.L1_3 : moveTo = new Vector3( player2Position[2].x , player2Position[2].y ); break;
			case State.UNIT_POSITION.L2_1 :	moveTo = new Vector3( player2Position[3].x , player2Position[3].y ); break;
			case State.UNIT_POSITION.L2_2 : moveTo = new Vector3( player2Position[4].x , player2Position[4].y ); break;
			case State.UNIT_POSITION.L2_3 : moveTo = new Vector3( player2Position[5].x , player2Position[5].y ); break;
			}
			TweenPosition.Begin ( gameCamera, 0.2f * BattleDataManager.Ins.battleSpeed, moveTo );
			skillControllBar.localScale = Vector3.zero;
		}

		StartCoroutine ( InstantCameraZoomOut () );
	}	
	
	/// <summary>
	/// Re-fetches the cameras rather than using the cached fields. The size grows 0.01 every 0.03 s
	/// up to 1.1: from 1.0, about ten steps or 0.3 s.
	/// </summary>
	public IEnumerator InstantCameraZoomOutShockWave_Old()
	{
		skillControllBar.localScale = Vector3.zero;
		
		//zoom out
		Camera effectCam = effectCamera.GetComponent<Camera>();
		Camera mainCam = GetComponent<Camera>();
		float size = mainCam.orthographicSize;
		
		while(true)
		{
			yield return new WaitForSeconds(0.03f);
			size += 0.01f;
			size = Mathf.Clamp(size,0f,1.1f);
			
			effectCam.orthographicSize = size;
			mainCam.orthographicSize = size;
			
			// The clamp makes the size land exactly on 1.1, so this equality can end the loop.
			if ( size == 1.1f )
				break;
		}
	}

	public IEnumerator InstantCameraZoomIn()
	{
		Camera effectCam = effectCamera.GetComponent<Camera>();
		Camera mainCam = GetComponent<Camera>();
	
		effectCam.orthographicSize = 0.8f;
		mainCam.orthographicSize = 0.8f;
	
		yield return null;
	}
	
	/// <summary>
	/// Grows the size by 0.05 every 0.02 s, clamped to 0–1. From 0.8 it takes four steps. A size
	/// already above 1 is snapped down to 1 on the first step.
	/// </summary>
	public IEnumerator InstantCameraZoomOut()
	{
		//zoom out
		Camera effectCam = effectCamera.GetComponent<Camera>();
		Camera mainCam = GetComponent<Camera>();
		float size = mainCam.orthographicSize;
		
		while(true)
		{
			yield return new WaitForSeconds(0.02f);
			size += 0.05f;
			size = Mathf.Clamp01(size);
			
			effectCam.orthographicSize = size;
			mainCam.orthographicSize = size;
			
			// Clamp01 returns exactly 1 once the sum passes it, so the loop stops there.
			if ( size == 1f )
				break;
		}
	}
	#endregion
	
	#region Common Garbages
	public IEnumerator ToSkillUserBaseCameraForSingleTargetSkill()
	{

		StartCoroutine( ToPlayer1BaseCameraForWideEffectSkill() );
		yield return null;
	}
	
	public IEnumerator ToSkillUserBaseCameraForWideEffectSkill()
	{
		StartCoroutine( ToPlayer1BaseCameraForWideEffectSkill() );
		yield return null;
	}
	
	public IEnumerator ToSkillUserBaseCameraForWideEffectSkillForDebuff()
	{
		StartCoroutine( ToPlayer1BaseCameraForWideEffectSkill() );
		yield return null;
	}

	#endregion
	
}
