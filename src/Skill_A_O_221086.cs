/*
 * Plays a two-stage attack effect. Once attackObjectInfo is set from outside, it flies to the
 * target plus a random offset and shows Ready until that child is destroyed. It then shows Expo,
 * reports the hit to the target, and destroys itself when Expo is gone or the battle leaves
 * GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using Model;
using Holoville.HOTween;

public class Skill_A_O_221086 : MonoBehaviour
{
    public AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goExpo;
    GameObject goReady;

    void Awake()
    {
        // Both children start hidden so nothing shows before the coroutine moves the object into
        // place.
        goReady = transform.FindChild( "Ready" ).gameObject;
        goExpo = transform.FindChild("Expo").gameObject;
        goExpo.SetActive(false);
        goReady.SetActive(false);
    }

    IEnumerator Start()
    {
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
        // Detaching first means the tweened localPosition is the same as the world position.
        transform.parent = null;
        Vector3 targetPos = new Vector3( attackObjectInfo.go_Target.transform.position.x, attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z) + attackObjectInfo.tfAttackRandPos;
        TweenParms parms = new TweenParms();
        parms.Prop( "localPosition", targetPos );

        Tweener tw = HOTween.To( transform, 0.1f, parms );
        while( tw.isComplete == false ) yield return null;

        goReady.SetActive(true);

        // Unity reports destroyed objects as null, so this waits until Ready has been destroyed.
        while(goReady != null)
        {
            yield return null;
        }

        goExpo.SetActive(true);
        targetBuc.AttackObjectReceived(attackObjectInfo);

        while(goExpo != null)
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
