/*
 * Strikes several targets at once. It waits for the list of attack infos and checks the first
 * entry's attacker for being missing or dead. It then places one Skill_A_O_221015 hit object on
 * each entry's target, flagging only the first as the main target. It destroys itself once every
 * hit object is gone or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill_A_221015 : MonoBehaviour {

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

        List<GameObject> goBulletList = new List<GameObject>();
        // Only true for the first entry. Hit objects not flagged as main draw their effects at 0.8
        // size.
        bool isMainTarget = true;
        for (int i = 0; i < attackObjectInfoList.Count; i++)
        {
            Model.AttackObjectInfo aoi = attackObjectInfoList[i];
            GameObject goBullet = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221015) as GameObject;
            // Each hit object starts at its own target's origin.
            goBullet.transform.parent = aoi.go_Target.transform;
            goBullet.transform.localPosition = Vector3.zero;
            goBullet.transform.localScale = Vector3.one;
            Skill_A_O_221015 skillAO = goBullet.AddComponent<Skill_A_O_221015>();
            skillAO.attackObjectInfo = aoi;
            skillAO.isMainTarget = isMainTarget;
            // The pause comes only after the main target's object. With 4 entries, the first
            // appears at 0 s and the other three together at 0.15 s.
            if (isMainTarget)
            {
                isMainTarget = false;
                yield return new WaitForSeconds(0.15f);
            }
            // The main target's object is added after the pause. If it was destroyed during that
            // time, its entry is counted as gone.
            goBulletList.Add(goBullet);
        }
        while (true)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }
            // Counts destroyed entries from zero each frame. An empty list ends the wait at once.
            var cnt = 0;
            for (int i = 0; i < goBulletList.Count; i++)
            {
                var go = goBulletList[i];
                if (go == null)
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

        Destroy(gameObject);
    }
}
