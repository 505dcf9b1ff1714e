/*
 * Shows a leader skill icon only once its data has been supplied. Awake hides the sprite, and Init
 * stores the record and raises the ready flag. The Start coroutine checks that flag once per
 * frame, then makes the sprite visible and names it from the record's icon_id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Model;

public class LeaderSkillIconViewCtr : MonoBehaviour {

    private bool isReady;
    private ref_leaderskill leaderSkillInfo;
    UISprite iconSprite;

	void Awake () {
        iconSprite = transform.FindChild("SprLeaderSkill").GetComponent<UISprite>();
        iconSprite.alpha = 0;
	}

    IEnumerator Start()
    {
        while (!isReady)
            yield return null;

        iconSprite.alpha = 1;
        iconSprite.spriteName = leaderSkillInfo.icon_id.ToString();
    }

    public void Init(ref_leaderskill aLeaderSkill)
    {
        leaderSkillInfo = aLeaderSkill;
        isReady = true;
        
    }

    
}
