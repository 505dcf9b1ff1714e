using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardCollectionCardBox_Ctr : MonoBehaviour
{
    private Model.ref_cardCollection_Card collection_Card;

    private UILabel cardName_Label;
    private UILabel collect_Label;
    private GameObject reward_Button;
    private UILabel rewardNum_Label;
    private GameObject completeSpr;

    private GameObject[] pf_CardMini = new GameObject[5];
    private CardMiniInfoCtr[] pf_CardMini_Ctr = new CardMiniInfoCtr[5];

    void Awake()
    {
        cardName_Label = transform.FindChild("CardName_Label").GetComponent<UILabel>();
        collect_Label = transform.FindChild("Collect_Label").GetComponent<UILabel>();
        for (int i = 1; i <= 4; i++)
        {
            pf_CardMini[i] = transform.FindChild("pf_CardMini" + i).gameObject;
            pf_CardMini_Ctr[i] = pf_CardMini[i].AddComponent<CardMiniInfoCtr>();
            UIEventListener.Get(pf_CardMini[i]).onClick = Click_pfCard;
        }

        reward_Button = transform.FindChild("Reward_Button").gameObject;
        UIEventListener.Get(reward_Button).onClick = Click_RewardButton;

        rewardNum_Label = reward_Button.transform.FindChild("RewardNum_Label").GetComponent<UILabel>();
        completeSpr = reward_Button.transform.FindChild("Complete_Spr").gameObject;
    }

    public void Init_CardBox(Model.ref_cardCollection_Card _collection_Card)
    {
        collection_Card = _collection_Card;

        int card_Count = 0;
        int current_Card_Count = 0;
        reward_Button.GetComponent<UISprite>().spriteName = collection_Card.reward.ToString();
        rewardNum_Label.text = "x" + collection_Card.reward_count;
        cardName_Label.text = collection_Card.name;
        for (int i = 1; i <= 4; i++)
        {
            //카드가 0 이면 창 비활성화
            if (collection_Card.card[i].card_id == 0)
            {
                pf_CardMini[i].SetActive(false);
            }
            else
            {
                pf_CardMini[i].SetActive(true);
                pf_CardMini_Ctr[i].UpdateCardInfoforRefCard(InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == collection_Card.card[i].card_id).Single());
                card_Count++;

            }

            //보유하지 않은 경우
            if (collection_Card.card[i].get_card == false)
            {
                //검은판 켜짐
                pf_CardMini[i].transform.FindChild("Black_Spr").gameObject.SetActive(true);
            }
            //보유한 경우
            else if (collection_Card.card[i].get_card == true)
            {
                //검은 판 끄짐
                pf_CardMini[i].transform.FindChild("Black_Spr").gameObject.SetActive(false);
                current_Card_Count++;
            }
        }

        //획득 Label
        collect_Label.text = "달성 " + "[06FF00]" + current_Card_Count + "[FFFFFF]/" + card_Count;

        //모든 카드를 획득시
        if (card_Count == current_Card_Count)
        {
            reward_Button.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
            if (CardCollectionDataManager.Ins.CardClear_List.Exists(r => r == collection_Card.quest_id))
            {
                reward_Button.collider.enabled = false;
                completeSpr.SetActive(true);
            }
            else
            {
                reward_Button.collider.enabled = true;
                completeSpr.SetActive(false);
            }
        }
        else
        {
            reward_Button.collider.enabled = false;
            reward_Button.GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);
            completeSpr.SetActive(false);
        }
    }

    private void Click_RewardButton(GameObject go)
    {
#if UNITY_EDITOR
        Debug.Log("카드 도감 보상수령");
#endif
        go.collider.enabled = false;

        SceneManager.Ins.WaitSpr_On_Off(true);
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        if (129999 < collection_Card.reward)
        {
            StartCoroutine(EffectManager.Ins.ClickButton(go));
        }
        StartCoroutine(Co_Click_RewardButton(go));
       
    }

    private IEnumerator Co_Click_RewardButton(GameObject go)
    {
        yield return StartCoroutine(SceneManager.Ins.VerifyNetworkState());

        int reconnect_Count = 0;

        System.DateTime sendTime = System.DateTime.UtcNow;
        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
        string encrypt_quest_id = Common.EncryptString_AES(collection_Card.quest_id.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/CardCollection/Set_CardCollection_CardClear.aspx";
#if UNITY_EDITOR
        Debug.Log(send_url);
#endif
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("send_time", encryptTime);
        wwwForm.AddField("player_uid", encrypt_player_uid);
        wwwForm.AddField("quest_id", encrypt_quest_id);

        WWW www = null;

        while (reconnect_Count < 3)
        {
            www = new WWW(send_url, wwwForm);
            yield return www;

            //통신 에러 발생
            if (www.error != null)
            {
                //3초 대기 후
                yield return new WaitForSeconds(3);

                //재접속 횟수 늘림
                reconnect_Count++;
                print("reconnect_Count : " + reconnect_Count);
                //재접속 횟수가 3회가 된다면 재접속 실패
                if (3 <= reconnect_Count)
                {
                    SceneManager.Ins.WaitSpr_On_Off(false);
                    go.collider.enabled = true;
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
                    yield break;
                }
            }
            else
            {
                break;
            }
        }

        string serializeString = Common.Base64Decode(www.text);
#if UNITY_EDITOR
        Debug.Log("@@@ serializeString : " + serializeString);
#endif
        var reader = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        IList data1 = (IList)reader["data1"];

        IDictionary data = data1[0] as IDictionary;
        int error_type = System.Convert.ToInt32(data["rt"].ToString());

        //에러 확인
        switch (error_type)
        {
                //정상
            case 0:
                {
                    CardCollectionDataManager.Ins.CardClear_List.Add(collection_Card.quest_id);
                }
                break;

                //보유하지 않은 카드
            case 1:
                {
                    SceneManager.Ins.WaitSpr_On_Off(false);
                    go.collider.enabled = true;
                    PopUpManager.Instance.displayerPopupForChatting_ReadyToTouch(Message.Ins.NO_COLLECT_CARD, null);
                    yield break;
                }

                //카운터 소유하지 않음
            case 2:
                {
                    SceneManager.Ins.WaitSpr_On_Off(false);
                    go.collider.enabled = true;
                    PopUpManager.Instance.displayerPopupForChatting_ReadyToTouch(Message.Ins.NO_RESIST_CARD_IN_COLLECTION, null);
                    yield break;
                }

                //이미 보상 수령
            case 3:
                {
                    SceneManager.Ins.WaitSpr_On_Off(false);
                    go.collider.enabled = true;
                    PopUpManager.Instance.displayerPopupForChatting_ReadyToTouch(Message.Ins.ALREADY_RECEIVE_REWARD, null);
                    yield break;
                }
                

        }

        SceneManager.Ins.WaitSpr_On_Off(false);

        //보상얻기 팝업 소환
        GameObject PF_RewardGet = Instantiate(PrefabManager.Ins.PF_RewardGet) as GameObject;
        PF_RewardGet.transform.parent = SceneManager.Ins.topPanel.transform;
        PF_RewardGet.transform.localPosition = Vector3.zero;
        PF_RewardGet.transform.localScale = Vector3.one;
        PF_RewardGet.AddComponent<RewardGetCtr>().refcollection_Card = collection_Card;
        PF_RewardGet.GetComponent<RewardGetCtr>().getType = "cardCollection_Card";

        Init_CardBox(collection_Card);

        CardCollectionDataManager.Ins.CollectionRewardReceiveAble_Check();

        transform.parent.parent.parent.GetComponent<CardCollectionPopup_Ctr>().Init_CompleteCollectionButton_Label();
    }

    private void Click_pfCard(GameObject go)
    {
#if UNITY_EDITOR
        Debug.Log("카드 팝업");
#endif
        go.collider.enabled = false;

        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        //카드 팝업 생성
        GameObject pop = Instantiate(PrefabManager.Ins.PF_CardCollectionCardInfo_Popup) as GameObject;
        pop.transform.parent = SceneManager.Ins.topPanel.transform;
        pop.transform.localPosition = new Vector3(0, 0, 0);
        pop.transform.localScale = Vector3.one;
        pop.AddComponent<CardCollectionCardInfoPopup_Ctr>();

        //카드 정보 찾기
        Model.ref_card refCard = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == go.GetComponent<CardMiniInfoCtr>()._refCardInfo.card_id).Single();

        //카드 정보 세팅
        pop.GetComponent<CardCollectionCardInfoPopup_Ctr>().Init_CardInfoPopup(refCard);
        go.collider.enabled = true;
    }
}
