/*
 * Builds a mission stage map. UpdateMissionStage instantiates an area panel under the scene's
 * AnchorTop object and starts filling in the panel's background sprites. It then creates one area
 * object per entry in the given list and places each one at a hard-coded local position from the
 * Vector2 tables, picked by planet_id and the last two digits of stage_id. Fortress areas are
 * named after their fortress_id; on NORMAL difficulty they get a notice icon through
 * makeQuestCount when they have quests or a playable sub story. Other areas are named after their
 * area_id, and every area gets a power capsule and a MissionAreaCtr. refStage, PF_AreaPanel,
 * stageBG and stageBGLine are set at the start of UpdateMissionStage and read later by LoadStageBG
 * and makeQuestCount, so those two only work after that setup.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using Model;
using State;
using System.Collections.Generic;

/// <summary>
/// Description: 미션 스테이지의 Area들을 생성하고 배치한다.
/// </summary>
public class MissionStageManager : MonoBehaviour
{
    /// <summary>
    	   /// 미션 스테이지 프리팹에 Area 패널들.
    	   /// </summary>
    private List<ref_area> areaList;

    /// <summary>
    	   /// 각각의 Area 안에 퀘스트 개수.
    	   /// </summary>
    private int stageQuestCount;

    /// <summary>
    	   /// 요새 배열 인덱스.
    	   /// </summary>
    private int fortressIndex;

    /// <summary>
    	   /// Area 패널 프리팹.
    	   /// </summary>
    private GameObject PF_AreaPanel;

    /// <summary>
    	   /// Stage 배경.
    	   /// </summary>
    private UISprite stageBG;

    /// <summary>
    	   /// Stage 배경 라인.
    	   /// </summary>
    private UISprite stageBGLine;

    /// <summary>
    	   /// Stage 배경에 먼지 구름 이펙트.
    	   /// </summary>
    private GameObject goCloudEffect;

    /// <summary>
    	   /// 현재 스테이지 정보.
    	   /// </summary>
    public ref_stage refStage { get; set; }

    #region Area position in Stage_1.
    //=========================================================================

    /// <summary>
    	   /// Stage 1_1.
    	   /// </summary> /* 이동 */
    Vector2[] areaPositionOfStage1_1 = new Vector2[]
    {                     /*1001*/ /*1002*/ /*1003*/  /*1004*/   /*1005*/ /*1006*/  /*1007*/    /*1008*/   /*1009*/    /*1010*/    /*1011*/     /*1012*/    /*1013*/  /*1014*/  /*1015*/   /*1016*/
  new Vector2(-421f,  92f)   , new Vector2(-397f, 11f) , new Vector2(-404f, -97f), new Vector2(-311f, -160f), new Vector2(-196f,-168f), new Vector2(-169f, -82f), new Vector2(-167f, 30f), new Vector2(-45f,  0f), new Vector2( -7f, -96f), new Vector2( 92f,-116f), new Vector2( 150f,-40f), new Vector2(136f, 49f), new Vector2( 235f, 84f), new Vector2(225f,-16f), new Vector2( 249f, -107f), new Vector2(378f, -74f),
    };

    /// <summary>
    	   /// Stage 1_2.
    	   /// </summary>
    Vector2[] areaPositionOfStage1_2 = new Vector2[]
    {                    /*1017*/  /*1018*/ /*1019*/  /*1020*/    /*1021*/  /*1022*/        /*1023*/  /*1024*/   /*1025*/  /*1026*/   /*1027*/  /*1028*/  /*1029*/    /*1030*/    /*1031*/  /*1032*/  /*1033*/    /*1034*/  /*1035*/  /*1036*/    /*1037*/
  new Vector2(-394f, 58f), new Vector2(-320f, 30f), new Vector2(-285f,-41f), new Vector2(-266f, -126f), new Vector2(-158f,-158f), new Vector2(-56f,-124f), new Vector2(-34f,-47f), new Vector2(-99f, -3f), new Vector2(-173f, 16f), new Vector2(-212f, 92f), new Vector2(-120f, 147f), new Vector2(-44f, 142f), new Vector2( 29f, 114f), new Vector2( 37f, 44f), new Vector2( 75f, -8f), new Vector2(186f, 23f), new Vector2(166f, -49f), new Vector2(141f, -117f), new Vector2(218f, -129f), new Vector2(302f, -112f), new Vector2(383f,-43f),
    };

    /// <summary>
    	   /// Stage 1_3.
    	   /// </summary>
    Vector2[] areaPositionOfStage1_3 = new Vector2[]
    {                       /*1038*/  /*1039*/ /*1040*/  /*1041*/  /*1042*/    /*1043*/  /*1044*/   /*1045*/  /*1046*/      /*1047*/    /*1048*/    /*1049*/    /*1050*/     /*1051*/   /*1052*/   /*1053*/  /*1054*/   /*1055*/  /*1056*/   /*1057*/  /*1058*/
  new Vector2(-455f,-71f), new Vector2( -374f, -86f), new Vector2(-294f, -65f), new Vector2(-302f, -18f), new Vector2(-348f, 28f), new Vector2(-294f, 67f), new Vector2(-196f, 73f), new Vector2(-98f, 56f), new Vector2( -65f, 0f), new Vector2( -86f, -67f), new Vector2( -152f, -106f), new Vector2(-141f, -188f), new Vector2( -44f, -128f), new Vector2( 26f, -96f), new Vector2( 54f, -30f), new Vector2( 48f, 37f), new Vector2(148f, 67f), new Vector2(219f, 10f), new Vector2(226f, -66f), new Vector2(218f, -143f), new Vector2(305f, -147f), new Vector2(369f, -80f),
    };
    //=========================================================================
    #endregion

    #region Area position in Stage_2.
    //=========================================================================

    /// <summary>
    	   /// Stage 2_1.
    	   /// </summary>
    Vector2[] areaPositionOfStage2_1 = new Vector2[]
    {                    /*2001*/  /*2002*/    /*2003*/  /*2004*/  /*2005*/  /*2006*/  /*2007*/   /*2008*/   /*2009*/   /*2010*/     /*2011*/    /*2012*/  /*2013*/   /*2014*/    /*2015*/    /*2016*/ /*2017*/   /*2018*/   /*2019*/    /*2020*/   /*2021*/  /*2022*/   /*2023*/
  new Vector2(-150f, 146f), new Vector2(-238f, 145f), new Vector2(-331f, 125f), new Vector2(-393f, 75f), new Vector2(-333f, 4f), new Vector2(-219f, -4f), new Vector2(-293f, -66f), new Vector2(-363f, -115f), new Vector2(-288f, -152f), new Vector2(-172f,-146f), new Vector2(-54f, -150f), new Vector2(-81f, -77f), new Vector2(-68f, -14f), new Vector2(-26f, 55f), new Vector2(23f, 112f), new Vector2(128f, 91f), new Vector2(162f, 13f), new Vector2(92f, -34f), new Vector2(43f, -103f), new Vector2(122f, -142f), new Vector2(209f, -115f), new Vector2(321f, -67f),
    };

    /// <summary>
    	   /// Stage 2_2.
    	   /// </summary>
    Vector2[] areaPositionOfStage2_2 = new Vector2[]
    {                    /*2024*/  /*2025*/    /*2026*/   /*2027*/   /*2028*/  /*2029*/  /*2030*/  /*2031*/   /*2032*/    /*2033*/    /*2034*/    /*2035*/    /*2036*/    /*2037*/  /*2038*/   /*2039*/     /*2040*/    /*2041*/   /*2042*/    /*2043*/    /*2044*/    /*2045*/    /*2046*/
  new Vector2( 62f, -121f), new Vector2(-14f, -115f), new Vector2(-94f, -125f), new Vector2(-169f, -148f), new Vector2(-262f, -108f), new Vector2(-151f, -54f), new Vector2(-76f, -30f), new Vector2(-80f, 29f), new Vector2(-156f, 38f), new Vector2(-231f, 28f), new Vector2(-334f, 13f), new Vector2(-368f, 95f), new Vector2(-284f, 95f), new Vector2(-201f, 104f), new Vector2(-129f, 121f), new Vector2(-114f, 186f), new Vector2( -40f, 176f), new Vector2( 35f, 117f), new Vector2( 130f, 59f), new Vector2(200f, 27f), new Vector2(236f, -43f), new Vector2(295f, -100f), new Vector2(395f, -38f),
    };

    /// <summary>
    	   /// Stage 2_3.
    	   /// </summary>
    Vector2[] areaPositionOfStage2_3 = new Vector2[]
    {
        /* 이동 */  /*2047*/   /*2048*/   /*2049*/   /*2050*/    /*2051*/    /*2052*/     /*2053*/    /*2054*/   /*2055*/   /*2056*/    /*2057*/   /*2058*/    /*2059*/    /*2060*/     /*2061*/   /*2062*/   /*2063*/   /*2064*/   /*2065*/    /*2066*/    /*2067*/ /*2068*/
  new Vector2(-226f, -187f), new Vector2(-295f, -134f), new Vector2(-354f, -68f), new Vector2(-374f, 17f), new Vector2(-297f, 93f), new Vector2(-219f, 143f), new Vector2(-130f, 160f), new Vector2(-39f, 155f), new Vector2(48f, 121f), new Vector2(48f, 46f), new Vector2(-58f, 28f), new Vector2(-160f, -17f), new Vector2(-113f, -80f), new Vector2(-22f, -111f), new Vector2(81f, -109f), new Vector2(44f, -42f), new Vector2(145f, -13f), new Vector2(226f, 17f), new Vector2(293f, -33f), new Vector2(242f, -110f), new Vector2(328f, -133f), new Vector2(417f, -54f)  
    };
    //=========================================================================
    #endregion

    #region Area position in Stage_3.
    //=========================================================================

    /// <summary>
    	   /// Stage 3_1.
    	   /// </summary>
    Vector2[] areaPositionOfStage3_1 = new Vector2[]
    {                    /*3001*/  /*3002*/    /*3003*/  /*3004*/  /*3005*/  /*3006*/  /*3007*/   /*3008*/   /*3009*/   /*3010*/     /*3011*/   /*3012*/    /*3013*/  /*3014*/    /*3015*/     /*3016*/    /*3017*/   /*3018*/  /*3019*/    /*3020*/   /*3021*/ /*3022*/
  new Vector2(-359f, 65f), new Vector2(-365f, -21f), new Vector2(-341f, -101f), new Vector2(-286f, -156f), new Vector2(-185f, -141f), new Vector2(-175f, -40f), new Vector2(-205f, 20f), new Vector2(-125f, 62f), new Vector2(-48f, 82f), new Vector2(39f, 118f), new Vector2(122f, 63f), new Vector2(61f, 10f), new Vector2(-5f, -41f), new Vector2(30f, -110f), new Vector2(125f, -89f), new Vector2(203f, -15f), new Vector2(270f, 26f), new Vector2(267f, -63f), new Vector2(320f, -122f), new Vector2(404f, -58f)
    };

    /// <summary>
    	   /// Stage 3_2.
    	   /// </summary>
    Vector2[] areaPositionOfStage3_2 = new Vector2[]
    {                      /*3023*/  /*3024*/    /*3025*/  /*3026*/  /*3027*/   /*3028*/  /*3029*/  /*3030*/   /*3031*/    /*3032*/   /*3033*/     /*3034*/   /*3035*/    /*3036*/  /*3037*/  /*3038*/  /*3039*/   /*3040*/   /*3041*/  /*3042*/ /*3043*/
  new Vector2(-88f, 138f), new Vector2(-171f, 129f), new Vector2(-244f, 115f), new Vector2(-285f, 57f), new Vector2(-207f, -4f), new Vector2(-276f, -72f), new Vector2(-243f, -128f), new Vector2(-164f, -149f), new Vector2(-78f, -140f), new Vector2(-16f, -96f), new Vector2(-65f, -13f), new Vector2(-34f, 47f), new Vector2(30f, 60f), new Vector2(98f, 63f), new Vector2(192f, 61f), new Vector2(195f, -23f), new Vector2(168f, -79f), new Vector2(233f, -98f), new Vector2(309f, -100f), new Vector2(397f, -66f)
    };

    /// <summary>
    	   /// Stage 3_3.
    	   /// </summary>
    Vector2[] areaPositionOfStage3_3 = new Vector2[]
    {
        /* 이동 */ /*3044*/   /*3045*/    /*3046*/    /*3047*/   /*3048*/    /*3049*/    /*3050*/    /*3051*/    /*3052*/   /*3053*/     /*3054*/    /*3055*/    /*3056*/    /*3057*/     /*3058*/   /*3059*/   /*3060*/   /*3061*/   /*3062*/   /*3063*/   /*3064*/
  new Vector2(-126f, 165f), new Vector2(-206f, 153f), new Vector2(-287f, 139f), new Vector2(-364f, 104f), new Vector2(-340f, 14f), new Vector2(-264f, -36f), new Vector2(-335f, -81f), new Vector2(-326f, -148f), new Vector2(-242f, -162f), new Vector2(-132f, -132f), new Vector2(-39f, -101f), new Vector2(52f, -124f), new Vector2(140f, -157f), new Vector2(236f, -136f), new Vector2(268f, -52f), new Vector2(145f, -10f), new Vector2( 48f, 5f), new Vector2(-15f, 77f), new Vector2(78f, 91f), new Vector2(204f, 78f)
    };
    //=========================================================================
    #endregion

    #region Area position in Stage_4.
    //=========================================================================

    /// <summary>
    	   /// Stage 4_1.
    	   /// </summary>
    Vector2[] areaPositionOfStage4_1 = new Vector2[]
    {                    /*4001*/   /*4002*/  /*4003*/  /*4004*/  /*4005*/  /*4006*/   /*4007*/   /*4008*/   /*4009*/  /*4010*/   /*4011*/    /*4012*/    /*4013*/    /*4014*/  /*4015*/   /*4016*/  /*4017*/   /*4018*/   /*4019*/    /*4020*/   /*4021*/   /*4022*/   /*4023*/
  new Vector2(-125f, 136f), new Vector2(-202f, 101f), new Vector2(-273f, 66f), new Vector2(-338f, 18f), new Vector2(-371f, -64f), new Vector2(-352f, -136f), new Vector2(-296f, -184f), new Vector2(-218f, -157f), new Vector2(-141f, -135f), new Vector2(-70f, -72f), new Vector2(-86f, 25f), new Vector2(-34f, 67f), new Vector2(38f, 86f), new Vector2(110f, 70f), new Vector2(181f, 43f), new Vector2(118f, -17f), new Vector2(58f, -78f), new Vector2(96f, -131f), new Vector2(155f, -107f), new Vector2(222f, -87f), new Vector2(289f, -92f), new Vector2(400f, -96f)
    };

    /// <summary>
    	   /// Stage 4_2.
    	   /// </summary>
    Vector2[] areaPositionOfStage4_2 = new Vector2[]
    {                    /*4024*/    /*4025*/   /*4026*/  /*4027*/ /*4028*/  /*4029*/   /*4030*/   /*4031*/   /*4032*/   /*4033*/   /*4034*/    /*4035*/     /*4036*/   /*4037*/   /*4038*/  /*4039*/   /*4040*/   /*4041*/   /*4042*/   /*4043*/   /*4044*/   /*4045*/    /*4046*/
  new Vector2(-344f, -183f), new Vector2(-321f, -112f), new Vector2(-282f, -40f), new Vector2(-228f, 17f), new Vector2(-148f, 91f), new Vector2(-49f, 128f), new Vector2(-26f, 65f), new Vector2(-22f, -7f), new Vector2(-13f, -78f), new Vector2(42f, -115f), new Vector2(152f, -111f), new Vector2(136f, -19f), new Vector2(109f, 38f), new Vector2(151f, 89f), new Vector2(253f, 81f), new Vector2(268f, -7f), new Vector2(236f, -65f), new Vector2(300f, -77f), new Vector2(397f, -83f)
    };

    /// <summary>
    	   /// Stage 4_3.
    	   /// </summary>
    Vector2[] areaPositionOfStage4_3 = new Vector2[]
    {
        /* 이동 */ /*4047*/   /*4048*/    /*4049*/   /*4050*/    /*4051*/    /*4052*/    /*4053*/    /*4054*/  /*4055*/   /*4056*/  /*4057*/   /*4058*/   /*4059*/    /*4060*/  /*4061*/   /*4062*/   /*4063*/   /*4064*/   /*4065*/   /*4066*/    /*4067*/   /*4068*/  /*4069*/
  new Vector2(-476f, -131f), new Vector2(-413f, -106f), new Vector2(-347f, -109f), new Vector2(-292f, -167f), new Vector2(-230f, -214f), new Vector2(-161f, -191f), new Vector2(-94f, -160f), new Vector2(-17f, -130f), new Vector2(-54f, -49f), new Vector2(-102f, -11f), new Vector2(-60f, 31f), new Vector2(13f, 68f), new Vector2(101f, 57f), new Vector2(152f, 23f), new Vector2(216f, -7f), new Vector2(276f, 28f), new Vector2(332f, 74f), new Vector2(394f, 155f)
    };
    //=========================================================================
    #endregion

    #region Area position in Stage_5.
    //=========================================================================
    /// <summary>
    	   /// Stage 5_1.
    	   /// </summary>
    Vector2[] areaPositionOfStage5_1 = new Vector2[]
    {                     /*5001*/    /*5002*/   /*5003*/   /*5004*/  /*5005*/  /*5006*/   /*5007*/   /*5008*/   /*5009*/   /*5010*/   /*5011*/   /*5012*/    /*5013*/    /*5014*/    /*5015*/    /*5016*/    /*5017*/    /*5018*/    /*5019*/    /*5020*/    /*5022*/     /*5023*/
  new Vector2(-381f, 121f), new Vector2(-316f, 97f), new Vector2(-267f, 38f), new Vector2(-303f, -19f), new Vector2(-369f, -67f), new Vector2(-315f, -136f), new Vector2(-239f, -150f), new Vector2(-174f, -191f), new Vector2(-125f, -137f), new Vector2(-53f, -75f), new Vector2(46f, -82f), new Vector2(60f, -17f), new Vector2(12f, 15f), new Vector2(-93f, 32f), new Vector2(-119f, 97f), new Vector2(-23f, 135f), new Vector2(86f, 103f), new Vector2(166f, 84f), new Vector2(179f, 3f), new Vector2(249f, -30f), new Vector2(342f, 14f)
    };

    /// <summary>
    	   /// Stage 5_2.
    	   /// </summary>
    Vector2[] areaPositionOfStage5_2 = new Vector2[]
    {
        /* 이동 */ /*5024*/    /*5025*/   /*5026*/   /*5027*/   /*5028*/    /*5029*/    /*5030*/    /*5031*/   /*5032*/   /*5033*/   /*5034*/   /*5035*/    /*5036*/    /*5037*/    /*5038*/    /*5039*/   /*5040*/    /*5041*/    /*5042*/    /*5043*/    /*5044*/     /*5046*/   /*5045*/
  new Vector2(-434f, 79f), new Vector2(-376f, 30f), new Vector2(-339f, -62f), new Vector2(-284f, -143f), new Vector2(-170f, -141f), new Vector2(-189f, -40f), new Vector2(-226f, 28f), new Vector2(-190f, 101f), new Vector2(-101f, 146f), new Vector2(2f, 136f), new Vector2(-23f, 55f), new Vector2(-78f, 14f), new Vector2(-73f, -52f), new Vector2(-17f, -90f), new Vector2(46f, -59f), new Vector2(86f, 16f), new Vector2(178f, 66f), new Vector2(264f, 64f), new Vector2(333f, 25f), new Vector2(311f, -43f), new Vector2(348f, -99f), new Vector2(419f, -63f)
    };

    /// <summary>
    	   /// Stage 5_3.
    	   /// </summary>
    Vector2[] areaPositionOfStage5_3 = new Vector2[]
    {
        /*    이동  */ /*5047*/   /*5048*/   /*5049*/   /*5050*/    /*5051*/    /*5052*/    /*5053*/    /*5055*/   /*5054*/   /*5056*/   /*5057*/    /*5058*/    /*5059*/    /*5060*/    /*5061*/   /*5062*/   /*5063*/    /*5064*/    /*5065*/   /*5066*/    /*5067*/
  new Vector2(-450f, -142f), new Vector2(-409f, -59f), new Vector2(-365f, 32f), new Vector2(-331f, 108f), new Vector2(-267f, 137f), new Vector2(-242f, 57f), new Vector2(-273f, -20f), new Vector2(-257f, -78f), new Vector2(-191f, -77f), new Vector2(-154f, -20f), new Vector2(-94f, 6f), new Vector2(-55f, -85f), new Vector2(46f, -82f), new Vector2(80f, -16f), new Vector2(167f, -13f), new Vector2(191f, -87f), new Vector2(274f, -86f), new Vector2(297f, 9f), new Vector2(398f, 78f), new Vector2(346f, 124f), new Vector2(253f, 124f), new Vector2(158f, 160f)
    };
    //=========================================================================
    #endregion

    //------------------------------------------------------------------------------------------------------------------

    /// <summary>
    	   /// Stage 정보를 셋팅 하고.
    	   /// Area 데이터들을 셋팅해서 하나하나 생성한다.
    	   /// </summary>
    	   /// <param name="stageArea">Ref stage.</param>
    	   /// <param name="areaList">Area list.</param>
    public void UpdateMissionStage(ref_stage stageArea, List<ref_area> areaList)
    {
        // refStage is stored first because LoadStageBG and the position switch below read it
        // rather than the parameter.
        refStage = stageArea;
        // Keeps only the reward-add rows whose stage_id matches this stage and stores them as a
        // new list on MissionDataManager, replacing whatever list was there before; an empty list
        // results when no row matches.
        MissionDataManager.Ins.addRewardListForStage = InitGameManager.Ins.data_ref_reward_add.Where(r => r.stage_id == stageArea.stage_id).ToList();

        //1) Area 패널 프리팹 생성.
        PF_AreaPanel = Instantiate(PrefabManager.Ins.PF_AreaPanel) as GameObject;
        // GameObject.Find searches the whole scene by name, so an object called AnchorTop must
        // exist and be active, otherwise Find returns null and this line throws a
        // NullReferenceException.
        PF_AreaPanel.transform.parent = GameObject.Find("AnchorTop").transform;
        // Assigning transform.parent keeps the instance's world position, so local position and
        // scale are reset after parenting to put the panel exactly at the anchor's origin at unit
        // scale.
        PF_AreaPanel.transform.localPosition = new Vector3(0, 0, 0);
        PF_AreaPanel.transform.localScale = Vector3.one;
        // The panel's name is the difficulty text followed by the stage id, for example HARD with
        // stage_id 310403 gives "HARD310403"; a difficulty value not listed here leaves the name
        // Instantiate gave it.
        switch (MissionDataManager.Ins.areaDifficult)
        {
            case AREA_DIFFICULT.NORMAL: PF_AreaPanel.transform.name = "NORMAL" + refStage.stage_id; break;
            case AREA_DIFFICULT.HARD: PF_AreaPanel.transform.name = "HARD" + refStage.stage_id; break;
            case AREA_DIFFICULT.VERY_HARD: PF_AreaPanel.transform.name = "VERY_HARD" + refStage.stage_id; break;
        }
        
        // StartCoroutine runs getQuestData up to its first yield before returning, so only the
        // work done before that yield is finished when the area loop below reads
        // QuestDataManager.Ins.myQuestList.
        StartCoroutine(QuestDataManager.Ins.getQuestData());

        //2) 생성한 Area 패널 안에 백그라운드 관련 셋팅.
        stageBG = PF_AreaPanel.transform.FindChild("stageBG").GetComponent<UISprite>();
        // FindChild looks only at direct children of the panel, so the panel prefab must have
        // children named stageBG and stageBGLine carrying UISprite components, or GetComponent is
        // called on null and throws.
        stageBGLine = PF_AreaPanel.transform.FindChild("stageBGLine").GetComponent<UISprite>();
        // LoadStageBG has no yield before its last line, so all of its sprite and cloud setup runs
        // synchronously here, before any area is created.
        StartCoroutine(LoadStageBG());

        //3) 변수 생성.
        int areaPosArrayIndex = 0;	//<-- Area 각각에 좌표 위치 배열 인덱스.

        //4) 백그라운드 생성한 후, Area들 생성.
        for (int areaListIndex = 0; areaListIndex < areaList.Count; areaListIndex++)
        {
            // Each area instance is parented to the panel, which also makes it findable later by
            // name through PF_AreaPanel.transform.FindChild in makeQuestCount.
            GameObject PF_Area = Instantiate(PrefabManager.Ins.PF_Area) as GameObject;
            PF_Area.transform.parent = PF_AreaPanel.transform;
            // planet_id picks the group of tables and stage_id % 100 picks the table inside it;
            // for stage_id 310403 the remainder is 3, so the third table of the matched planet is
            // used.
            switch (refStage.planet_id)
            {
                // A planet_id or stage suffix that matches no case leaves the area at the position
                // it had after parenting, with no error.
                case 130101:
                    switch (refStage.stage_id % 100)
                    {
                        // areaPosArrayIndex advances once per list entry, so the nth area takes
                        // the nth entry of the table; the table must have at least as many entries
                        // as areaList, or the lookup throws IndexOutOfRangeException.
                        case 1: PF_Area.transform.localPosition = areaPositionOfStage1_1[areaPosArrayIndex]; break;
                        case 2: PF_Area.transform.localPosition = areaPositionOfStage1_2[areaPosArrayIndex]; break;
                        case 3: PF_Area.transform.localPosition = areaPositionOfStage1_3[areaPosArrayIndex]; break;
                    }
                    break;

                // Same layout lookup as above, for the second planet group.
                case 130102:
                    switch (refStage.stage_id % 100)
                    {
                        case 1: PF_Area.transform.localPosition = areaPositionOfStage2_1[areaPosArrayIndex]; break;
                        case 2: PF_Area.transform.localPosition = areaPositionOfStage2_2[areaPosArrayIndex]; break;
                        case 3: PF_Area.transform.localPosition = areaPositionOfStage2_3[areaPosArrayIndex]; break;
                    }
                    break;

                // Same layout lookup, for the third planet group.
                case 130103:
                    switch (refStage.stage_id % 100)
                    {
                        case 1: PF_Area.transform.localPosition = areaPositionOfStage3_1[areaPosArrayIndex]; break;
                        case 2: PF_Area.transform.localPosition = areaPositionOfStage3_2[areaPosArrayIndex]; break;
                        case 3: PF_Area.transform.localPosition = areaPositionOfStage3_3[areaPosArrayIndex]; break;
                    }
                    break;

                // Same layout lookup, for the fourth planet group.
                case 130104:
                    switch (refStage.stage_id % 100)
                    {
                        case 1: PF_Area.transform.localPosition = areaPositionOfStage4_1[areaPosArrayIndex]; break;
                        case 2: PF_Area.transform.localPosition = areaPositionOfStage4_2[areaPosArrayIndex]; break;
                        case 3: PF_Area.transform.localPosition = areaPositionOfStage4_3[areaPosArrayIndex]; break;
                    }
                    break;

                // Same layout lookup, for the fifth planet group.
                case 130105:
                    switch (refStage.stage_id % 100)
                    {
                        case 1: PF_Area.transform.localPosition = areaPositionOfStage5_1[areaPosArrayIndex]; break;
                        case 2: PF_Area.transform.localPosition = areaPositionOfStage5_2[areaPosArrayIndex]; break;
                        case 3: PF_Area.transform.localPosition = areaPositionOfStage5_3[areaPosArrayIndex]; break;
                    }
                    break;
            }

            //4-3) 각각의 프리팹마다 고유한 이름을 셋팅.
            if (areaList[areaListIndex].fortress_id != 0)
            {
                // Fortress areas are named with their fortress_id string; makeQuestCount locates
                // the area by exactly this name, so renaming here breaks the notice icon lookup.
                PF_Area.transform.name = areaList[areaListIndex].fortress_id.ToString();
                // fortressIndex is a field and is incremented only for fortress entries, so every
                // area gets the count of fortresses placed so far. For the sequence fortress, sub
                // area, fortress, the values passed to UpdateAreaInfo are 1, 1, 2.
                fortressIndex++;    //<-- 요새를 하나 만들 때마다 요새 인덱스를 1씩 추가한다.
                // The quest count and sub story notice checks run only on NORMAL difficulty; on
                // other difficulties fortresses get no notice icon from this method.
                if (MissionDataManager.Ins.areaDifficult == AREA_DIFFICULT.NORMAL)
                {
                    // The quest count is skipped entirely when myQuestList is null, so no
                    // quest-based icon appears in that case.
                    if (QuestDataManager.Ins.myQuestList != null)
                    {
                        // A QuestManager component is added to every fortress area on NORMAL
                        // whenever the quest list exists, and its questCountOfStage result is kept
                        // in the shared stageQuestCount field, which is overwritten by each
                        // fortress in turn.
                        QuestManager QuestManager = PF_Area.AddComponent<QuestManager>();
                        stageQuestCount = QuestManager.questCountOfStage(areaList[areaListIndex].fortress_id);
                        // Any nonzero count triggers the notice icon; the count itself is not
                        // shown by makeQuestCount.
                        if (stageQuestCount != 0)
                        {
                            string areaQuestCount = areaList[areaListIndex].fortress_id.ToString();
                            makeQuestCount(areaQuestCount);
                        }
                    }

                #region 이동: Sub 스토리 알림 아이콘 표시.

                    // The sub stories come from the full area reference list, not from the
                    // areaList parameter: every entry with this fortress_id whose area_type equals
                    // the SUB story type.
                    List<ref_area> subStoryList = InitGameManager.Ins.data_ref_area_list.Where(x => x.fortress_id == areaList[areaListIndex].fortress_id && x.area_type == (int)STORY_TYPE.SUB).ToList();  //<-- Sub 스토리 리스트.
                    if (subStoryList.Count > 0)
                    {
                        // The flag stays true unless at least one sub story is currently playable;
                        // an empty sub story list skips this block.
                        bool isAllClear = true; //<-- Sub 스토리의 어떠한 것도 클리어 하지 않은 상태.

                        // A sub story counts as playable when the player's area info holds an
                        // entry whose area_id equals the sub story's area_level, and holds no
                        // entry with the sub story's own area_id.
                        for (int subStoryCount_Idx = 0; subStoryCount_Idx < subStoryList.Count; subStoryCount_Idx++)
                        {
                            ref_area targetSubStory = subStoryList[subStoryCount_Idx];
                            //downloadPlayerAreaInfo테이블 정보에 targetSubStory의 영역이 있으면(클리어 상태) AND downloadPlayerAreaInfo테이블 정보에 targetSubStory의 area_id가 없으면(다음에 깨야 할 것.)
                            if (MissionDataManager.Ins.playerAreaInfo.Exists(x => x.area_id == targetSubStory.area_level) && !MissionDataManager.Ins.playerAreaInfo.Exists(x => x.area_id == targetSubStory.area_id))
                            {
                                // Once set to false, the flag stays false for the rest of the
                                // loop; later sub stories cannot turn it back to true.
                                isAllClear = false;
                            }
                        }

                        // A fortress with both quests and a playable sub story calls
                        // makeQuestCount twice, and that method creates the icon only on the first
                        // call.
                        if (!isAllClear)
                        {
                            string areaQuestCount = areaList[areaListIndex].fortress_id.ToString();
                            makeQuestCount(areaQuestCount);
                        }
                    }

                #endregion
                }
            }
            else
            {
                // Non-fortress areas (fortress_id of 0) are named by area_id; they get no notice
                // icon and do not change fortressIndex.
                PF_Area.transform.name = areaList[areaListIndex].area_id.ToString();
            }

            //4-4) 파워 캡슐 생성.
            GameObject PF_PowerCapsule = NGUITools.AddChild(PF_Area, PrefabManager.Ins.PF_PowerCapsule);
            // The power capsule sits 50 units below the area's origin for non-fortress areas and
            // at the origin for fortresses.
            if (areaList[areaListIndex].fortress_id == 0) PF_PowerCapsule.transform.localPosition = new Vector3(0, -50, 0);	//<-- 서브 스토리일 경우.
            else PF_PowerCapsule.transform.localPosition = new Vector3(0, 0, 0);                                                //<-- 요새일 경우.
            // The capsule's AreaStarSystemCtr receives the area id of the entry it belongs to.
            PF_PowerCapsule.AddComponent<AreaStarSystemCtr>().areaID = areaList[areaListIndex].area_id;

            //4-5) 에리어 정보 갱신.
            MissionAreaCtr MissionAreaCtr = PF_Area.AddComponent<MissionAreaCtr>();
            // MissionAreaCtr gets the stage, this entry's area data and the fortress count reached
            // after this entry.
            MissionAreaCtr.UpdateAreaInfo(refStage, areaList[areaListIndex], fortressIndex);
            // Incremented for every entry, fortress or not, so it always equals areaListIndex + 1
            // after this line.
            areaPosArrayIndex++;
        }
    }

    /// <summary>
    	   /// 스테이지 백그라운드 로딩.
    	   /// </summary>
    	   /// <returns>The stage background.</returns>
    private IEnumerator LoadStageBG()
    {
        // Atlas and sprite name are cleared before the new ones are assigned, so a failed lookup
        // leaves the sprites empty rather than showing the previous stage's art.
        stageBG.atlas = null;
        stageBG.spriteName = null;
        stageBGLine.atlas = null;
        stageBGLine.spriteName = null;
        // CloudEffect must be a direct child of the object named UIRoot; both lookups throw if the
        // object is absent.
        goCloudEffect = GameObject.Find("UIRoot").transform.FindChild("CloudEffect").gameObject;

        // SingleOrDefault returns null when no asset info matches bundle number 7 with that name,
        // and throws if more than one does.
        bl_assetbundle dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 7)
                                                               .Where(r => r.assetbundle_name == "StageBackground")
                                                               .SingleOrDefault();

        // Atlas and sprite names are built from the stage id: stage 310403 loads atlas
        // "310403_SAtlas" and sprite "310403_S".
        UIAtlas stageBGAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, refStage.stage_id + "_SAtlas");
        stageBG.atlas = stageBGAtlas;
        stageBG.spriteName = refStage.stage_id + "_S";

        // The line layer follows the same pattern with a "_line" infix: stage 310403 loads atlas
        // "310403_line_SAtlas" and sprite "310403_line_S".
        UIAtlas stageBGLineAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, refStage.stage_id + "_line_SAtlas");
        stageBGLine.atlas = stageBGLineAtlas;
        stageBGLine.spriteName = refStage.stage_id + "_line_S";

        //310403, 310503 스테이지만 구름 이펙트를 사라지게 만든다.
        if(refStage.stage_id == 310403 || refStage.stage_id == 310503) 
        {
            // The cloud effect is a shared scene object, so it is switched on or off explicitly
            // for every stage; otherwise the hidden state from stage 310403 or 310503 would carry
            // over to the next stage.
            goCloudEffect.SetActive(false);
        }
        else
        {
            goCloudEffect.SetActive(true);
        }
        // The only yield comes after all the setup, so the coroutine does its work immediately
        // when started and ends on the next frame.
        yield return null;
    }

    /// <summary>
    	   /// 스테이지에 있는 퀘스트 개수만큼 노티스 아이콘 프리팹 생성. 
    	   /// </summary>
    private void makeQuestCount(string fortressID)
    {
        // Unity appends "(Clone)" to instantiated objects, so this check finds an icon made
        // earlier from the PF_NoticeIcon prefab and stops a second icon on the same fortress.
        // GameObject.Find searches the whole scene, and a missing object named fortressID throws
        // here.
        if (GameObject.Find(fortressID).transform.FindChild("PF_NoticeIcon(Clone)") == null)
        {
            // The icon is parented to the panel's direct child with the fortress name, which is
            // the area object named in UpdateMissionStage.
            GameObject PF_NoticeIcon = Instantiate(PrefabManager.Ins.PF_NoticeIcon) as GameObject;
            PF_NoticeIcon.transform.parent = PF_AreaPanel.transform.FindChild(fortressID).transform;
            // Local position and scale are set after parenting so the icon sits 50 right and 75 up
            // from the fortress's origin at unit scale, whatever the parent's transform is.
            PF_NoticeIcon.transform.localPosition = new Vector3(50, 75, 0);
            PF_NoticeIcon.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
