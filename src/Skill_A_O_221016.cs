/*
 * Flies a single bullet from the shooter to its target and applies the hit. It waits for the
 * attack info and detaches to the battle's UI root. It destroys itself if there is no target;
 * otherwise it turns the bullet sprite toward the target and tweens linearly to the target's
 * current position in 0.2 s. On arrival it hides the sprite, reports the hit and shows the
 * explosion at a random offset. It destroys itself once the explosion object is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_A_O_221016 : MonoBehaviour {

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    UISprite sprBullet;
    GameObject goExplo;

    Transform tranUIRoot;

    void Awake()
    {
        // Reads the root through the battle manager when the bullet is created, so that manager
        // chain must already be set.
        tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
        sprBullet = transform.FindChild("Bullet").GetComponent<UISprite>();
        goExplo = transform.FindChild("Explo").gameObject;
        sprBullet.alpha = 0;
        goExplo.SetActive(false);
    }

    IEnumerator Start()
    {
        while (attackObjectInfo == null)
        {
            yield return null;
        }

        // Setting the parent keeps the world position, so the bullet leaves from the point where
        // the shooter spawned it.
        transform.parent = tranUIRoot;

        //弾丸オブジェクトの方向をターゲットに合わせる
        if (attackObjectInfo.go_Target == null)
        {
            Destroy(gameObject);
            yield break;
        }
        float angle = Common.ContAngle2(transform.position, attackObjectInfo.go_Target.transform.position);
        // This offset moves only the explosion after arrival. The bullet itself flies to the
        // target's exact position.
        Vector3 rndPos = new Vector3(Random.Range(-100.0f, 100.0f), Random.Range(-100.0f, 100.0f), 0);
        sprBullet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
        //目標位置に弾丸オブジェクトを飛ばす
        Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("position", attackObjectInfo.go_Target.transform.position).Ease(Holoville.HOTween.EaseType.Linear));
        //弾丸オブジェクトのアルファを100に設定する
        sprBullet.alpha = 1;

        while (!tweener.isComplete)
        {
            yield return null;
        }
        //弾丸移動完了後の処理
        sprBullet.alpha = 0;
        // The hit is reported before the explosion appears, and only if the target still exists.
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }
        // The offset is added to the explosion's local position. Each axis is shifted by up to 100
        // units in local space.
        goExplo.transform.localPosition += rndPos;
        goExplo.SetActive(true);

        // The only exit is the explosion object being destroyed; the battle state is not checked
        // here.
        while (goExplo != null)
        {
            yield return null;
        }
        Destroy(gameObject);
    }
}
