/*
 * Runs one attack effect as a coroutine. It waits until the attack info and its target have been
 * assigned, and gives up early if the battle leaves GAMEPLAY or the attacker is missing or dead.
 * It then turns two gunfire sprite sheets toward the target and spawns shot_cnt bullets at the
 * attacker, 0.12 s apart. Every bullet gets a Skill_A_O_221012 sharing the same attackObjectInfo.
 * Each frame it checks the bullet list and destroys itself once every bullet is gone or gameplay
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_A_221012 : MonoBehaviour {

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    /// <summary>
    /// Holds the bullets spawned by Start. An entry compares equal to null once its bullet has
    /// destroyed itself, and the final loop counts on this.
    /// </summary>
    public List<GameObject> go_bulletList = new List<GameObject>();
    HTSpriteSheet sprshGunfire1;
    HTSpriteSheet sprshGunfire2;

    private void Awake()
    {
        sprshGunfire1 = transform.FindChild("Sub1").GetComponent<HTSpriteSheet>();
        sprshGunfire2 = transform.FindChild("Sub2").GetComponent<HTSpriteSheet>();

        // Both gunfire effects start hidden, so they appear only when the firing loop activates
        // them.
        sprshGunfire1.gameObject.SetActive(false);
        sprshGunfire2.gameObject.SetActive(false);
    }

    IEnumerator Start()
    {

        // Waits here because the creator assigns the attack info and target after this component
        // exists. If gameplay ends first, the effect is discarded.
        while (attackObjectInfo == null || attackObjectInfo.go_Target == null)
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
        //攻撃方向の角度を取得
        float angle = Common.ContAngle(transform.position, attackObjectInfo.go_Target.transform.position);
        // The angle is added to the prefab's own rotation range rather than replacing it, so any
        // designed offset is kept. For example, a rotationStart of 10 with an angle of 45 becomes
        // 55.
        sprshGunfire1.rotationStart += angle;
        sprshGunfire1.rotationEnd += angle;
        sprshGunfire2.rotationStart += angle;
        sprshGunfire2.rotationEnd += angle;

        //弾数分の弾を直列的に待ち時間を置いて発射
        for (int i = 0; i < attackObjectInfo.shot_cnt; i++)
        {
            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221012) as GameObject;
            // The bullet is placed at the attacker's origin. The bullet script reparents it to
            // UIRoot before it flies.
            go.transform.parent = attackObjectInfo.go_Attacker.transform;
            go_bulletList.Add(go);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            // The first shot shows the Sub1 effect and later shots show Sub2. Neither is hidden
            // again here.
            if (i == 0)
            {
                sprshGunfire1.gameObject.SetActive(true);
            }
            else
            {
                sprshGunfire2.gameObject.SetActive(true);
            }
            Skill_A_O_221012 sao = go.AddComponent<Skill_A_O_221012>();
            // AddComponent has already run the bullet's Awake, but its Start comes later and waits
            // for this assignment.
            sao.attackObjectInfo = attackObjectInfo;
            // With 3 shots, bullets leave at 0, 0.12 and 0.24 s.
            yield return new WaitForSeconds(0.12f);
        }

        int cnt = 0;
        while (true)
        {

            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }

            // Counts the bullets already destroyed. If shot_cnt is 0, both counts are 0 and the
            // loop ends on its first pass.
            for (int i = 0; i < go_bulletList.Count; i++)//全ての弾が消えたらこのゲームオブジェクトも消える
            {
                GameObject goBullet = go_bulletList[i];
                if (null == goBullet)
                {
                    cnt++;
                }
            }
            if (cnt == go_bulletList.Count)
            {
                break;
            }
            // The count is cleared before the next frame so destroyed entries are not counted
            // twice.
            cnt = 0;
            yield return null;
        }
        Destroy(gameObject);
    }
}
