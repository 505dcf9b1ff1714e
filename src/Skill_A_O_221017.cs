/*
 * Drives one bullet of the three-lane volley. It waits for isReady, then flies in a straight line
 * to a point jittered around either its target or an empty slot position. It then shows an
 * explosion and, when it has a live target, reports the hit. The object destroys itself after the
 * explosion child is gone or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_A_O_221017 : MonoBehaviour
{
    #region Declaration, Propert
    public bool isReady { get; set; }
    public Model.AttackObjectInfo attackObjectInfo { get; set; }
    /// <summary>
    /// Landing point used when attackObjectInfo is null.
    /// </summary>
    public Vector3 voidTargetPos { get; set; }

    UISprite sprBullet;
    GameObject goExplo;
	#endregion

	#region Unity Functions
	void Awake()
    {
        isReady = false;
        sprBullet = transform.FindChild("Sub1").GetComponent<UISprite>();
        goExplo = transform.FindChild("Sub2").gameObject;

        // The bullet stays invisible until its flight starts.
        sprBullet.alpha = 0;
        goExplo.SetActive(false);
    }
	
	IEnumerator Start()
    {
        while (isReady == false)
        {
	        yield return null;
        }
        // The battle state is checked only once, after isReady; a bullet readied outside GAMEPLAY
        // is removed without firing.
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
        {
	        Destroy(gameObject);
	        yield break;
        }

        if(attackObjectInfo != null)
        {
	        // Offset of up to 0.1 on x and 0.2 on y in world units. It is also stored on the
	        // attack info as tfAttackRandPos before the info is passed on with the hit.
	        Vector3 rndPos = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.2f, 0.2f), 0);
	        if (attackObjectInfo.go_Target == null)
	        {
		        Destroy(gameObject);
		        yield break;
	        }
	        // The target point is captured at launch, so the tween does not follow a target that
	        // moves during the 0.5 s flight.
	        Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
	        attackObjectInfo.tfAttackRandPos = rndPos;

	        sprBullet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Common.ContAngle2(gameObject.transform.position, targetPos)));
	        TweenParms parms = new TweenParms();
	        parms.Prop("position", targetPos);
	        parms.Ease(EaseType.Linear);
	        Tweener tweener = HOTween.To(gameObject.transform, 0.5f, parms);
	        sprBullet.alpha = 1;

	        while (tweener.isComplete == false)
            {
                yield return null;
            }
            sprBullet.alpha = 0;
            goExplo.SetActive(true);
            // Checked again because the target can be destroyed during the flight.
            if (attackObjectInfo.go_Target != null)
            {
                attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
            }
	    }
	    else
	    {
	    	Vector3 rndPos = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.2f, 0.2f), 0);
	        Vector3 targetPos = voidTargetPos + rndPos;

	        sprBullet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Common.ContAngle2(gameObject.transform.position, targetPos)));
	        TweenParms parms = new TweenParms();
	        parms.Prop("position", targetPos);
	        parms.Ease(EaseType.Linear);
	        Tweener tweener = HOTween.To(gameObject.transform, 0.5f, parms);
	        sprBullet.alpha = 1;

	        while (tweener.isComplete == false)
            {
                yield return null;
            }
            sprBullet.alpha = 0;
            goExplo.SetActive(true);
	    }

        while (goExplo != null)
        {
	        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
	        {
		        break;
	        }
	        yield return null;
        }

        Destroy(gameObject);
    }
	#endregion
}
