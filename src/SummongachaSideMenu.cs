/*
 * One entry of the summon side menu, configured for a single summon type. Awake caches child
 * objects and adds the entry to SummongachaDataManager's summongachaSideMenuList, so outside code
 * can call SideMenuDataUpdate when piece counts change. InitSideMemu shows the child for the type
 * and fills its label. Legend and hero show a piece count over a fixed target, and memory shows
 * whether any memory summon is possible. A click clears the highlight on every sibling, highlights
 * this entry and forwards to the matching GachaSceneManager method.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

using Model;

public class SummongachaSideMenu : MonoBehaviour
{
    private bool isReady = false;

    private SUMMONGACHA_TYPE summongachaType;

    private GachaSceneManager gachaSceneManager;

    private UISprite selectedSprite;
    private GameObject goLegend;
    private GameObject goHero;
    private GameObject goMemory;

    private UILabel summongachaEnableLabel;

    void Awake()
	{
        this.selectedSprite = this.transform.FindChild("SelectSprite").GetComponent<UISprite>();
        this.goLegend = this.transform.FindChild("Normal_Legend").gameObject;
        this.goHero = this.transform.FindChild("Normal_Hero").gameObject;
        this.goMemory = this.transform.FindChild("Memory").gameObject;
        this.summongachaEnableLabel = this.goMemory.transform.FindChild("BottomLabel").FindChild("Label").GetComponent<UILabel>();

        UIEventListener.Get(this.gameObject).onClick = ClickSideMenu;

        // The entry is registered in Awake, before InitSideMemu has set its type.
        SummongachaDataManager.Ins.summongachaSideMenuList.Add(this);
	}


    public void InitSideMemu(SUMMONGACHA_TYPE aSummongachaType, GachaSceneManager aGachaSceneManager)
    {
        this.summongachaType = aSummongachaType;
        this.gachaSceneManager = aGachaSceneManager;

        switch (aSummongachaType)
        {
            case SUMMONGACHA_TYPE.LEGEND:
                {
                    this.goLegend.SetActive(true);
                    
                    // Shows held legend pieces over 50, so 23 pieces reads "23/50"; the hero label
                    // uses 100 instead.
                    this.goLegend.transform.FindChild("Label").GetComponent<UILabel>().text = SummongachaDataManager.Ins.summongachaPlayerPiece.legend_piece_count + "/50";
                    // Only the legend entry starts highlighted; hero and memory start with the
                    // highlight hidden.
                    this.selectedSprite.alpha = 1f;
                }
                break;

            case SUMMONGACHA_TYPE.HERO:
                {
                    this.goHero.SetActive(true);
                    this.goHero.transform.FindChild("Label").GetComponent<UILabel>().text = SummongachaDataManager.Ins.summongachaPlayerPiece.hero_piece_count + "/100";
                    this.selectedSprite.alpha = 0f;
                }
                break;

            case SUMMONGACHA_TYPE.MEMORY:
                {
                    this.goMemory.SetActive(true);
                    this.selectedSprite.alpha = 0f;

                    List<player_summongachar_memory> memoryPieceList = SummongachaDataManager.Ins.summongachaPlayerMemoriPieceList;

                    // 회상 소환의 조건에 맞는 파편이 존재하는지 체크
                    bool enable = memoryPieceList.Exists(
                       x =>
                       {
                           // Single throws unless exactly one reference row has this piece_id, so
                           // a missing or duplicated row raises an exception here.
                           ref_summongacha_memory memoryRef =
                           InitGameManager.Ins.ref_summongacha_memory.Single(y => y.piece_id == x.piece_id);

                           // A piece qualifies when the held amount reaches the reference
                           // need_piece; for example, 8 held against 10 needed fails and 10
                           // passes. Exists returns false for an empty list.
                           if ( x.piece_amount >= memoryRef.need_piece )
                                return true;
                           else 
                                return false;
                       }
                    );

                    if ( enable == false )
                    {
                        this.summongachaEnableLabel.text = "소환 불가";
                        this.summongachaEnableLabel.color = Color.gray;
                    }
                    else
                    {
                        this.summongachaEnableLabel.text = "소환 가능";
                        this.summongachaEnableLabel.color = Color.yellow;
                    }
                }
                break;
        }
    }

    public void HighlightOff()
    {
        this.selectedSprite.alpha = 0f;
    }


    public void ClickSideMenu(GameObject goSideMenu)
    {
        goSideMenu.collider.enabled = false;
        
        StartCoroutine(EffectManager.Ins.ClickButton(goSideMenu));

        Transform parent = this.transform.parent;
        // Every child of the parent, this entry included, must carry a SummongachaSideMenu
        // component; otherwise GetComponent returns null and the call throws.
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject child = parent.GetChild(i).gameObject;
            child.GetComponent<SummongachaSideMenu>().HighlightOff();
        }

        // Set after the loop, so this entry ends up as the only highlighted sibling.
        this.selectedSprite.alpha = 1f;

        switch (this.summongachaType)
        {
            case SUMMONGACHA_TYPE.LEGEND:
                this.gachaSceneManager.ClickSideMenuSummongachaLegend();
                break;

            case SUMMONGACHA_TYPE.HERO:
                this.gachaSceneManager.ClickSideMenuSummongachaHero();
                break;

            case SUMMONGACHA_TYPE.MEMORY:
                this.gachaSceneManager.ClickSideMenuSummongachaMemory();
                break;
        }

        // The collider comes back within the same call, after the scene manager method has
        // returned.
        goSideMenu.collider.enabled = true;
    }

    // 사이드 메뉴의 데이터가 변경 했을 때 외부에서 해당 사이드 메뉴의 데이터 업데이트를 호출하기 위한 함수.
    public void SideMenuDataUpdate()
    {
        // Refreshes only the label for this entry's type; the highlight and the active children
        // stay as they are. The legend and hero targets and the memory check match those in
        // InitSideMemu, so both places must change together.
        switch (this.summongachaType)
        {
            case SUMMONGACHA_TYPE.HERO:
                {
                    this.goHero.transform.FindChild("Label").GetComponent<UILabel>().text = SummongachaDataManager.Ins.summongachaPlayerPiece.hero_piece_count + "/100";
                }
                break;

            case SUMMONGACHA_TYPE.LEGEND:
                {
                    this.goLegend.transform.FindChild("Label").GetComponent<UILabel>().text = SummongachaDataManager.Ins.summongachaPlayerPiece.legend_piece_count + "/50";
                }
                break;

            case SUMMONGACHA_TYPE.MEMORY:
                {
                    List<player_summongachar_memory> memoryPieceList = SummongachaDataManager.Ins.summongachaPlayerMemoriPieceList;

                    // 회상 소환의 조건에 맞는 파편이 존재하는지 체크
                    bool enable = memoryPieceList.Exists(
                       x =>
                       {
                           ref_summongacha_memory memoryRef =
                           InitGameManager.Ins.ref_summongacha_memory.Single(y => y.piece_id == x.piece_id);

                           if (x.piece_amount >= memoryRef.need_piece)
                               return true;
                           else
                               return false;
                       }
                    );

                    if (enable == false)
                    {
                        this.summongachaEnableLabel.text = "소환 불가";
                        this.summongachaEnableLabel.color = Color.gray;
                    }
                    else
                    {
                        this.summongachaEnableLabel.text = "소환 가능";
                        this.summongachaEnableLabel.color = Color.yellow;
                    }
                }
                break;
        }


    }
}
