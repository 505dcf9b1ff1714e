/*
 * Runs a heal stage and then a buff stage. Start waits until both attackObjectInfoList and
 * healObjectInfo are assigned and the first attacker exists and is alive. It then shows this
 * object's "Sub" child at the heal target, waits for that child to be destroyed, and applies the
 * heal through AttackObjectReceived. Next it spawns a Skill_A_O_223016 effect under each listed
 * target, 0.05 s apart. It waits until all those effects are gone or the battle leaves GAMEPLAY,
 * then destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_223016 : MonoBehaviour
{
    public List<AttackObjectInfo> attackObjectInfoList { get; set; }
    public AttackObjectInfo healObjectInfo { get; set; }
    /// <summary>
    /// Holds the direct child named "Sub". Awake hides it so it only appears when the heal stage
    /// starts.
    /// </summary>
    GameObject goHealExplo;


    void Awake()
    {
        goHealExplo = transform.FindChild("Sub").gameObject;
        goHealExplo.SetActive(false);
    }

    IEnumerator Start()
    {
        // Both inputs must be set before going on, because the heal stage reads healObjectInfo and
        // the buff stage reads the list.
        while(attackObjectInfoList == null || healObjectInfo == null)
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

        //heal 시퀀스
        goHealExplo.transform.position = healObjectInfo.go_Target.transform.position;
        goHealExplo.transform.localScale = Vector3.one;
        goHealExplo.SetActive(true);
        // This wait ends only when Unity reports the child as destroyed. The heal is applied after
        // the child has finished, not when it appears.
        while (goHealExplo != null)
        {
            yield return null;
        }
        healObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(healObjectInfo);


        //buff 시퀀스
        List<GameObject> goBuffList = new List<GameObject>();
        for (int i = 0; i < attackObjectInfoList.Count; i++)
        {
            AttackObjectInfo aoi = attackObjectInfoList[i];

            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223016) as GameObject;
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.AddComponent<Skill_A_O_223016>().attackObjectInfo = aoi;

            goBuffList.Add(go);

            // Spreads out the spawns. With 4 targets, the last effect appears 0.15 s after the
            // first.
            yield return new WaitForSeconds(0.05f);
        }

        #region 공격 완전 종료 확인
        while (true)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }
            int cnt = 0;
            for(int i = 0; i < goBuffList.Count; i++)
            {
                GameObject goBuff = goBuffList[i];
                if(goBuff == null)
                {
                    cnt++;
                }
            }

            // Compares against the input count. This equals goBuffList.Count because every entry
            // gets exactly one effect.
            if(cnt == attackObjectInfoList.Count)
            {
                break;
            }

            yield return null;
        }
        #endregion
        print("_____________지혜 버프 시퀀스 종료!!!!!!!!!!!");
        Destroy(gameObject);
    }
}
