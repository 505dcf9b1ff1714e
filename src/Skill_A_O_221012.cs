/*
 * Flies a single bullet to a point near its target and applies the hit. It waits for the attack
 * info and destroys itself if there is no target. It detaches to UIRoot, aims the bullet sprite
 * and particles at a jittered target point, and tweens there linearly in 0.15 s. On arrival it
 * hides the bullet, shows the explosion, reports the hit to the target's BattleUnitCtr and shakes
 * the camera. It destroys itself once the explosion object is gone or gameplay ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_A_O_221012 : MonoBehaviour {


    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    UISprite sprBullet;
    GameObject goExplo;

    ParticleSystem parEffect;

    Transform tranUIRoot;

    private void Awake()
    {
        // Finds the root by name, so an active object named UIRoot must exist when this bullet is
        // created.
        tranUIRoot = GameObject.Find("UIRoot").transform;
        goExplo = transform.FindChild("Expo").gameObject;
        sprBullet = transform.FindChild("Bullet").GetComponent<UISprite>();
        parEffect = transform.FindChild("BulletEffect").GetComponent<ParticleSystem>();
        // The bullet is invisible until its flight starts. The explosion stays hidden until
        // arrival.
        sprBullet.alpha = 0;
        goExplo.SetActive(false);
    }

    IEnumerator Start()
    {
        while (attackObjectInfo == null)
        {
            yield return null;
        }

        if (attackObjectInfo.go_Target == null )
        {
            Destroy(gameObject);
            yield break;
        }

        // Setting the parent keeps the world position, so the bullet stays where it spawned but no
        // longer moves with the attacker.
        transform.parent = tranUIRoot;
        //標的のオブジェクトから、わざとブレた目標位置を作る
        Vector3 rndPos = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.2f, 0.2f), 0);
        Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
        //攻撃方向の角度を取得
        float angle = Common.ContAngle(gameObject.transform.position, targetPos);
        // The spawner passes one info object to every bullet. This write replaces any offset an
        // earlier bullet stored.
        attackObjectInfo.tfAttackRandPos = rndPos;
        //弾丸オブジェクトの方向を調整する
        sprBullet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
        //エフェクトの方向を調整する
        parEffect.startRotation = Mathf.Deg2Rad * (365 - angle);
        //目標位置に弾丸オブジェクトを飛ばす
        Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
        parms.Prop("position", targetPos);
        parms.Ease(Holoville.HOTween.EaseType.Linear);
        Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(gameObject.transform, 0.15f, parms);
        //弾丸オブジェクトのアルファを100に設定する
        sprBullet.alpha = 1;

        while (!tweener.isComplete)
        {
            yield return null;
        }
        //弾丸移動完了後の処理
        parEffect.enableEmission = false;
        sprBullet.alpha = 0;
        goExplo.SetActive(true);

        //爆発完了後の処理
        if (attackObjectInfo.go_Target != null)
        {
            // The target is checked again because it may have been destroyed during the flight.
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }
        BattleDataManager.Ins.battleManager.shakeCamera.DoShakeFor221017();

        // The loop ends when the explosion object has been destroyed.
        while (goExplo != null)//爆発が消えたら自分のオブジェクトも消す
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
