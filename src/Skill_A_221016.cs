/*
 * Shows a shooter sprite that fades in while this object slides into place, then fires shot_cnt
 * Skill_A_O_221016 bullets from it, 0.05 s apart. It waits for the attack info and gives up if
 * gameplay ends or the attacker is missing or dead. The shooter sprite is turned toward the
 * target. Once every bullet is gone or gameplay ends, the sprite fades out over 0.5 s and the
 * object destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_A_221016 : MonoBehaviour {
    //照準対象を中心に向かって飛んできて当たる

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    UISprite sprShooter;

    void Awake()
    {
        sprShooter = transform.FindChild("Shooter").GetComponent<UISprite>();
        // The sprite starts invisible, so the Start fade-in is the first time it shows.
        sprShooter.alpha = 0;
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

        //角度を設定
        float angle = Common.ContAngle2(transform.position, attackObjectInfo.go_Target.transform.position);
        // Only the shooter sprite is turned. This object and the bullets spawned under it keep
        // their own rotation.
        sprShooter.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, angle)); //アングルオブジェクトの角度を調整する

        //アルファ上昇+弾が拡散する
        Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(sprShooter, 0.5f, new Holoville.HOTween.TweenParms().Prop("alpha", 1f));
        // From runs backward. The object starts at 130 × the unit direction from target to this
        // object, in parent space, and eases back to its placed localPosition over 0.5 s.
        Holoville.HOTween.HOTween.From(transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", (transform.position - attackObjectInfo.go_Target.transform.position).normalized * 130.0f));

        // Only the fade-in is awaited. It has the same 0.5 s length, so both tweens finish
        // together.
        while (!tweener.isComplete)
        {
            yield return null;
        }

        // Not awaited. Over 0.5 s the object moves to 30 × the direction, recomputed from the
        // current positions, while the bullets are being spawned.
        Holoville.HOTween.HOTween.To(transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", (transform.position - attackObjectInfo.go_Target.transform.position).normalized * 30.0f)
   .Ease(Holoville.HOTween.EaseType.EaseOutQuint));

        List<GameObject> goBulletList = new List<GameObject>();
        for (int i = 0; i < attackObjectInfo.shot_cnt; i++)
        {
            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221016) as GameObject;
            // Bullets start at this object's current position, which is still moving. Their own
            // script reparents them before they fly.
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            Skill_A_O_221016 skillAO = go.AddComponent<Skill_A_O_221016>();
            skillAO.attackObjectInfo = attackObjectInfo;
            goBulletList.Add(go);
            // With 5 shots, bullets leave over 0.2 s, within the 0.5 s move.
            yield return new WaitForSeconds(0.05f);
        }
        while (true)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }
            // Counts destroyed bullets from zero each frame. With shot_cnt 0, the wait ends at
            // once.
            int cnt = 0;
            for (int i = 0; i < goBulletList.Count; i++)
            {
                GameObject goBullet = goBulletList[i];
                if (goBullet == null)
                {
                    cnt++;
                }
            }

            if (cnt == goBulletList.Count)
            {
                break;
            }
            yield return null;
        }

        //アルファ下降
        tweener = Holoville.HOTween.HOTween.To(sprShooter, 0.5f, new Holoville.HOTween.TweenParms().Prop("alpha", 0f));
        while (!tweener.isComplete)
        {
            yield return null;
        }

        Destroy(gameObject);
    }
}
