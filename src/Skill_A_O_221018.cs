/*
 * Plays a staged hit effect on one target: a white flash with Sequence1, then the hit and a camera
 * shake with Sequence2 0.3 s later, then Sequence3 0.2 s after that. The object destroys itself
 * once both sprite-sheet children of Sequence3 have been destroyed. Sequence0 is hidden in Awake
 * and not shown again here.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_A_O_221018 : MonoBehaviour
{
	#region Declaration, Property
	public Model.AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goSequence0;
    GameObject goSequence1;
    GameObject goSequence2;
    GameObject goSequence3;
    HTSpriteSheet seq3Sub1;
    HTSpriteSheet seq3Sub2;
    GameObject goSeq3Sub1;
    GameObject goSeq3Sub2;

    UISprite sprWhiteOut;
	#endregion

	#region Unity Function
	void Awake()
    {
        goSequence0 = transform.FindChild("Sequence0").gameObject;
        goSequence1 = transform.FindChild("Sequence1").gameObject;
        goSequence2 = transform.FindChild("Sequence2").gameObject;
        goSequence3 = transform.FindChild("Sequence3").gameObject;

        seq3Sub1 = goSequence3.transform.FindChild("Sub1").GetComponent<HTSpriteSheet>();
        seq3Sub2 = goSequence3.transform.FindChild("Sub2").GetComponent<HTSpriteSheet>();
        // The white-out sprite is looked up in the scene under an object named GameCamera, not
        // under this effect.
        sprWhiteOut = GameObject.Find("GameCamera").transform.FindChild("WhiteOut").FindChild("Sprite").GetComponent<UISprite>();
        goSeq3Sub1 = seq3Sub1.gameObject;
        goSeq3Sub2 = seq3Sub2.gameObject;

        goSequence0.SetActive(false);
        goSequence1.SetActive(false);
        goSequence2.SetActive(false);
        goSequence3.SetActive(false);
    }
	
	IEnumerator Start()
    {
        // Waits one frame before reading attackObjectInfo.
        yield return null;

        goSequence1.SetActive(true);

        sprWhiteOut.alpha = 1;
        TweenParms parms = new TweenParms();
        parms.Prop("alpha", 0f);
        // Fades the flash from full white to clear in 0.15 s.
        HOTween.To(sprWhiteOut, 0.15f, parms);

        yield return new WaitForSeconds(0.3f);

        goSequence2.SetActive(true);

        // 타격
        BattleUnitCtr buc = attackObjectInfo.go_Target != null ? attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>() : null;
        if (buc != null)
        {
            buc.AttackObjectReceived(attackObjectInfo);
        }
        BattleDataManager.Ins.battleManager.shakeCamera.DoShake(0.02f);

        yield return new WaitForSeconds(0.2f);

        goSequence3.SetActive(true);

        // Ends only when both children are gone, which Unity's null comparison reports for
        // destroyed objects.
        while (goSeq3Sub1 != null || goSeq3Sub2 != null)
        {
            yield return null;
        }

        Destroy(gameObject);
    }
	#endregion
}
