/*
 * Plays a one-stage attack effect. After attackObjectInfo is set, it detaches and tweens to the
 * target in 0.1 seconds. It then shows Sub, reports the hit to the target's BattleUnitCtr, and
 * destroys itself once Sub is gone or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using Model;
using Holoville.HOTween;


public class Skill_A_O_221087 : MonoBehaviour
{
    public AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goExplo;

    void Awake()
    {
        goExplo = transform.FindChild( "Sub" ).gameObject;
        goExplo.SetActive(false);
    }

    IEnumerator Start()
    {
        // If the battle leaves GAMEPLAY before the attack data arrives, the object removes itself
        // without hitting anything.
        while (attackObjectInfo == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(gameObject);
                yield break;
            }
            yield return null;
        }

        
        BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
        transform.parent = null;
        Vector3 targetPos = attackObjectInfo.go_Target.transform.position;
        TweenParms parms = new TweenParms();
        parms.Prop( "localPosition", targetPos );

        Tweener tw = HOTween.To( transform, 0.1f, parms );
        while( tw.isComplete == false ) yield return null;

        goExplo.SetActive(true);
        targetBuc.AttackObjectReceived(attackObjectInfo);

        // This loops until Sub is destroyed, which Unity reports as null.
        while(goExplo != null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }
            yield return null;
        }
        Destroy(gameObject);
    }
}
