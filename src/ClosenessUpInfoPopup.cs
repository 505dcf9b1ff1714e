/*
 * Pops up the friend's card, name, level and closeness tier after a battle, then animates a
 * progress bar to the friend's position within that tier. Awake reads the friend data from
 * BattleDataManager and turns closeness into a 0..1 fraction. Start fills the widgets through
 * SetFrinedInfo, grows the bar, waits two seconds and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class ClosenessUpInfoPopup : MonoBehaviour
{
    const string JUST_MEET_SPRITE = "friendship_step_1";
    const string NOT_BAD = "friendship_step_2";
    const string GOOD = "friendship_step_3";
    const string TRUST = "friendship_step_4";
    const string SOUL_FRIEND = "friendship_step_5";

    Model.player_card friendCard { get; set; }

    Transform _tran;

    GameObject goIdentificationCard;
    UISprite closenessSprite;
    UIProgressBar closenessProgressBar;

    UILabel levelLabel;
    UILabel nameLabel;

    float closenessPoint;
    float progressBarValue;

    void Awake()
    {
        _tran = transform;

        goIdentificationCard = _tran.FindChild("IdentificationCard").FindChild("pf_CardMini").gameObject;
        nameLabel = _tran.FindChild("RankAndNickName").FindChild("NickNameLabel").GetComponent<UILabel>();
        levelLabel = _tran.FindChild("RankAndNickName").FindChild("RankLabel").FindChild("Count").GetComponent<UILabel>();
        closenessProgressBar = _tran.FindChild("ClosenessProgressBar").GetComponent<UIProgressBar>();
        closenessSprite = _tran.FindChild("Closeness").FindChild("ClosenessSprite").GetComponent<UISprite>();

        closenessProgressBar.value = 0f;

        friendCard = BattleDataManager.Ins.friendCard;

        // closeness + 1 is scaled to hundredths and clamped, so closeness 24 gives 0.25 and any
        // closeness from 99 up gives 1.
        closenessPoint = Mathf.Clamp01((BattleDataManager.Ins.friendInfo.closeness + 1) * 0.01f);
    }

    IEnumerator Start()
    {
        SetFrinedInfo();

        // tmp grows by elapsed seconds, so the bar fills at one unit per second and stops at
        // progressBarValue. A target of 0 ends the loop on the first frame.
        float tmp = 0f;
        while (true)
        {
            tmp += Time.deltaTime;
            closenessProgressBar.value = Mathf.Clamp(tmp, 0f, progressBarValue);

            if (progressBarValue <= tmp) break;

            yield return null;
        }

        yield return new WaitForSeconds(2f);

        Destroy(gameObject);
    }

    void SetFrinedInfo()
    {
        goIdentificationCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(friendCard);
        nameLabel.text = BattleDataManager.Ins.friendInfo.nick_name;
        levelLabel.text = BattleDataManager.Ins.friendInfo.player_level.ToString();

        // The tiers cover closeness+1 values of up to 10, 11-40, 41-70, 71-100 and above 100. The
        // first tier is scaled by 10 and each 30-point tier by 3.3333, so the bar spans the whole
        // tier.
        if ((BattleDataManager.Ins.friendInfo.closeness + 1) <= 10)
        {
            closenessSprite.spriteName = JUST_MEET_SPRITE;
            progressBarValue = closenessPoint * 10f;
        }
        else if ((BattleDataManager.Ins.friendInfo.closeness + 1) > 10 && (BattleDataManager.Ins.friendInfo.closeness + 1) <= 40)
        {
            closenessSprite.spriteName = NOT_BAD;
            // For closeness 24: (0.25 - 0.1) * 3.3333 ≈ 0.5, which is half of the second tier.
            progressBarValue = ((closenessPoint - 0.1f) * 3.3333f);
        }
        else if ((BattleDataManager.Ins.friendInfo.closeness + 1) > 40 && (BattleDataManager.Ins.friendInfo.closeness + 1) <= 70)
        {
            closenessSprite.spriteName = GOOD;
            progressBarValue = ((closenessPoint - 0.4f) * 3.3333f);
        }
        else if ((BattleDataManager.Ins.friendInfo.closeness + 1) > 70 && (BattleDataManager.Ins.friendInfo.closeness + 1) <= 100)
        {
            closenessSprite.spriteName = TRUST;
            progressBarValue = ((closenessPoint - 0.7f) * 3.3333f);
        }
        else if ((BattleDataManager.Ins.friendInfo.closeness + 1) > 100)
        {
            closenessSprite.spriteName = SOUL_FRIEND;
            progressBarValue = 1f;
        }
    }
}
