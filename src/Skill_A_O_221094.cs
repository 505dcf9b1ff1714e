/*
 * Projectile skill that waits for its attack data and moves under the battle UI root. It turns its
 * bullet particles toward the target and tweens linearly to the target's position over 0.3
 * seconds. On arrival it swaps the bullet for two explosion children and applies the attack at
 * once. It destroys itself when the second explosion's particles stop or the battle leaves
 * gameplay.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class Skill_A_O_221094 : MonoBehaviour
{
    private Transform tranUIRoot;

    private GameObject goExplo1;
    private GameObject goExplo2;
    private GameObject goBullet;
    private GameObject goEffect;

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    void Awake()
    {
        // This is looked up in Awake, so the battle manager must already exist when this object is
        // created.
        tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;

        goBullet = transform.FindChild("Sub1").gameObject;
        goEffect = transform.FindChild("Sub2").gameObject;
        goExplo1 = transform.FindChild("Sub3").gameObject;
        goExplo2 = transform.FindChild("Sub4").gameObject;

        goBullet.SetActive(false);
        goEffect.SetActive(false);
        goExplo1.SetActive(false);
        goExplo2.SetActive(false);
    }

    IEnumerator Start()
    {
        while (attackObjectInfo == null)
            yield return null;

        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
        {
            Destroy(gameObject);
            yield break;
        }

        var targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();

        transform.parent = tranUIRoot;

        // The position is sampled once, so the tween flies to where the target stood at launch,
        // not where it moves afterward.
        var targetPos = attackObjectInfo.go_Target.transform.position;
        var angle = Common.ContAngle2(transform.position, targetPos);
        // ContAngle2's result is treated as degrees; it is negated and converted to radians
        // because startRotation takes radians.
        goBullet.particleSystem.startRotation = -angle * Mathf.Deg2Rad;

        goBullet.SetActive(true);
        goEffect.SetActive(true);

        var parms = new TweenParms();
        parms.Prop("position", targetPos);
        parms.Ease(EaseType.Linear);

        var tweener = HOTween.To(transform, 0.3f, parms);

        while (tweener.isComplete == false)
            yield return null;

        goBullet.SetActive(false);
        goExplo1.SetActive(true);
        goExplo2.SetActive(true);

        // The attack is applied as the explosions start, not after they finish, so the hit lands
        // on impact.
        targetBuc.AttackObjectReceived(attackObjectInfo);

        // Only Sub4's particle system decides how long the object lives; Sub3 is destroyed with
        // the parent whether or not it has finished.
        while (goExplo2.particleSystem.isStopped == false)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
                break;

            yield return null;
        }

        Destroy(gameObject);
    }
}
