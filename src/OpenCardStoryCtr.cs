using System.Linq;
using Model;
using State;
using System.Collections;
using UnityEngine;

/// <summary>
/// Description: 스테이지 진행할 수 있는 카드 스토리.
/// </summary>
public class OpenCardStoryCtr : MonoBehaviour
{
    /// <summary>
	   	   /// 카드 스토리 이름 라벨.
	   	   /// </summary>
    UILabel labelCardStoryTitle;

    /// <summary>
    	   /// 요새 이름 라벨.
    	   /// </summary>
    UILabel labelFortressName;

    /// <summary>
    	   /// 진격하기 버튼 게임오브젝트.
    	   /// </summary>
    GameObject buttonGO;

    /// <summary>
    	   /// 확인 버튼 게임오브젝트.
    	   /// </summary>
    GameObject buttonConfirm;

    /// <summary>
    	   /// 요새 정보.
    	   /// </summary>
    public ref_area _refArea;

    /// <summary>
    	   /// 게임 오브젝트가 생성될 때 한번만 호출 되는 메소드.
    	   /// </summary>
    void Awake()
    {
        //1) 위젯 컴포넌트 연결.
        labelCardStoryTitle = transform.FindChild("labelCardStoryTitle").GetComponent<UILabel>();
        // The popup prefab must have children named exactly labelCardStoryTitle,
        // labelFortressName, buttonGO and buttonConfirm.
        labelFortressName = transform.FindChild("labelFortressName").GetComponent<UILabel>();
        buttonGO = transform.FindChild("buttonGO").gameObject;
        buttonConfirm = transform.FindChild("buttonConfirm").gameObject;

        //2) 각각의 버튼에 리스너 함수 연결.
        UIEventListener.Get(buttonGO).onClick = ClickGO;
        UIEventListener.Get(buttonConfirm).onClick = ClickConfirm;
    }
    
    /// <summary>
    	   /// 게임 오브젝트 생성 후, 한번만 호출되는 메소드.
    	   /// </summary>
    IEnumerator Start()
    {
        //1) 진격하기, 확인 버튼 위치 구분 배치 하기.
        buttonGO.SetActive(false);
        // With the advance button hidden, the confirm button moves down to (0, -90) and is the
        // only action left.
        buttonConfirm.transform.localPosition = new Vector3(0, -90, 0);

        //2) 카드 스토리 타이틀 텍스트 출력.
        labelCardStoryTitle.text = "[ " + _refArea.area_name + " ]";

        //3) 요새 이름 텍스트 출력.
        ref_fortress refFortress = InitGameManager.Ins.data_ref_fortress_list.Where(r => r.fortress_id == _refArea.fortress_id).SingleOrDefault();
        // If no fortress matches, the label keeps the text it has in the prefab.
        if (refFortress != null)
        {
            labelFortressName.text = refFortress.fortress_name;
        }
        // The half-second wait lets the popup be seen before auto-replay closes it.
        yield return new WaitForSeconds(0.5f);

        //4, 자동 재생 관련
        if (BattleDataManager.Ins.isAutoReplay > 0)
        {
            // The popup closes by itself during auto-replay, without any click.
            ClickConfirm(buttonConfirm);
        }
    }

    /// <summary>
    	   /// 진격하기 버튼 눌렀을 때 콜백 함수.
    	   /// </summary>
    void ClickGO(GameObject go)
    {
        // Disabling the collider keeps repeated taps from starting the flow twice.
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(CoClickGO(go));
    }

    IEnumerator CoClickGO(GameObject go)
    {
        // The button effect finishes before the area lookup and UI creation begin.
        yield return StartCoroutine(EffectManager.Ins.ClickButton(go));

        //1) 진격하기 클릭할 때 서브 스토리 있는지 체크.
        MissionAreaCtr missionAreaCtr = go.AddComponent<MissionAreaCtr>();
        // Single throws unless exactly one BASIC_STORY area with no quest exists for this
        // fortress.
        ref_area refArea = InitGameManager.Ins.data_ref_area_list.Where(r => r.fortress_id == _refArea.fortress_id).Where(r => r.quest_id == 0).Where(r => r.area_type == (int)STORY_TYPE.MAIN).Single();
        missionAreaCtr._areaInfo = refArea;
        missionAreaCtr.TopInfoAndStageInfoAnimation();
        //2) 스테이지 선택 UI 생성.
        yield return StartCoroutine(MissionDataManager.Ins.CreateAreaSelect(refArea));

        //3) 카드 스토리 팝업 삭제.
        Destroy(this.gameObject);
    }

    /// <summary>
    	   /// 확인 버튼 눌렀을 때 콜백 함수.
    	   /// </summary>
    void ClickConfirm(GameObject go)
    {
        // The effect coroutine runs on this popup, which is destroyed in the same frame, so the
        // effect stops along with the popup.
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        Destroy(this.gameObject);
    }
}
