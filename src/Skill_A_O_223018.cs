/*
 * A projectile hit with three children. After a 0.1 s HOTween move to the target position plus
 * tfAttackRandPos, it shows "Sub1" and waits 0.625 s. Then it shows "Sub2" and "Sub3" and applies
 * the hit. It stays until all three children are destroyed or the battle leaves GAMEPLAY, then
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using Model;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_O_223018 : MonoBehaviour
{
    public AttackObjectInfo attackObjectInfo { get; set; }
    /// <summary>
    /// These are the children "Sub1", "Sub2" and "Sub3", found in Awake and hidden until their
    /// step.
    /// </summary>
    GameObject goExpo;
    GameObject goEffect1;
    GameObject goEffect2;

    void Awake()
    {
        goExpo = transform.FindChild("Sub1").gameObject;
        goEffect1 = transform.FindChild("Sub2").gameObject;
        goEffect2 = transform.FindChild("Sub3").gameObject;
        goExpo.SetActive(false);
        goEffect1.SetActive(false);
        goEffect2.SetActive(false);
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
        // Unparented so the localPosition tween moves it in world space, to a copy of the target
        // position plus the random offset.
        transform.parent = null;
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
        // Delays the hit. Damage is applied 0.625 s after Sub1 appears, about 0.725 s after the
        // move started.
        yield return new WaitForSeconds(0.625f);

        goEffect1.SetActive(true);
        goEffect2.SetActive(true);
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        // Uses ||, so it keeps waiting while any one of the three children still exists.
        while (goExpo != null || goEffect1 != null || goEffect2 != null)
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
