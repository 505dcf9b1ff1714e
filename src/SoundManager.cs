/*
 * Plays all of the game's audio from one persistent object: looping background music, one-shot
 * sound effects and operator voice lines. Each sound is a fresh child GameObject with its own
 * AudioSource. Callers reach the object through Instance, then start the PlayBGM or PlaySFX
 * coroutines or call PlayOperator and LoadAndPlayOperatorMainDialogue, which are gated by
 * PlayerPrefs switches where 0 means on. The loaders look up a sound asset bundle record in
 * LoadAssetManager, map the requested enum value or ID to an asset name, and ask LoadAssetManager
 * for the clip. A new track or voice replaces the previous one by destroying its PLAY_BGM or
 * OPERATOR_VOICE object, while ordinary effects stack; currentPlayBGM decides whether a repeated
 * music request is skipped.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Model;

using System.Linq;


/// <summary>
/// Instance finds or creates the single object, and Awake marks it to survive scene loads, so every
/// child audio object created under it persists between scenes too.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Cached reference; null until the first Instance access, and null again after
    /// OnApplicationQuit.
    /// </summary>
    private static SoundManager instance = null;
    public static SoundManager Instance
    {
        get
        {
            // The first access searches the loaded scenes for an existing component, so one
            // already placed in a scene is reused rather than duplicated.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
            }
            // Nothing was found, so a new _SoundManager object is created. AddComponent runs Awake
            // at once on an active object, so the child hierarchy and Resources clips are ready
            // before the getter returns.
            if (instance == null)
            {
                GameObject soundManager = new GameObject("_SoundManager");
                instance = soundManager.AddComponent(typeof(SoundManager)) as SoundManager;
            }
			return instance;
        }
    }
    
    void OnApplicationQuit()
    {
        // Dropping the cached reference on quit makes any later Instance access search again
        // instead of returning an object Unity is tearing down.
        instance = null;
    }

	
	/// <summary>
	/// Values 0 through 9 are the named tracks in declaration order (NONE_BGM = 0 up to
	/// DIALOGUE_BGM_5 = 9). The BGM_ entries carry explicit values because LoadAndPlayBGM turns the
	/// number itself into the asset name, and PlayBGM(int) casts raw ints onto this enum.
	/// </summary>
	public enum BGM_STATE
	{
		NONE_BGM = 0,
		LOAD_ASSETBUNDLE_BGM,
		MAIN_BGM,
        STAGE_BGM,
        BATTLE_BGM,
		DIALOGUE_BGM_1,
		DIALOGUE_BGM_2,
		DIALOGUE_BGM_3,
		DIALOGUE_BGM_4,
		DIALOGUE_BGM_5,
        BGM_920501 = 920501,
        BGM_920502 = 920502,
        BGM_920503 = 920503,
        BGM_920504 = 920504,
        BGM_920505 = 920505,
        BGM_920506 = 920506,
        BGM_920507 = 920507,
        BGM_920508 = 920508,
        BGM_920509 = 920509,
        BGM_920510 = 920510,
        BGM_920511 = 920511
    }
	
	/// <summary>
	/// Named effects from SFX_ATTACK_CANNON to SFX_EFFECT_GACHA_RESULT run 0 to 25 and load fixed
	/// asset names. Most entries with explicit values load the decimal string of that value, so the
	/// value must match the asset's name in the bundle. PlaySFX(int) casts raw ints onto these
	/// values.
	/// </summary>
	public enum SFX_STATE
	{
		SFX_ATTACK_CANNON = 0,
		SFX_ATTACK_GUN,
		SFX_ATTACK_KNIFE,
		SFX_ATTACK_LASER,
		SFX_ATTACK_LASER_CAST,
		SFX_ATTACK_MACHINEGUN,
		SFX_ATTACK_MISSILE,
		SFX_ATTACK_RIFLE,
		SFX_ATTACK_SHORTKNIFE,
		SFX_ATTACK_STRAYBULLET,
		SFX_DAMAGE_CANNON,
		SFX_DAMAGE_GUN,
		SFX_DAMAGE_KNIFE,
		SFX_EFFECT_BUTTON,
		SFX_EFFECT_CANCEL,
		SFX_EFFECT_POPUP,
		SFX_EFFECT_SETCARD,
        SFX_EFFECT_BATTLE_DEFEAT,
        SFX_EFFECT_BATTLE_VICTORY,
        SFX_EFFECT_GET_LUNA,
        SFX_EFFECT_GET_BOX,
        SFX_EFFECT_BOX_OPEN,
        SFX_EFFECT_CARD_LEVEL_UP,
        SFX_EFFECT_USER_LEVEL_UP,
        SFX_EFFECT_GACHA_START,
        SFX_EFFECT_GACHA_RESULT,
        SFX_ARMS_940101 = 940101,
        SFX_ARMS_940102 = 940102,
        SFX_ARMS_940103 = 940103,
        SFX_ARMS_940104 = 940104,
        SFX_ARMS_940105 = 940105,
        SFX_ARMS_940106 = 940106,
        SFX_ARMS_940107 = 940107,
        SFX_ARMS_940108 = 940108,
        SFX_ARMS_940109 = 940109,
        SFX_ARMS_940110 = 940110,
        SFX_ARMS_940111 = 940111,
        SFX_ARMS_940112 = 940112,
        SFX_ARMS_940113 = 940113,
        SFX_ARMS_940114 = 940114,
        SFX_ARMS_940115 = 940115,
        SFX_ARMS_940116 = 940116,
        SFX_ARMS_940117 = 940117,
        SFX_ARMS_940118 = 940118,
        SFX_ARMS_940119 = 940119,
        SFX_SKILL_950001 = 950001,
        SFX_SKILL_950002 = 950002,
        SFX_SKILL_950003 = 950003,
        SFX_SKILL_950004 = 950004,
        SFX_SKILL_950005 = 950005,
        SFX_SKILL_950006 = 950006,
        SFX_SKILL_950007 = 950007,
        SFX_SKILL_950008 = 950008,
        SFX_SKILL_950009 = 950009,
        SFX_SKILL_950010 = 950010,
        SFX_SKILL_950011 = 950011,
        SFX_SKILL_950012 = 950012,
        SFX_SKILL_950013 = 950013,
        SFX_SKILL_950014 = 950014,
        SFX_SKILL_950015 = 950015,
        SFX_SKILL_950016 = 950016,
        SFX_SKILL_950017 = 950017,
        SFX_SKILL_950018 = 950018,
        SFX_SKILL_950019 = 950019,
        SFX_SKILL_950020 = 950020,
        SFX_SKILL_950021 = 950021,
        SFX_SKILL_950022 = 950022,
        SFX_SKILL_950023 = 950023,
        SFX_SKILL_950024 = 950024,
        SFX_SKILL_950025 = 950025,
        SFX_SKILL_950026 = 950026,
        SFX_SKILL_950027 = 950027,
        SFX_SKILL_950028 = 950028,
        SFX_SKILL_950030 = 950030,
        SFX_SKILL_950032 = 950032,
        SFX_SKILL_950033 = 950033,
        SFX_SKILL_950034 = 950034,
        SFX_SKILL_950035 = 950035,
        SFX_SKILL_950036 = 950036,
        SFX_PROLOGUE_910101 = 910101,
        SFX_PROLOGUE_910102 = 910102,
        SFX_PROLOGUE_910109 = 910109,
        SFX_DIALOGUE_920401 = 920401,
        SFX_DIALOGUE_920402 = 920402,
        SFX_DIALOGUE_920403 = 920403,
        SFX_DIALOGUE_920404 = 920404,
        SFX_DIALOGUE_920405 = 920405,
        SFX_DIALOGUE_920406 = 920406,
        SFX_DIALOGUE_920407 = 920407,
        SFX_DIALOGUE_920408 = 920408,
        SFX_DIALOGUE_920409 = 920409,
        SFX_START_454015 = 454015,
        SFX_ITEM_GET_960101 = 960101,
        SFX_ITEM_GET_960102 = 960102,
        SFX_ITEM_GET_960103 = 960103,
		SFX_RAID_CUTSCENE_960110 = 960110,
		SFX_EFFECT_BOOSTER = 920211,
		SFX_EFFECT_BATTLE_CARD_INTRO = 920212,
		SFX_EFFECT_SKILL_CUT_SCENE = 920213,
		SFX_ETC_TASK_COMPLETE = 920601,
		SFX_ETC_OPERTOR_GIFT_GIVE = 920602,
		SFX_ETC_GACHA = 920603,
		SFX_ETC_GACHA_RARE = 920604,
        
	}
	
	public enum PROLOGUE_STATE
	{
	    TEXT_1 = 0,
        TEXT_2,
        TEXT_3,
        TEXT_4,
        TEXT_5,
        TEXT_6,
        TEXT_7
	}

    /// <summary>
    /// Each value equals the digits of its asset name in the bundle. LoadAndPlayOperator maps them
    /// one to one, and PlayOperator casts raw IDs onto this enum.
    /// </summary>
    public enum OPERATOR_STATE
    {
        OPERATOR_451001 = 451001,
        OPERATOR_451002 = 451002,
        OPERATOR_451003 = 451003,
        OPERATOR_451004 = 451004,
        OPERATOR_451005 = 451005,
        OPERATOR_451006 = 451006,
        OPERATOR_451007 = 451007,
        OPERATOR_451008 = 451008,
        OPERATOR_451009 = 451009,
        OPERATOR_451010 = 451010,
        OPERATOR_451011 = 451011,
        OPERATOR_451012 = 451012,
        OPERATOR_451013 = 451013,
        OPERATOR_451014 = 451014,
        OPERATOR_451015 = 451015,
        OPERATOR_452001 = 452001,
        OPERATOR_452002 = 452002,
        OPERATOR_452003 = 452003,
        OPERATOR_452004 = 452004,
        OPERATOR_452005 = 452005,
        OPERATOR_452006 = 452006,
        OPERATOR_452007 = 452007,
        OPERATOR_452008 = 452008,
        OPERATOR_452009 = 452009,
        OPERATOR_452010 = 452010,
        OPERATOR_452011 = 452011,
        OPERATOR_452012 = 452012,
        OPERATOR_452013 = 452013,
        OPERATOR_453001 = 453001,
        OPERATOR_453002 = 453002,
        OPERATOR_453003 = 453003,
        OPERATOR_453004 = 453004,
        OPERATOR_453005 = 453005,
        OPERATOR_453006 = 453006,
        OPERATOR_453007 = 453007,
        OPERATOR_453008 = 453008,
        OPERATOR_453009 = 453009,
        OPERATOR_453010 = 453010,
        OPERATOR_453011 = 453011,
        OPERATOR_453012 = 453012,
        OPERATOR_453013 = 453013,
        OPERATOR_454001 = 454001,
        OPERATOR_454002 = 454002,
        OPERATOR_454003 = 454003,
        OPERATOR_454004 = 454004,
        OPERATOR_454005 = 454005,
        OPERATOR_454006 = 454006,
        OPERATOR_454007 = 454007,
        OPERATOR_454008 = 454008,
        OPERATOR_454009 = 454009,
        OPERATOR_454010 = 454010,
        OPERATOR_454011 = 454011,
        OPERATOR_454012 = 454012,
        OPERATOR_454013 = 454013,
        OPERATOR_454014 = 454014,
        OPERATOR_455001 = 455001,
        OPERATOR_455002 = 455002,
        OPERATOR_455003 = 455003,
        OPERATOR_455004 = 455004,
        OPERATOR_455005 = 455005,
        OPERATOR_455006 = 455006,
        OPERATOR_455007 = 455007,
        OPERATOR_455008 = 455008,
        OPERATOR_455009 = 455009,
        OPERATOR_455010 = 455010,
        OPERATOR_455011 = 455011
    }

    /// <summary>
    /// Added in Awake on the manager's own object. Its null check there also marks whether the
    /// child hierarchy has been built.
    /// </summary>
    private AudioListener audioListener;

    /// <summary>
    /// Looping source on the BGM child created in Awake; music itself is played on separate
    /// PLAY_BGM children created under the same parent.
    /// </summary>
    private AudioSource audioSource_Bgm;

    /// <summary>
    /// Parent of the PLAY_BGM objects; each new track destroys the previous one by name before
    /// creating its own.
    /// </summary>
    private GameObject bgm;

    /// <summary>
    /// Parent of the stacked PLAY_SFX objects; several can exist at once while their clips overlap.
    /// </summary>
    private GameObject go_sfx;

    /// <summary>
    /// Parent of the PLAY_SFX_Dialogue object created for SFX_DIALOGUE_920409.
    /// </summary>
    private GameObject go_sfx_dialogue;

    /// <summary>
    /// Parent of the OPERATOR_VOICE objects created by both voice methods.
    /// </summary>
    private GameObject playOperator;

    private GameObject playPrologue;

    public AudioSource[] audioSources;
    
	/// <summary>
	/// Shared bundle record, reassigned at the start of each loader before its switch reads it.
	/// LoadAndPlayOperatorMainDialogue sets it to the SOUND2 record; the others set it to the SOUND
	/// record named Audio.
	/// </summary>
	private bl_assetbundle dba = null;
    
	/// <summary>
	/// SOUND2 record named Audio_Add_01. It is refreshed on every LoadAndPlaySFX call and read only
	/// for SFX_RAID_CUTSCENE_960110.
	/// </summary>
	private bl_assetbundle dba2 = null;

    /// <summary>
    /// Loaded from Resources in Awake rather than from a bundle, so SFX_START_454015 does not
    /// depend on the asset bundle records.
    /// </summary>
    private AudioClip startAudioclip = null;
    
	/// <summary>
	/// Resources copy of the main theme, played by PlayLoadAssetBundleBGM without going through any
	/// bundle.
	/// </summary>
	private AudioClip loadAssetBundleBGM = null;
    
	/// <summary>
	/// Last state passed to LoadAndPlayBGM; it is compared there to skip reloading the same track.
	/// </summary>
	private SoundManager.BGM_STATE currentPlayBGM = SoundManager.BGM_STATE.NONE_BGM;

	/// <summary>
	/// When true, a repeat request for currentPlayBGM is skipped. When false, every request reloads
	/// and restarts the track.
	/// </summary>
	public bool bgmOnOFF = true;
	
    void Awake()
    {
        // Keeps this object and every child audio object alive across scene loads.
        DontDestroyOnLoad(gameObject);
        
        // Builds the listener and the fixed parent objects once; every later sound object is
        // created under one of these parents.
        if(audioListener == null)
        {
            audioListener = transform.gameObject.AddComponent<AudioListener>();

            bgm = new GameObject("BGM");
            bgm.transform.parent = transform;

            audioSource_Bgm = bgm.AddComponent<AudioSource>();
            // The audio property returns this object's own AudioSource, so this sets loop on
            // audioSource_Bgm itself.
            audioSource_Bgm.audio.loop = true;

            go_sfx = new GameObject("SFX");
            go_sfx.transform.parent = transform;

            go_sfx_dialogue = new GameObject("SFX_Dialogue");
            go_sfx_dialogue.transform.parent = transform;

            playPrologue = new GameObject("PROLOGUE");
            playPrologue.transform.parent = transform;

            playOperator = new GameObject("OPERATOR");
            playOperator.transform.parent = transform;
        }
		
        // Resources.Load returns null if no clip is at this path, in which case SFX_START_454015
        // plays nothing.
        startAudioclip = Resources.Load<AudioClip>("Prefab/Start/Sound/454015");
		
        loadAssetBundleBGM = Resources.Load<AudioClip>("Audio/mainTheme");
    }
    
    // Use this for initialization
    void Start()
    {

    }
    
    public SFX_STATE sound_state
    {
		
        get; set;
    }
	
    /// <summary>
    /// Creates a new AudioSource object on every call, so overlapping effects play together; only
    /// SFX_DIALOGUE_920409 replaces its earlier instance. All the work happens in the first step,
    /// and the coroutine then waits one frame before finishing.
    /// </summary>
    IEnumerator LoadAndPlaySFX(SFX_STATE state)
    {
        #region Audio

        // Keeps at most one SFX_DIALOGUE_920409 instance: the previous PLAY_SFX_Dialogue object is
        // destroyed before the new one is made.
        if (state == SFX_STATE.SFX_DIALOGUE_920409)
        {
            if (GameObject.Find("PLAY_SFX_Dialogue") != null)
            {
                GameObject.Destroy(GameObject.Find("PLAY_SFX_Dialogue"));
            }
        }

        // SingleOrDefault returns null when no record matches and throws if several records match
        // both the number and the name. Both records are looked up on every call, even when only
        // one is read.
        dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == (int)BundleType.SOUND).Where(r => r.assetbundle_name == "Audio").SingleOrDefault();
        dba2 = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == (int)BundleType.SOUND2).Where(r => r.assetbundle_name == "Audio_Add_01").SingleOrDefault();

        // The parent chosen below decides the group, and the name is what the dialogue check above
        // searches for.
        GameObject go = new GameObject();

        if (state == SFX_STATE.SFX_DIALOGUE_920409)
        {
            go.transform.parent = go_sfx_dialogue.transform;
            go.name = "PLAY_SFX_Dialogue";
        }
        else
        {
            go.transform.parent = go_sfx.transform;
            go.name = "PLAY_SFX";
        }

        AudioSource audioSource = go.AddComponent<AudioSource>();
        // Default effect volume; PlayOneShot below plays at this volume.
        audioSource.volume = 0.3f;
        audioSource.playOnAwake = false;
        audioSource.loop = false;

        // Named effects use fixed asset names. A state without a case leaves the clip null and
        // nothing plays, for example an int passed to PlaySFX(int) that matches no enum value.
        switch (state)
        {
            case SFX_STATE.SFX_ATTACK_CANNON:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_attack_cannon");
		            break;
            case SFX_STATE.SFX_ATTACK_GUN:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_attack_gun");
		            break;
            case SFX_STATE.SFX_ATTACK_KNIFE:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_attack_knife");
		            break;
                    
            case SFX_STATE.SFX_ATTACK_LASER:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_attack_laser");
		            break;
            case SFX_STATE.SFX_ATTACK_LASER_CAST:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_attack_laser_cast");
		            break;
            case SFX_STATE.SFX_ATTACK_MACHINEGUN:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_attack_machineGun");
		            break;
            case SFX_STATE.SFX_ATTACK_MISSILE:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_attack_missile");
		            break;
            case SFX_STATE.SFX_ATTACK_RIFLE:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_attack_rifle");
		            break;
            case SFX_STATE.SFX_ATTACK_SHORTKNIFE:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_attack_shortKnife");
		            break;
            case SFX_STATE.SFX_ATTACK_STRAYBULLET:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_attack_strayBullet");
		            break;
            case SFX_STATE.SFX_DAMAGE_CANNON:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_damage_cannon");
		            break;
            case SFX_STATE.SFX_DAMAGE_GUN:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_damage_gun");
		            break;
            case SFX_STATE.SFX_DAMAGE_KNIFE:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_damage_knife");
		            break;
            case SFX_STATE.SFX_EFFECT_BUTTON:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_effect_button");
		            break;
            case SFX_STATE.SFX_EFFECT_CANCEL:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_effect_cancel");
		            break;
            case SFX_STATE.SFX_EFFECT_POPUP:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_effect_popUp");
		            break;
            case SFX_STATE.SFX_EFFECT_SETCARD:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_effect_setCard");
		            break;
            case SFX_STATE.SFX_EFFECT_BATTLE_DEFEAT:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_effect_battle_defeat");
		            break;
            case SFX_STATE.SFX_EFFECT_BATTLE_VICTORY:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_effect_battle_victory");
		            break;
            case SFX_STATE.SFX_EFFECT_BOX_OPEN:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_effect_box_open");
		            break;
            case SFX_STATE.SFX_EFFECT_CARD_LEVEL_UP:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_effect_card_level_up");
		            break;
            case SFX_STATE.SFX_EFFECT_GET_BOX:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_effect_get_box");
		            break;
            case SFX_STATE.SFX_EFFECT_GET_LUNA:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_effect_get_luna");
		            break;
            case SFX_STATE.SFX_EFFECT_USER_LEVEL_UP:
		            audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_effect_user_level_up");
		            break;
			case SFX_STATE.SFX_EFFECT_GACHA_START:
					audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_effect_gacha_start");
					break;
			case SFX_STATE.SFX_EFFECT_GACHA_RESULT:
					audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "sfx_effect_gacha_result");
					break;
            // Numbered states load the decimal form of their enum value from the Audio bundle; for
            // example, SFX_SKILL_950012 becomes the asset name 950012.
            case SFX_STATE.SFX_SKILL_950001:
            case SFX_STATE.SFX_SKILL_950002:
            case SFX_STATE.SFX_SKILL_950003:
            case SFX_STATE.SFX_SKILL_950004:
            case SFX_STATE.SFX_SKILL_950005:
            case SFX_STATE.SFX_SKILL_950006:
            case SFX_STATE.SFX_SKILL_950007:
            case SFX_STATE.SFX_SKILL_950008:
            case SFX_STATE.SFX_SKILL_950009:
            case SFX_STATE.SFX_SKILL_950010:
            case SFX_STATE.SFX_SKILL_950011:
            case SFX_STATE.SFX_SKILL_950012:
            case SFX_STATE.SFX_SKILL_950013:
            case SFX_STATE.SFX_SKILL_950014:
            case SFX_STATE.SFX_SKILL_950015:
            case SFX_STATE.SFX_SKILL_950016:
            case SFX_STATE.SFX_SKILL_950017:
            case SFX_STATE.SFX_SKILL_950018:
            case SFX_STATE.SFX_SKILL_950019:
            case SFX_STATE.SFX_SKILL_950020:
            case SFX_STATE.SFX_SKILL_950021:
            case SFX_STATE.SFX_SKILL_950022:
            case SFX_STATE.SFX_SKILL_950023:
            case SFX_STATE.SFX_SKILL_950024:
            case SFX_STATE.SFX_SKILL_950025:
            case SFX_STATE.SFX_SKILL_950026:
            case SFX_STATE.SFX_SKILL_950027:
            case SFX_STATE.SFX_SKILL_950028:
            case SFX_STATE.SFX_SKILL_950030:
            case SFX_STATE.SFX_SKILL_950032:
            case SFX_STATE.SFX_SKILL_950033:
            case SFX_STATE.SFX_SKILL_950034:
            case SFX_STATE.SFX_SKILL_950035:
            case SFX_STATE.SFX_SKILL_950036:
            case SFX_STATE.SFX_ARMS_940101:
            case SFX_STATE.SFX_ARMS_940102:
            case SFX_STATE.SFX_ARMS_940103:
            case SFX_STATE.SFX_ARMS_940104:
            case SFX_STATE.SFX_ARMS_940105:
            case SFX_STATE.SFX_ARMS_940106:
            case SFX_STATE.SFX_ARMS_940107:
            case SFX_STATE.SFX_ARMS_940108:
            case SFX_STATE.SFX_ARMS_940109:
            case SFX_STATE.SFX_ARMS_940110:
            case SFX_STATE.SFX_ARMS_940111:
            case SFX_STATE.SFX_ARMS_940112:
            case SFX_STATE.SFX_ARMS_940113:
            case SFX_STATE.SFX_ARMS_940114:
            case SFX_STATE.SFX_ARMS_940115:
            case SFX_STATE.SFX_ARMS_940116:
            case SFX_STATE.SFX_ARMS_940117:
            case SFX_STATE.SFX_ARMS_940118:
            case SFX_STATE.SFX_ARMS_940119:
            case SFX_STATE.SFX_DIALOGUE_920401:
            case SFX_STATE.SFX_DIALOGUE_920402:
            case SFX_STATE.SFX_DIALOGUE_920403:
            case SFX_STATE.SFX_DIALOGUE_920404:
            case SFX_STATE.SFX_DIALOGUE_920405:
            case SFX_STATE.SFX_DIALOGUE_920406:
            case SFX_STATE.SFX_DIALOGUE_920407:
            case SFX_STATE.SFX_DIALOGUE_920408:
            case SFX_STATE.SFX_DIALOGUE_920409:
            case SFX_STATE.SFX_ETC_TASK_COMPLETE:
            case SFX_STATE.SFX_ETC_OPERTOR_GIFT_GIVE:
            case SFX_STATE.SFX_ETC_GACHA:
            case SFX_STATE.SFX_ETC_GACHA_RARE:
            case SFX_STATE.SFX_EFFECT_BOOSTER:     
            case SFX_STATE.SFX_EFFECT_BATTLE_CARD_INTRO:
            case SFX_STATE.SFX_EFFECT_SKILL_CUT_SCENE:
            case SFX_STATE.SFX_ITEM_GET_960101:
            case SFX_STATE.SFX_ITEM_GET_960102:
            case SFX_STATE.SFX_ITEM_GET_960103:
            case SFX_STATE.SFX_PROLOGUE_910101:
            case SFX_STATE.SFX_PROLOGUE_910102:
            case SFX_STATE.SFX_PROLOGUE_910109:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, Convert.ToInt32(state).ToString());
                break;

            // Uses the clip loaded from Resources in Awake rather than a bundle asset.
            case SFX_STATE.SFX_START_454015:
                audioSource.audio.clip = startAudioclip;
                break;

            // The only state read from the second bundle, Audio_Add_01.
            case SFX_STATE.SFX_RAID_CUTSCENE_960110:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba2, Convert.ToInt32(state).ToString());
                break;
        }

        // A null clip, from a missing bundle asset or an unmatched state, skips both the lifetime
        // component and the play call.
        if (audioSource != null && audioSource.audio.clip != null)
        {
            // The lifetime is 1.2 times the clip length, which leaves a margin after the clip
            // ends; for example, a 2.5 s clip gives 3.0 s.
            audioSource.gameObject.AddComponent<PrefabLifeTime>().pfLifeTime = audioSource.audio.clip.length * 1.2f;

            audioSource.PlayOneShot(audioSource.audio.clip);
        }

        

        #endregion

        
        // Yielding once makes the coroutine finish on the next frame, and that is when a PlaySFX
        // caller's yield resumes.
        yield return null;
    }

    /// <summary>
    /// Plays the Resources copy of the main theme without touching the asset bundles. It neither
    /// checks bgmOnOFF nor updates currentPlayBGM. A later PlayBGM(BGM_STATE) with the previously
    /// recorded state, while bgmOnOFF is true, therefore returns early and leaves this track
    /// running.
    /// </summary>
    public void PlayLoadAssetBundleBGM()
    {
		// PlayerPrefs.GetInt returns 0 for a missing key, so music is on unless sound_bgm has been
		// set to a nonzero value.
		if (PlayerPrefs.GetInt ("sound_bgm") == 0)
		{
		 	// Destroy is deferred to the end of the frame, so the old PLAY_BGM object goes away
		 	// then, while the new one starts playing at once.
		 	if (GameObject.Find("PLAY_BGM") != null)
    		{
    		   GameObject.Destroy(GameObject.Find("PLAY_BGM"));
    		}
    		
    		GameObject go = new GameObject();
    		
        	go.transform.parent = bgm.transform;
        	go.name = "PLAY_BGM";
    		
        	AudioSource audioSource = go.AddComponent<AudioSource>();
			// Same volume and looping as the bundle main theme in LoadAndPlayBGM.
			audioSource.volume = 0.3f;
        	audioSource.playOnAwake = false;
        	audioSource.loop = true;
        	audioSource.audio.clip = loadAssetBundleBGM;
        	audioSource.Play();
		}
    }
	

    /// <summary>
    /// Replaces the running track with the clip for state, played on a new looping PLAY_BGM object.
    /// </summary>
    IEnumerator LoadAndPlayBGM(BGM_STATE state)
    {
        // Skips only when the same state is already recorded and bgmOnOFF is true. PlayBGM(int)
        // resets currentPlayBGM first, so its requests always reach the reload below.
        if(currentPlayBGM == state && bgmOnOFF)
        {
            yield break;
        }
		// Recorded before loading, so a state whose clip turns out to be missing still counts as
		// current and is skipped on the next identical request.
		currentPlayBGM = state;

		// The old track is removed before the new clip is known, so a failed load leaves no music
		// rather than the previous track.
		if (GameObject.Find("PLAY_BGM") != null)
        {
           GameObject.Destroy(GameObject.Find("PLAY_BGM"));
        }
        
        #region Audio
        
        dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == (int)BundleType.SOUND).Where(r => r.assetbundle_name == "Audio").SingleOrDefault();

        GameObject go = new GameObject();
        go.transform.parent = bgm.transform;
        go.name = "PLAY_BGM";
        
        AudioSource audioSource = go.AddComponent<AudioSource>() as AudioSource;
		audioSource.volume = 0.3f;
		audioSource.playOnAwake = false;
        audioSource.loop = true;
        // NONE_BGM and LOAD_ASSETBUNDLE_BGM have no case. The old track is still destroyed, and
        // the new source is left without a clip, so no music plays.
        switch (state) 
		{
			case BGM_STATE.MAIN_BGM:
			    audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba,"mainTheme");
			    break;
            case BGM_STATE.BATTLE_BGM:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "battleTheme");
                break;
            case BGM_STATE.STAGE_BGM:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "stageTheme");
                // The stage track plays at 0.8, louder than the 0.3 default set above.
                audioSource.volume = 0.8f;
                break;
            case BGM_STATE.DIALOGUE_BGM_1:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "551001");
                break;
            case BGM_STATE.DIALOGUE_BGM_2:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "551002");
                break;
            case BGM_STATE.DIALOGUE_BGM_3:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "551003");
                break;
            case BGM_STATE.DIALOGUE_BGM_4:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "551004");
                break;
                
            case BGM_STATE.DIALOGUE_BGM_5:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "551005");
                break;
                //920501~920511
            case BGM_STATE.BGM_920501:
            case BGM_STATE.BGM_920502:
            case BGM_STATE.BGM_920503:
            case BGM_STATE.BGM_920504:
            case BGM_STATE.BGM_920505:
            case BGM_STATE.BGM_920506:
            case BGM_STATE.BGM_920507:
            case BGM_STATE.BGM_920508:
            case BGM_STATE.BGM_920509:
            case BGM_STATE.BGM_920510:
            case BGM_STATE.BGM_920511:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, Convert.ToInt32(state).ToString());
              audioSource.volume = 0.8f;
                break;
        }

        #endregion
        
        // With a null clip this call produces no sound.
        audioSource.Play();
        
        yield return null;
    }

    /// <summary>
    /// Plays a voice line by numeric ID from the SOUND2 bundle and returns how long the caller
    /// should wait: the clip length, or 3 seconds when no clip was found. The length is returned
    /// even when operator_voice disables playback, so timed sequences keep the same pacing with
    /// voice off.
    /// </summary>
    public float LoadAndPlayOperatorMainDialogue(int aDialogueId)
    {
		// Clears every tagged voice object. Objects from LoadAndPlayOperator carry the name but
		// not the tag, so they are not found here. FindGameObjectsWithTag returns an empty array
		// when nothing matches and throws if the tag is not defined in the project.
		GameObject[] gos = GameObject.FindGameObjectsWithTag("OPERATOR_VOICE");
    	if(gos != null)
    	{
			for (int i = 0; i < gos.Length; i++) 
			{
				GameObject.Destroy(gos[i]);
			}
    	}
		
		// Overwrites the shared dba with the SOUND2 record. The other loaders re-query dba before
		// reading it, so this value does not carry into them.
		dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == (int)BundleType.SOUND2).Where(r => r.assetbundle_name == "Audio_Add_01").SingleOrDefault();
		
		GameObject go = new GameObject();
		
		go.transform.parent = playOperator.transform;
		go.name = "OPERATOR_VOICE";
		// Assigning a tag throws unless OPERATOR_VOICE exists in the project's tag list; the
		// cleanup above depends on this tag.
		go.tag = "OPERATOR_VOICE";

        AudioSource audioSource = go.AddComponent<AudioSource>();
		audioSource.playOnAwake = false;
		audioSource.loop = false;
		// Any int is accepted, and its decimal string is the asset name; for example, 455003 loads
		// the asset 455003.
		audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, aDialogueId.ToString());

		if (audioSource.audio.clip != null)
		{
            if (PlayerPrefs.GetInt("operator_voice") == 0)
            {
                audioSource.PlayOneShot(audioSource.audio.clip);
            }
            return audioSource.audio.clip.length;
        }

        return 3f;
    }

    /// <summary>
    /// Private loader behind PlayOperator. It returns the clip length in seconds so callers can
    /// time what follows.
    /// </summary>
    float LoadAndPlayOperator(OPERATOR_STATE state)
    {
        // Checked again here even though PlayOperator already gates on it; returns 0 rather than a
        // length when voice is off.
        if(PlayerPrefs.GetInt("operator_voice") != 0){
            return 0f;
        }

        // Finds by name, so it removes one OPERATOR_VOICE object from either voice method,
        // whichever Find returns first.
        if (GameObject.Find("OPERATOR_VOICE") != null)
        {
            GameObject.Destroy(GameObject.Find("OPERATOR_VOICE"));
        }

        #region Audio

        // Reads the Audio record of the SOUND bundle, unlike LoadAndPlayOperatorMainDialogue,
        // which reads SOUND2.
        dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == (int)BundleType.SOUND).Where(r => r.assetbundle_name == "Audio").SingleOrDefault();

        GameObject go = new GameObject();
        
        go.transform.parent = playOperator.transform;
        go.name = "OPERATOR_VOICE";
        
        AudioSource audioSource = go.AddComponent<AudioSource>();
		audioSource.playOnAwake = false;
		audioSource.loop = false;

        // Each case loads the asset named by the enum value's digits; for example, OPERATOR_452007
        // loads 452007.
        switch (state) 
		{
			case OPERATOR_STATE.OPERATOR_451001:
			    audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba,"451001");
			    break;
            case OPERATOR_STATE.OPERATOR_451002:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "451002");
                break;
            case OPERATOR_STATE.OPERATOR_451003:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "451003");
                break;
            case OPERATOR_STATE.OPERATOR_451004:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "451004");
                break;
            case OPERATOR_STATE.OPERATOR_451005:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "451005");
                break;
            case OPERATOR_STATE.OPERATOR_451006:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "451006");
                break;
            case OPERATOR_STATE.OPERATOR_451007:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "451007");
                break;
            case OPERATOR_STATE.OPERATOR_451008:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "451008");
                break;
            case OPERATOR_STATE.OPERATOR_451009:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "451009");
                break;
            case OPERATOR_STATE.OPERATOR_451010:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "451010");
                break;
            case OPERATOR_STATE.OPERATOR_451011:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "451011");
                break;
            case OPERATOR_STATE.OPERATOR_451012:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "451012");
                break;
            case OPERATOR_STATE.OPERATOR_451013:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "451013");
                break;
            case OPERATOR_STATE.OPERATOR_451014:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "451014");
                break;
            case OPERATOR_STATE.OPERATOR_451015:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "451015");
                break;



            case OPERATOR_STATE.OPERATOR_452001:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "452001");
                break;
            case OPERATOR_STATE.OPERATOR_452002:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "452002");
                break;
            case OPERATOR_STATE.OPERATOR_452003:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "452003");
                break;
            case OPERATOR_STATE.OPERATOR_452004:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "452004");
                break;
            case OPERATOR_STATE.OPERATOR_452005:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "452005");
                break;
            case OPERATOR_STATE.OPERATOR_452006:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "452006");
                break;
            case OPERATOR_STATE.OPERATOR_452007:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "452007");
                break;
            case OPERATOR_STATE.OPERATOR_452008:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "452008");
                break;
            case OPERATOR_STATE.OPERATOR_452009:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "452009");
                break;
            case OPERATOR_STATE.OPERATOR_452010:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "452010");
                break;
            case OPERATOR_STATE.OPERATOR_452011:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "452011");
                break;
            case OPERATOR_STATE.OPERATOR_452012:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "452012");
                break;
            case OPERATOR_STATE.OPERATOR_452013:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "452013");
                break;



            case OPERATOR_STATE.OPERATOR_453001:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "453001");
                break;
            case OPERATOR_STATE.OPERATOR_453002:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "453002");
                break;
            case OPERATOR_STATE.OPERATOR_453003:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "453003");
                break;
            case OPERATOR_STATE.OPERATOR_453004:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "453004");
                break;
            case OPERATOR_STATE.OPERATOR_453005:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "453005");
                break;
            case OPERATOR_STATE.OPERATOR_453006:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "453006");
                break;
            case OPERATOR_STATE.OPERATOR_453007:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "453007");
                break;
            case OPERATOR_STATE.OPERATOR_453008:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "453008");
                break;
            case OPERATOR_STATE.OPERATOR_453009:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "453009");
                break;
            case OPERATOR_STATE.OPERATOR_453010:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "453010");
                break;
            case OPERATOR_STATE.OPERATOR_453011:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "453011");
                break;
            case OPERATOR_STATE.OPERATOR_453012:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "453012");
                break;
            case OPERATOR_STATE.OPERATOR_453013:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "453013");
                break;



            case OPERATOR_STATE.OPERATOR_454001:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "454001");
                break;
            case OPERATOR_STATE.OPERATOR_454002:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "454002");
                break;
            case OPERATOR_STATE.OPERATOR_454003:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "454003");
                break;
            case OPERATOR_STATE.OPERATOR_454004:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "454004");
                break;
            case OPERATOR_STATE.OPERATOR_454005:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "454005");
                break;
            case OPERATOR_STATE.OPERATOR_454006:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "454006");
                break;
            case OPERATOR_STATE.OPERATOR_454007:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "454007");
                break;
            case OPERATOR_STATE.OPERATOR_454008:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "454008");
                break;
            case OPERATOR_STATE.OPERATOR_454009:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "454009");
                break;
            case OPERATOR_STATE.OPERATOR_454010:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "454010");
                break;
            case OPERATOR_STATE.OPERATOR_454011:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "454011");
                break;
            case OPERATOR_STATE.OPERATOR_454012:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "454012");
                break;
            case OPERATOR_STATE.OPERATOR_454013:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "454013");
                break;
            case OPERATOR_STATE.OPERATOR_454014:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "454014");
                break;
                
            case OPERATOR_STATE.OPERATOR_455001:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "455001");
                break;
            case OPERATOR_STATE.OPERATOR_455002:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "455002");
                break;
            case OPERATOR_STATE.OPERATOR_455003:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "455003");
                break;
            case OPERATOR_STATE.OPERATOR_455004:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "455004");
                break;
            case OPERATOR_STATE.OPERATOR_455005:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "455005");
                break;
            case OPERATOR_STATE.OPERATOR_455006:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "455006");
                break;
            case OPERATOR_STATE.OPERATOR_455007:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "455007");
                break;
            case OPERATOR_STATE.OPERATOR_455008:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "455008");
                break;
            case OPERATOR_STATE.OPERATOR_455009:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "455009");
                break;
            case OPERATOR_STATE.OPERATOR_455010:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "455010");
                break;
            case OPERATOR_STATE.OPERATOR_455011:
                audioSource.audio.clip = LoadAssetManager.Ins.GetSoundFromAssetBundle(dba, "455011");
                break;
        }
        #endregion

        // A value outside OPERATOR_STATE, or a clip missing from the bundle, leaves the clip null.
        // In that case nothing is played and 0 is returned.
        if (audioSource.audio.clip == null)
        {
            return 0f;
        }
        audioSource.PlayOneShot(audioSource.audio.clip);
        // The returned length lets the caller wait for the line to finish before moving on.
        return audioSource.audio.clip.length;
    }

    /// <summary>
    /// Casts any int onto OPERATOR_STATE; an ID outside the enum reaches no case and yields 0. When
    /// operator_voice is nonzero, it returns 0 without touching existing voice objects.
    /// </summary>
    public float PlayOperator(int soundID)
    {
        float rt = 0f;

        if (PlayerPrefs.GetInt("operator_voice") == 0)
        {
            OPERATOR_STATE state = (OPERATOR_STATE)soundID;
            rt = LoadAndPlayOperator(state);
        }

        return rt;
    }

    /// <summary>
    /// Int overload for track IDs that arrive as numbers. The cast accepts any value; one without a
    /// case in LoadAndPlayBGM destroys the current track and plays nothing.
    /// </summary>
    public IEnumerator PlayBGM(int soundID)
    {
		// When music is on, currentPlayBGM is cleared first so the equality check in
		// LoadAndPlayBGM cannot match. The track is then always reloaded and restarted, even if
		// the same ID is already playing. A nonzero sound_bgm ends the coroutine without touching
		// the current track.
		if (PlayerPrefs.GetInt ("sound_bgm") == 0)
		{
		    //구분을 위하여 
            currentPlayBGM = BGM_STATE.NONE_BGM;
		    BGM_STATE state = (BGM_STATE)soundID;
		    yield return StartCoroutine(LoadAndPlayBGM(state));
		}
		else
        {
            yield break;
        }
    }
    
    /// <summary>
    /// Unlike the int overload, this leaves currentPlayBGM as it is, so requesting the track
    /// already recorded does nothing while bgmOnOFF is true.
    /// </summary>
    public IEnumerator PlayBGM(BGM_STATE state)
    {
		if (PlayerPrefs.GetInt ("sound_bgm") == 0)
		{
		    // Yielding on the nested coroutine makes callers that yield on PlayBGM wait until
		    // LoadAndPlayBGM finishes.
		    yield return StartCoroutine(LoadAndPlayBGM(state));
		}
		else
        {
            yield break;
        }
    }

    /// <summary>
    /// A nonzero sound_sfx disables all effects; a missing key reads as 0, so effects are on by
    /// default.
    /// </summary>
    public IEnumerator PlaySFX(SFX_STATE state)
    {
		if (PlayerPrefs.GetInt ("sound_sfx") == 0)
		{
    		yield return StartCoroutine(LoadAndPlaySFX(state));
		}
		else
        {
            yield break;
        }
    }

    /// <summary>
    /// Int overload: values outside SFX_STATE reach no case in LoadAndPlaySFX, so they create a
    /// PLAY_SFX object with no clip and play nothing.
    /// </summary>
    public IEnumerator PlaySFX(int state)
    {
		if (PlayerPrefs.GetInt ("sound_sfx") == 0)
		{
    		SFX_STATE sound_state_ = (SFX_STATE)state;
            // Waits for LoadAndPlaySFX to finish, which happens one frame after the sound starts.
            yield return StartCoroutine(LoadAndPlaySFX(sound_state_));
		}
		else
        {
            yield break;
        }
    }
}
