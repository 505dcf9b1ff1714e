/*
 * Moves to the target and hits it. Once attackObjectInfo is set, it unparents itself and tweens
 * over 0.1 s to the target's exact position, with no random offset. It then shows its "Expo" child
 * and applies the hit. It stays until that child is destroyed or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using Model;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_O_223021 : MonoBehaviour
{
    public AttackObjectInfo attackObjectInfo { get; set; }
    GameObject goExpo;


    void Awake()
    {
        goExpo = transform.FindChild("Expo").gameObject;
        goExpo.SetActive(false);
    }

    IEnumerator Start()
    {
        // If the battle leaves GAMEPLAY before the info arrives, the effect is destroyed without
        // hitting.
        while (attackObjectInfo == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(gameObject);
                yield break;
            }
            yield return null;
        }

        #region 이펙트 이동
        // With no parent, localPosition is world position, which matches the world-space targetPos
        // used by the tween.
        transform.parent = null;
        // The target position is read once, so a target that moves during the 0.1 s tween is not
        // followed.
        Vector3 targetPos = attackObjectInfo.go_Target.transform.position;
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", targetPos);
        Tweener tweener = HOTween.To(transform, 0.1f, parms);

        while (!tweener.isComplete)
        {
            yield return null;
        }
        #endregion


        goExpo.SetActive(true);
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        while (goExpo != null)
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
