/*
 * Fast strike skill that waits for attack data, giving up if the battle leaves gameplay first. It
 * detaches to the scene root and moves to the target in 0.1 seconds. It then shows its "Sub"
 * explosion, applies the attack immediately, and lingers until that child is destroyed or gameplay
 * ends.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class Skill_A_O_221095 : MonoBehaviour
{
    private GameObject goExplo;

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    void Awake()
    {
        goExplo = transform.FindChild("Sub").gameObject;
        goExplo.SetActive(false);
    }

    IEnumerator Start()
    {
        // The wait is abandoned if gameplay ends before attack data arrives, so the object is not
        // left polling forever.
        while (attackObjectInfo == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(gameObject);
                yield break;
            }

            yield return null;
        }

        var targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();

        // With no parent, localPosition equals world position, so tweening localPosition to the
        // target's world position below lands exactly on it.
        transform.parent = null;

        var targetPos = attackObjectInfo.go_Target.transform.position;

        var parms = new TweenParms();
        parms.Prop("localPosition", targetPos);

        var tweener = HOTween.To(transform, 0.1f, parms);

        while (tweener.isComplete == false)
            yield return null;

        goExplo.SetActive(true);

        targetBuc.AttackObjectReceived(attackObjectInfo);

        // Unity treats a destroyed object as null, so this ends when the child is destroyed or
        // gameplay stops.
        while (goExplo != null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
                break;

            yield return null;
        }

        Destroy(gameObject);
    }
}
