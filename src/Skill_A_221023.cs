/*
 * Fires a beam-style attack at up to three targets, using three bullet children prepared in Awake.
 * Start waits for aoiList, then turns each bullet toward its target and stretches its sprite sheet
 * to the distance. It plays the fire effect, then the charge effect, then starts one AttackTarget
 * coroutine per target. Each AttackTarget spawns shot_cnt hit objects on its target, 0.15 s apart,
 * and adds them to attackList. When every spawned hit object is gone or gameplay ends, the charge
 * effect is hidden and the object destroys itself 0.15 s later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_A_221023 : MonoBehaviour
{
  public List<Model.AttackObjectInfo> aoiList
  {
    get;
    set;
  }

  HTSpriteSheet fireEffect;
  HTSpriteSheet chargeEffect;
  /// <summary>
  /// aoiList may hold at most three entries, because cnt indexes these fixed-size arrays directly.
  /// </summary>
  HTSpriteSheet[] bulletEffect = new HTSpriteSheet[3];
  GameObject[] goBullet = new GameObject[3];
  List<GameObject> attackList = new List<GameObject>();

  void Awake()
  {
    fireEffect = transform.FindChild("Sub1").GetComponent<HTSpriteSheet>();
    chargeEffect = transform.FindChild("Sub2").GetComponent<HTSpriteSheet>();
    fireEffect.gameObject.SetActive(false);
    chargeEffect.gameObject.SetActive(false);
    goBullet[0] = transform.FindChild("Bullet1").gameObject;
    goBullet[1] = transform.FindChild("Bullet2").gameObject;
    goBullet[2] = transform.FindChild("Bullet3").gameObject;
    for (int i = 0; i < 3; i++)
    {
      bulletEffect[i] = goBullet[i].transform.FindChild("Sub").GetComponent<HTSpriteSheet>();
    }

    for (int i = 0; i < 3; i++)
    {
      goBullet[i].SetActive(false);
    }

    fireEffect.gameObject.SetActive(false);
    chargeEffect.gameObject.SetActive(false);
  }

  IEnumerator Start()
  {
    while (aoiList == null)
    {
      if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
      {
        Destroy(gameObject);
        yield break;
      }
      yield return null;
    }
    if (aoiList[0].go_Attacker == null)
    {
      Destroy(gameObject);
      yield break;
    }
    if (aoiList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
    {
      Destroy(gameObject);
      yield break;
    }

    int cnt = 0;
    for (int i = 0; i < aoiList.Count; i++)
    {
      var aoi = aoiList[i];

      var angle = Common.ContAngle2(transform.position, aoi.go_Target.transform.position);
      // The size scales with world distance: a target 0.5 units away gives a sheet size of 194.
      var range = (aoi.go_Target.transform.position - transform.position).magnitude * 388;

      bulletEffect[cnt].sizeStart = new Vector3(range, range, 1f);
      bulletEffect[cnt].sizeEnd = new Vector3(range, range, 1f);
      // The sheet is set 90 degrees past the bullet's own Z rotation, which is set to angle below.
      bulletEffect[cnt].rotationStart = angle + 90f;
      bulletEffect[cnt].rotationEnd = angle + 90f;

      goBullet[cnt].transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
      // The sheet is offset along the bullet's local y by 0.49 of its size; with range 194 that is
      // about 95.
      bulletEffect[cnt].transform.localPosition = new Vector3(0, 0.49f * range, 0);

      cnt++;
    }

    // The fire effect runs 0.3 s before the charge effect, then bullets appear 0.05 s later.
    fireEffect.gameObject.SetActive(true);
    yield return new WaitForSeconds(0.3f);
    chargeEffect.gameObject.SetActive(true);
    yield return new WaitForSeconds(0.05f);

    cnt = 0;
    for (int i = 0; i < aoiList.Count; i++)
    {
      Model.AttackObjectInfo aoi = aoiList[i];
      goBullet[cnt].SetActive(true);
      // The per-target coroutines run side by side. Each adds its first hit object before
      // StartCoroutine returns.
      StartCoroutine(AttackTarget(aoi));
      cnt++;
    }


    while (true)
    {
      if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
      {
        break;
      }
      cnt = 0;
      for (int i = 0; i < attackList.Count; i++)
      {
        GameObject attack = attackList[i];
        if (attack == null)
        {
          cnt++;
        }
      }

      // If every shot_cnt is zero, attackList stays empty and this exits on the first pass.
      if (cnt == attackList.Count)
      {
        break;
      }
      yield return null;
    }
    chargeEffect.gameObject.SetActive(false);
    yield return new WaitForSeconds(0.15f);
    Destroy(gameObject);
  }

  IEnumerator AttackTarget(Model.AttackObjectInfo aAttackObjectInfo)
  {
    for (int i = 0; i < aAttackObjectInfo.shot_cnt; i++)
    {
      GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221023) as GameObject;
      // The hit object is parented to the target so it stays on the target while its effect plays.
      go.transform.parent = aAttackObjectInfo.go_Target.transform;
      go.transform.localPosition = Vector3.zero;
      go.transform.localScale = Vector3.one;
      go.AddComponent<Skill_A_O_221023>().attackObjectInfo = aAttackObjectInfo;
      attackList.Add(go);
      yield return new WaitForSeconds(0.15f);
    }
  }
}
