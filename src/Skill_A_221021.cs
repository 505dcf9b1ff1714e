/*
 * Waits for a list of attack infos to be assigned, then fires shot_cnt volleys (read from entry
 * 0). Each volley spawns one bullet per entry at a fixed point under the UI root, 0.15 seconds
 * apart, after reshuffling the entry order. The spawned Skill_A_O_221021 components do the flying
 * and the damage. Afterwards it polls each frame until every bullet is destroyed or gameplay ends,
 * then destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_A_221021 : MonoBehaviour
{
  public List<Model.AttackObjectInfo> attackObjectInfoList
  {
    get;
    set;
  }

  Transform tranUIRoot;

  void Awake()
  {
    tranUIRoot = GameObject.Find("UIRoot").transform;
  }

  IEnumerator Start()
  {
    // The list is assigned after creation; if the battle leaves gameplay before that, the object
    // removes itself instead of waiting forever.
    while (attackObjectInfoList == null)
    {
      if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
      {
        Destroy(gameObject);
        yield break;
      }
      yield return null;
    }

    // Only entry 0's attacker is checked; it stands for the whole list.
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

    List<GameObject> bulletList = new List<GameObject>();
    Model.AttackObjectInfo tmpAttackInfo = new Model.AttackObjectInfo();

    for (int j = 0; j < attackObjectInfoList[0].shot_cnt; j++)
    {
      // 랜덤순으로 뽑기
      for (int k = 0; k < 10; k++)
      {
        // Integer Random.Range excludes its max, so index Count-1 is never picked; each of the ten
        // rounds moves the picked entry to the end of the list. With one entry, Range(0, 0)
        // returns 0.
        int ran = UnityEngine.Random.Range(0, attackObjectInfoList.Count - 1);
        tmpAttackInfo = attackObjectInfoList[ran];
        attackObjectInfoList.Remove(tmpAttackInfo);
        attackObjectInfoList.Add(tmpAttackInfo);
      }

      for (int i = 0; i < attackObjectInfoList.Count; i++)
      {
        Model.AttackObjectInfo aoi = attackObjectInfoList[i];
        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221021) as GameObject;
        go.transform.parent = tranUIRoot;
        go.transform.localPosition = new Vector3(-1100, 500, 0);
        go.transform.localScale = Vector3.one;
        go.AddComponent<Skill_A_O_221021>().attackObjectInfo = aoi;
        bulletList.Add(go);
        // With 3 entries and shot_cnt 2, this spawns 6 bullets over about 0.9 seconds.
        yield return new WaitForSeconds(0.15f);
      }
    }

    int check_cnt;

    while (true)
    {
      if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
      {
        break;
      }
      // Destroyed Unity objects compare equal to null, so check_cnt counts bullets that have
      // finished.
      check_cnt = 0;
      for (int i = 0; i < bulletList.Count; i++)
      {
        GameObject go = bulletList[i];
        if (go == null)
        {
          check_cnt++;
        }
      }
      if (bulletList.Count == check_cnt)
      {
        break;
      }
      yield return null;
    }
    Destroy(gameObject);
  }
}
