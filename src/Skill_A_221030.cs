/*
 * Spawns one Skill_A_O_221030 projectile under this object for each entry in attackObjectInfoList,
 * 0.05s apart. It destroys itself once every projectile has been destroyed. The final wait loop
 * does not check battle state, so it only ends when all projectiles are gone.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween ;
using System.Collections.Generic ;
using Model ;

public class Skill_A_221030 : MonoBehaviour
{
    #region INTERFACE
    public List<AttackObjectInfo> attackObjectInfoList { get; set; }
    #endregion

    #region COMPONENT

    #endregion

    #region MEMBER
    #endregion


    #region MONO

    IEnumerator Start()
    {

        // Start waits for the list to be set, and gives up if the battle leaves GAMEPLAY first.
        while (null == attackObjectInfoList)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(this.gameObject);
                yield break;
            }

            yield return null;
        }

        // Only the first entry's attacker is checked. A missing or dead attacker cancels every
        // projectile.
        if (null == attackObjectInfoList[0].go_Attacker)
        {
            Destroy(this.gameObject);
            yield break;
        }
        if (attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
        {
            Destroy(this.gameObject);
            yield break;
        }

        List<GameObject> attackList = new List<GameObject>();
        for (int cnt = 0; cnt < attackObjectInfoList.Count; cnt++)
        {
            AttackObjectInfo aoi = attackObjectInfoList[cnt];
            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221030) as GameObject;
            go.transform.parent = this.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
             Skill_A_O_221030 sa =  go.AddComponent<Skill_A_O_221030>();
             sa.attackObjectInfo = aoi;
             attackList.Add(go);
            yield return new WaitForSeconds(0.05f);

        }

        // cnt counts projectiles that now compare equal to null. It is recomputed from zero every
        // frame.
        while (true)
        {
            int cnt = 0;
            for (int cnt2 = 0; cnt2 < attackList.Count; cnt2++)
            {
                GameObject go = attackList[cnt2];
                if (null == go)
                {
                    cnt++;
                }
            }

            if (cnt == attackList.Count)
            {
                break;
            }
            yield return null;
        }

        Destroy(this.gameObject);

    }
    #endregion
    #region SUB
    #endregion
}
