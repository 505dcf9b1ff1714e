/*
 * Drives the operator screen: it loads operator data, picks which panel to show from the player's
 * operator state, and sends select and unlock requests to the server. Start retries the first data
 * load every three seconds until it succeeds, then adds the four panel controllers and gives each
 * a reference back to this manager. Those controllers call back into the Open, Close and To
 * methods, which switch the panels on and off. The two web coroutines post encrypted fields,
 * replace OperatorDataManager.Ins.playerOperator with the server's list and then run whichever
 * finish callback was stored last.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Model;
using Mono.Data.SqliteClient;
using JsonFx.Json;
using System.Linq;
using JsonFx;

public class OperatorManager : MonoBehaviour
{
	private Transform uiRoot;
	public GameObject goOperatorFirstSelectPanel;
	public GameObject goOperatorFirstInfoPanel;
	public GameObject goOperatorSelectShow;
	public GameObject goOperatorCostumeSelectPanel;
	public GameObject goOperatorDetailInfo;
    public OperatorFirstInfoCtr operatorFirstInfoCtr { get; set; }
    public OperatorFirstSelectCtr operatorFirstSelectCtr { get; set; }
    public OperatorCostumeSelectCtr operatorCostumeSelectCtr { get; set; }
    public OperatorDetailInfoCtr operatorDetailInfoCtr { get; set; }
	private GameObject help_Button;
	private UISprite spriteBG;
	/// <summary>
	/// True while a select or unlock request is running; both coroutines clear it on success and on
	/// a network error.
	/// </summary>
	bool _isOperatorSelectUpdate { get; set; }

	void Awake()
	{
        DisableSystemUI.DisableNavUI();
        uiRoot = transform.parent.FindChild( "UI Root" ).gameObject.transform;
		help_Button = transform.parent.FindChild( "UI Root" ).FindChild( "buttonCommonHelp" ).gameObject;
		UIEventListener.Get( help_Button ).onClick = Click_HelpButton;
        spriteBG = GameObject.Find( "UI Root" ).transform.FindChild( "Background" ).GetComponent<UISprite>();
	}

	/// <summary>
	/// The panel controllers are added only after the first data load has succeeded. OpenDetailInfo
	/// is called after them because it uses operatorDetailInfoCtr.
	/// </summary>
	IEnumerator Start()
	{
		StartCoroutine( PrefabManager.Ins.LoadOperatorPrefab() );
		StartCoroutine( SceneManager.Ins.LoadSpriteBG( 11, "Etc", "operator_bg", spriteBG ) );

		// Each pass runs the load coroutine to completion; if the flag is still false it waits 3
		// seconds and tries again, so a failing server keeps this loop going.
		while( OperatorDataManager.Ins.isFirstDataLoad == false )
		{
			yield return StartCoroutine(OperatorDataManager.Ins.CoLoadOperatorFirstData() );

			if( OperatorDataManager.Ins.isFirstDataLoad == false )
				yield return new WaitForSeconds( 3 );
		}

		operatorFirstSelectCtr = goOperatorFirstSelectPanel.AddComponent<OperatorFirstSelectCtr>();
		operatorFirstInfoCtr = goOperatorFirstInfoPanel.AddComponent<OperatorFirstInfoCtr>();
		operatorCostumeSelectCtr = goOperatorCostumeSelectPanel.AddComponent<OperatorCostumeSelectCtr>();
		operatorDetailInfoCtr = goOperatorDetailInfo.AddComponent<OperatorDetailInfoCtr>();

		operatorFirstSelectCtr.operatorManager = this;
		operatorFirstInfoCtr.operatorManager = this;
		operatorCostumeSelectCtr.operatorManager = this;
		operatorDetailInfoCtr.operatorManager = this;
		
		// Only one panel is shown at start: first selection, costume selection, or (for any other
		// state) the detail view of unlockOperator.
		if( OperatorDataManager.Ins.playerOperatorState == OperatorDataManager.PLAYER_OPERATOR_STATE.FIRST_OPERATOR_SELECT )
		{
			goOperatorFirstSelectPanel.SetActive( true );
		}
		else if( OperatorDataManager.Ins.playerOperatorState == OperatorDataManager.PLAYER_OPERATOR_STATE.OPERATOR_COSTUME_SELECT )
		{
			goOperatorCostumeSelectPanel.SetActive( true );
		}
		else
		{
			OpenDetailInfo( OperatorDataManager.Ins.unlockOperator );
		}

		SceneManager.Ins.SetScaleScreenSize( uiRoot.FindChild( "OperatorSelectShow" ).gameObject );
        SceneManager.Ins.CompleteToLoadScene();
	}

	/// <summary>
	/// Single throws if zero or several records match, so the operator id, its active skill id and
	/// its passive skill at level 1 must each appear exactly once in the reference tables.
	/// </summary>
	public void OpenFirstOperatorInfo( int aOperatorID )
	{
		goOperatorFirstSelectPanel.SetActive( false );

		//operator_info
		ref_operator_info selectedOperator = OperatorDataManager.Ins.refOperatorInfo.Single( x => x.operator_id == aOperatorID );
		int activeSkillId = selectedOperator.active_skill_id;
		int passiveSkillId = selectedOperator.passive_skill_id;

		ref_operator_skill activeSkill = OperatorDataManager.Ins.refOperatorActiveSkill.Single( x => x.skill_id == activeSkillId );
		ref_operator_skill passiveSkill = OperatorDataManager.Ins.refOperatorPassiveSkill.Single( x => x.skill_id == passiveSkillId && x.skill_level == 1 );

		// The info panel is activated before its controller is initialised.
		goOperatorFirstInfoPanel.SetActive( true );
		operatorFirstInfoCtr.OperatorFirstInfoInit( selectedOperator, activeSkill, passiveSkill );
	}

	public void OpenDetailInfo( Model.player_operator aOperatorInfo )
	{
		goOperatorCostumeSelectPanel.SetActive( false );
		goOperatorDetailInfo.SetActive( true );
		operatorDetailInfoCtr.OperatorInfoInit( aOperatorInfo );
	}

	public void CloseFirstOperatorInfo()
	{
		goOperatorCostumeSelectPanel.SetActive( false );
		goOperatorFirstInfoPanel.SetActive( false );
		goOperatorFirstSelectPanel.SetActive( true );
		goOperatorDetailInfo.SetActive( false );
	}

	public void ToCostumeSelect()
	{
		goOperatorCostumeSelectPanel.SetActive( true );
		goOperatorFirstInfoPanel.SetActive( false );
		goOperatorFirstSelectPanel.SetActive( false );
		goOperatorDetailInfo.SetActive( false );
	}

	/// <summary>
	/// If any owned operator still has is_lock == 1, the choice goes through the select request;
	/// otherwise it goes through the unlock request. Both lead to OperatorFirstUpdateFinish, which
	/// loads MainScene.
	/// </summary>
	public void SelectOperatorFirstUpdate( ref_operator_info aSeletedOperator )
	{
		Model.player_operator UpdateOperator = OperatorDataManager.Ins.playerOperator.Single( x => aSeletedOperator.operator_id == x.operator_id );
		
		if( OperatorDataManager.Ins.playerOperator.Exists( x => x.is_lock == 1 ) == true )
		{
			// The handler has to be stored before the coroutine starts, because the coroutine
			// invokes it when the response arrives.
			onFinishOperatorSelect = new OnFinishWebUpdate( OperatorFirstUpdateFinish );
			StartCoroutine( CoSelectOperatorUpdate( UpdateOperator.operator_uid ) );
		}
		else
		{
			onFinishOperatorUnlock = new OnFinishWebUpdate( OperatorFirstUpdateFinish );
			StartCoroutine( CoOperatorUnlock( UpdateOperator.operator_uid ) );
		}
	}

	void OperatorFirstUpdateFinish()
	{
		SceneManager.Ins.LoadScene( "MainScene" );
	}

	/// <summary>
	/// The costume controller's finish handler replaces any handler stored earlier for the select
	/// event.
	/// </summary>
	public void SelectCostumeUpdate( Model.player_operator aSelectedCoustumeInfo )
	{
		onFinishOperatorSelect = operatorCostumeSelectCtr.SelectCostumeUpdateFinish;
		StartCoroutine( CoSelectOperatorUpdate( aSelectedCoustumeInfo.operator_uid ) );
	}

	IEnumerator CoSelectOperatorUpdate( int aTargetOperatorUid )
	{
		_isOperatorSelectUpdate = true;
		SceneManager.Ins.WaitSpr_On_Off( true );
		yield return StartCoroutine( SceneManager.Ins.VerifyNetworkState() );

		// A single send time is encrypted into "st" and also passed to the two other encryptions,
		// so all three fields in one request share that time.
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES( sendTime.ToString() );
		string encrypt_player_uid = Common.EncryptString_AES( UserDataManager.Ins.player_uid.ToString(), sendTime );
		string encrypt_operator_uid = Common.EncryptString_AES( aTargetOperatorUid.ToString(), sendTime );

		string send_url = Define.Ins.serverPath + "page/Operator/operatorSelectUpdate.aspx";

		WWWForm form = new WWWForm();
		form.AddField( "st", encryptTime );
		form.AddField( "pu", encrypt_player_uid );
		form.AddField( "ou", encrypt_operator_uid );

		WWW www = new WWW( send_url, form );
		yield return www;

		// On a network error the coroutine ends here: the wait sprite is hidden, the flag is
		// cleared and no finish callback runs.
		if( www.error != null )
		{
			SceneManager.Ins.WaitSpr_On_Off( false );
			_isOperatorSelectUpdate = false;
			yield break;
		}

		// The response body is Base64 text that decodes to a JSON object. Its "player_operator"
		// array is rebuilt field by field into model objects.
		string serializeString = Common.Base64Decode( www.text );

		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>( serializeString );

		IList player_operator = reader[ "player_operator" ] as IList;
		List<Model.player_operator> playerOperatorList = new List<Model.player_operator>();

		for( int i = 0; i < player_operator.Count; i++ )
		{
			IDictionary tempData = player_operator[ i ] as IDictionary;

			Model.player_operator po = new Model.player_operator();
			// Each value is turned into a string and then converted, so a missing key or a
			// non-numeric value throws and ends the coroutine before the callback runs.
			po.operator_uid = Convert.ToInt32( tempData[ "operator_uid" ].ToString() );
			po.player_uid = Convert.ToInt32( tempData[ "player_uid" ].ToString() );
			po.operator_id = Convert.ToInt32( tempData[ "operator_id" ].ToString() );
			po.origin_id = Convert.ToInt32( tempData[ "origin_id" ].ToString() );
			po.operator_likability = Convert.ToInt32( tempData[ "operator_likability" ].ToString() );
			po.operator_level = Convert.ToInt32( tempData[ "operator_level" ].ToString() );
			po.operator_exp = Convert.ToInt32( tempData[ "operator_exp" ].ToString() );
			po.skill_use_time = Convert.ToDateTime( tempData[ "skill_use_time" ].ToString() );
			po.cool_time_remain = Convert.ToInt32( tempData[ "cool_time_remain" ].ToString() );
			po.is_lock = Convert.ToInt32( tempData[ "is_lock" ].ToString() );
			po.unlock_level = Convert.ToInt32( tempData[ "unlock_level" ].ToString() );
			po.is_select = Convert.ToInt32( tempData[ "is_select" ].ToString() );
			po.is_main_slot_in = Convert.ToInt32( tempData[ "is_main_slot_in" ].ToString() );

			playerOperatorList.Add( po );
		}

		// The whole local list is replaced, not merged.
		OperatorDataManager.Ins.playerOperator = playerOperatorList;

		// The finish callback runs before the wait sprite is hidden and before the flag is
		// cleared.
		onFinishOperatorSelect();

		SceneManager.Ins.WaitSpr_On_Off( false );
		_isOperatorSelectUpdate = false;
	}

	/// <summary>
	/// A null callback is replaced with an empty delegate, so the call at the end of
	/// CoOperatorUnlock always has a target.
	/// </summary>
	public void OperatorUnlock( Model.player_operator aSelectedCoustumeInfo, OnFinishWebUpdate aOnOperatorUnlockFinish = null )
	{	
		if( aOnOperatorUnlockFinish != null )
			onFinishOperatorUnlock = aOnOperatorUnlockFinish;
		else
			onFinishOperatorUnlock = delegate {  };

		StartCoroutine( CoOperatorUnlock( aSelectedCoustumeInfo.operator_uid ) );
	}

	IEnumerator CoOperatorUnlock( int aTargetOperatorUid )
	{
		_isOperatorSelectUpdate = true;		
		SceneManager.Ins.WaitSpr_On_Off( true );
		yield return StartCoroutine( SceneManager.Ins.VerifyNetworkState() );

		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES( sendTime.ToString() );
		string encrypt_player_uid = Common.EncryptString_AES( UserDataManager.Ins.player_uid.ToString(), sendTime );
		string encrypt_operator_uid = Common.EncryptString_AES( aTargetOperatorUid.ToString(), sendTime );

		string send_url = Define.Ins.serverPath + "page/Operator/operatorUnlock.aspx";

		WWWForm form = new WWWForm();
		form.AddField( "st", encryptTime );
		form.AddField( "pu", encrypt_player_uid );
		form.AddField( "ou", encrypt_operator_uid );
		
		WWW www = new WWW( send_url, form );
		yield return www;

		// As in the select request, a network error returns early without calling
		// onFinishOperatorUnlock.
		if( www.error != null )
		{
			SceneManager.Ins.WaitSpr_On_Off( false );
			_isOperatorSelectUpdate = false;
			yield break;
		}

		string serializeString = Common.Base64Decode( www.text );

		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>( serializeString );

		IList player_operator = reader[ "player_operator" ] as IList;
		List<Model.player_operator> playerOperatorList = new List<Model.player_operator>();

		for( int i = 0; i < player_operator.Count; i++ )
		{
			IDictionary tempData = player_operator[ i ] as IDictionary;
			
			Model.player_operator po = new Model.player_operator();
			po.operator_uid = Convert.ToInt32( tempData[ "operator_uid" ].ToString() );
			po.player_uid = Convert.ToInt32( tempData[ "player_uid" ].ToString() );
			po.operator_id = Convert.ToInt32( tempData[ "operator_id" ].ToString() );
			po.origin_id = Convert.ToInt32( tempData[ "origin_id" ].ToString() );
			po.operator_likability = Convert.ToInt32( tempData[ "operator_likability" ].ToString() );
			po.operator_level = Convert.ToInt32( tempData[ "operator_level" ].ToString() );
			po.operator_exp = Convert.ToInt32( tempData[ "operator_exp" ].ToString() );
			po.skill_use_time = Convert.ToDateTime( tempData[ "skill_use_time" ].ToString() );
			po.cool_time_remain = Convert.ToInt32( tempData[ "cool_time_remain" ].ToString() );
			po.is_lock = Convert.ToInt32( tempData[ "is_lock" ].ToString() );
			po.unlock_level = Convert.ToInt32( tempData[ "unlock_level" ].ToString() );
			po.is_select = Convert.ToInt32( tempData[ "is_select" ].ToString() );
			po.is_main_slot_in = Convert.ToInt32( tempData[ "is_main_slot_in" ].ToString() );

			playerOperatorList.Add( po );
		}

		// The unlock response also has an "RT" array; the "rt" value is read from its first entry.
		IList RT = reader[ "RT" ] as IList;
		IDictionary tempRT = RT[ 0 ] as IDictionary;

		int rt = Convert.ToInt32( tempRT[ "rt" ].ToString() );

		OperatorDataManager.Ins.playerOperator = playerOperatorList;
		// SingleOrDefault sets mainOperator to null if no operator has is_select == 1, and throws
		// if more than one has it.
		OperatorDataManager.Ins.mainOperator = playerOperatorList.SingleOrDefault( x => x.is_select == 1 );

		onFinishOperatorUnlock();

		SceneManager.Ins.WaitSpr_On_Off( false );
		_isOperatorSelectUpdate = false;
	}

	
	/// <summary>
	/// Creates a help popup under the top panel, resets its local position and scale, and sets it
	/// up for the operator help type.
	/// </summary>
	private void Click_HelpButton( GameObject go )
	{
		go.collider.enabled = false;

		StartCoroutine( EffectManager.Ins.ClickButton( go ) );
		GameObject pfHelp = Instantiate( PrefabManager.Ins.PF_HelpCommon ) as GameObject;
		pfHelp.transform.parent = SceneManager.Ins.topPanel.transform;

		//init value
		pfHelp.transform.localPosition = Vector3.zero;
		pfHelp.transform.localScale = Vector3.one;

		HelpCommon helpCommon = pfHelp.AddComponent<HelpCommon>();
		helpCommon.InitHelp( HelpType.OPERATOR );

		go.collider.enabled = true;
	}

	/// <summary>
	/// Both events are set with "=" in this class, so each assignment drops the previous subscriber
	/// and only the handler stored last runs.
	/// </summary>
	public event OnFinishWebUpdate onFinishOperatorSelect;
	public event OnFinishWebUpdate onFinishOperatorUnlock;

	public delegate void OnFinishWebUpdate();
}
