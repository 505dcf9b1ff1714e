/*
 * Fires a volley at up to several targets from one attacker. It waits for the list of per-target
 * attack infos and checks the first entry's attacker for being missing or dead. It then spawns two
 * bullets per entry, 0.2 s apart, as children of this object, choosing each bullet's target
 * through a switch on the number of entries. Once no bullet in the list remains, or gameplay ends,
 * it destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill_A_221014 : MonoBehaviour {

    /// <summary>
    /// One entry per target. Only the first entry's attacker is checked, and it stands for the
    /// whole volley.
    /// </summary>
    public List<Model.AttackObjectInfo> attackObjectInfoList { get; set; }

    IEnumerator Start()
    {
        while (attackObjectInfoList == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(gameObject);
                yield break;
            }
            yield return null;
        }
        // Expects at least one entry in the list.
        if (attackObjectInfoList[0].go_Attacker == null)
        {
            Destroy(gameObject);
            yield break;
        }
        if (attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
        {
            Destroy(gameObject);
            yield break;
        }

        List<GameObject> go_bulletList = new List<GameObject>();

        int tagetNumber = attackObjectInfoList.Count;
        int cnt = 0;
        // Spawns twice as many bullets as targets; for example, 3 targets give 6 bullets over
        // about 1.2 s.
        while (cnt < tagetNumber * 2)
        {
            int targetIndex = 0;
            //targetIndexを順番番号からtargetの順番番号に変換する
            switch(tagetNumber)
            {
                case 1:
                    targetIndex = 0;break;
                case 2:
                    if (cnt % 2 == 0)
                    {
                        targetIndex = 0; break;
                    }
                    targetIndex = 1; break;
                case 3:
                    targetIndex = cnt % 3; break;

            }
           
            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221014) as GameObject;
            // Bullets start at this object's origin and fly from there.
            go.transform.parent = transform;
            go_bulletList.Add(go);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            Skill_A_O_221014 sao = go.AddComponent<Skill_A_O_221014>();
            // Each bullet receives the attack info of the target it was given.
            sao.attackObjectInfo = attackObjectInfoList[targetIndex];
            go_bulletList.Add(go);
            yield return new WaitForSeconds(0.2f);
            cnt ++;
        }

        int remainBullet = 0;
        while (true)
        {

            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }
            
            // remainBullet counts entries that are already destroyed. When it equals the list
            // count, no bullet is left.
            for (int i = 0; i < go_bulletList.Count; i++)
            {
                GameObject goBullet = go_bulletList[i];
                if (null == goBullet)
                {
                    remainBullet++;
                }
            }

            if (remainBullet == go_bulletList.Count)
            {
                break;
            }
            // The count is cleared before the next frame so each pass counts from zero.
            remainBullet = 0;
            yield return null;
        }
        Destroy(gameObject);
    }
}
