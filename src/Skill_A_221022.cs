/*
 * Fires a burst of tagetNumber * 8 bullets as children of this object, one at a time. The bullets
 * cycle over up to three targets and alternate above and below the centre. A muzzle-flash sprite
 * is moved to each bullet's spawn point and faded out, and the next bullet waits for that fade to
 * finish. Each bullet gets a Skill_A_O_221022 carrying its target's info and the world point where
 * its shell case appears. After the burst, the coroutine polls until all bullets are destroyed or
 * gameplay ends, then destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class Skill_A_221022 : MonoBehaviour
{
  public List<Model.AttackObjectInfo> attackObjectInfoList
  {
    get;
    set;
  }

  UISprite sprGunfire;
  /// <summary>
  /// Collects every spawned bullet; attackObjList holds the same objects and is the one polled for
  /// completion.
  /// </summary>
  public List<GameObject> go_bulletList = new List<GameObject>();

  void Awake()
  {
    sprGunfire = transform.FindChild("Sub1").GetComponent<UISprite>();
    sprGunfire.alpha = 0f;
  }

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

    int tagetNumber = attackObjectInfoList.Count;

    List<GameObject> attackObjList = new List<GameObject>();

    // Every flash tween shares these parms: after a 0.02 s delay, alpha fades to 0 over 0.05 s.
    TweenParms parms = new TweenParms();
    parms.Delay(0.02f);
    parms.Prop("alpha", 0f);

    int cnt = 0;
    // With two targets this spawns 16 bullets, aimed at targets 0, 1, 0, 1 and so on.
    while (cnt < tagetNumber * 8)
    {
      int targetIndex = 0;
      // Counts above three match no case, so targetIndex stays 0 and every bullet goes to the
      // first target.
      switch (tagetNumber)
      {
        case 1:
          targetIndex = 0;
          break;
        case 2:

          if (cnt % 2 == 0)
          {
            targetIndex = 0;
          }
          else
          {
            targetIndex = 1;
          }
          break;
        case 3:
          targetIndex = cnt % 3;
          break;
      }

      GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221022) as GameObject;
      go.transform.parent = transform;
      go_bulletList.Add(go);
      go.transform.localScale = Vector3.one;

      go.transform.localPosition = Vector3.zero;
      // The case origin is taken while the bullet still sits at this object's origin: 0.2 world
      // units sideways and 0.3 up. The side depends on entry 0's target team, not on targetIndex.
      Vector3 caseOriginPos;
      if (attackObjectInfoList[0].go_Target.GetComponent<BattleUnitCtr>().unitTeam == State.UNIT_TEAM.P2)
      {
        caseOriginPos = go.transform.position + Vector3.left * 0.2f + Vector3.up * 0.3f;
      }
      else
      {
        caseOriginPos = go.transform.position + Vector3.right * 0.2f + Vector3.up * 0.3f;
      }

      // Even shots spawn 30 units up and odd shots 30 down.
      if (cnt % 2 == 0)
      {
        go.transform.localPosition = Vector3.up * 30;
      }
      else
      {
        go.transform.localPosition = Vector3.down * 30;
      }

      // A P1 target shifts the bullet 60 units left, any other team 60 units right.
      if (attackObjectInfoList[targetIndex].go_Target.GetComponent<BattleUnitCtr>().unitTeam == State.UNIT_TEAM.P1)
      {
        go.transform.localPosition += Vector3.left * 60;
      }
      else
      {
        go.transform.localPosition += Vector3.right * 60;
      }

      sprGunfire.transform.position = go.transform.position;
      sprGunfire.alpha = 1;
      var tweener = HOTween.To(sprGunfire, 0.05f, parms);

      Skill_A_O_221022 sao = go.AddComponent<Skill_A_O_221022>();
      sao.attackObjectInfo = attackObjectInfoList[targetIndex];
      sao.caseOrigin = caseOriginPos;
      attackObjList.Add(go);

      // Spacing per bullet is the flash delay plus its duration, about 0.07 s.
      while (!tweener.isComplete)
      {
        yield return null;
      }
      cnt++;
    }

    int remainBullet = 0;

    while (true)
    {
      if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
      {
        break;
      }

      for (int i = 0; i < attackObjList.Count; i++)
      {
        GameObject goBullet = attackObjList[i];
        if (null == goBullet)
        {
          remainBullet++;
        }
      }

      if (remainBullet == attackObjList.Count)
      {
        break;
      }
      // Reset each frame, since the count is rebuilt from scratch on every pass.
      remainBullet = 0;
      yield return null;
    }
    Destroy(gameObject);
  }
}
