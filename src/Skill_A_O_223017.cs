/*
 * Plays a projectile hit. After checking that attackObjectInfo is set and the attacker exists and
 * is alive, the object unparents itself. It then tweens with HOTween over 0.1 s to the target's
 * position plus tfAttackRandPos. Next it shows its "Sub" explosion and applies the hit at once. It
 * stays until the explosion child is destroyed or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using Model;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_O_223017 : MonoBehaviour
{
    public AttackObjectInfo attackObjectInfo { get; set; }
    GameObject goExpo;


    void Awake()
    {
        goExpo = transform.FindChild("Sub").gameObject;
        goExpo.SetActive(false);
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

        if (attackObjectInfo.go_Attacker == null)
        {
            Destroy(gameObject);
            yield break;
        }

        if (attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
        {
            Destroy(gameObject);
            yield break;
        }

        #region 이펙트 이동
        // Detaching first makes localPosition the same as world position, so the tween can use the
        // world-space targetPos directly.
        transform.parent = null;
        // Takes a copy of the target's position at launch, so a target that moves is not followed.
        // For example, (1,2,0) plus an offset of (0.2,-0.1,0) gives an impact point of
        // (1.2,1.9,0).
        Vector3 targetPos = new Vector3(attackObjectInfo.go_Target.transform.position.x, attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z) + attackObjectInfo.tfAttackRandPos;
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", targetPos);
        Tweener tweener = HOTween.To(transform, 0.1f, parms);

        while (!tweener.isComplete)
        {
            yield return null;
        }
        #endregion


        goExpo.SetActive(true);
        // Damage lands when the explosion appears, not after it ends.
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
