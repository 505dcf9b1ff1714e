/*
 * Flies a single bullet from its spawn point to a jittered point on its target. The flight is a
 * 0.5 s EaseInExpo tween, and the bullet sprite fades in shortly after it starts. On arrival it
 * hides the sprite, shows the explosion and reports the hit to the target's BattleUnitCtr. It
 * destroys itself once the explosion object is gone or gameplay ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_A_O_221014 : MonoBehaviour {


    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    UISprite sprBullet;
    GameObject goExplo;
    void Awake()
    {
        goExplo = transform.FindChild("Sub2").gameObject;
        sprBullet = transform.FindChild("Sub1").GetComponent<UISprite>();
        // The bullet is hidden until its fade-in tween. The explosion stays hidden until arrival.
        sprBullet.alpha = 0;
        goExplo.SetActive(false);
    }

    IEnumerator Start()
    {
        while (attackObjectInfo == null)
        {
            yield return null;
        }

        if (attackObjectInfo.go_Target == null)
        {
            Destroy(gameObject);
            yield break;
        }
        //標的のオブジェクトから、わざとブレた目標位置を作る
        Vector3 rndPos = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.2f, 0.2f), 0);
        Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
        // The shared attack info keeps only the offset of the bullet that wrote last.
        attackObjectInfo.tfAttackRandPos = rndPos;
        //弾丸オブジェクトの方向をターゲットに合わせる
        sprBullet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Common.ContAngle(gameObject.transform.position, targetPos)));
        //目標位置に弾丸オブジェクトを飛ばす
        Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
        parms.Prop("position", targetPos);
        // EaseInExpo starts slowly and covers most of the distance near the end of the 0.5 s.
        parms.Ease(Holoville.HOTween.EaseType.EaseInExpo);
        Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(gameObject.transform, 0.5f, parms);
        //弾丸オブジェクトのアルファを100に設定する
        parms.NewProp("alpha", 1.0f);
        parms.Delay(0.04f);
        Holoville.HOTween.HOTween.To(sprBullet, 0.01f, parms);

        // Only the movement tween is awaited. The fade-in has finished long before.
        while (!tweener.isComplete)
        {
            yield return null;
        }
        //弾丸移動完了後の処理
        sprBullet.alpha = 0;
        goExplo.SetActive(true);

        //爆発完了後の処理
        if (attackObjectInfo.go_Target != null)
        {
            // The hit is reported after the explosion is shown, and only if the target still
            // exists.
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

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
