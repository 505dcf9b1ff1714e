/*
 * Handles one hit of the 221023 attack. It waits for its info, jumps to a random point near the
 * target (within ±0.1 in x and ±0.2 in y) and shows its explosion. It applies damage at once and
 * destroys itself when the explosion object is gone or gameplay ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_A_O_221023 : MonoBehaviour
{
  public Model.AttackObjectInfo attackObjectInfo
  {
    get;
    set;
  }

  GameObject goExplo;

  void Awake()
  {
    goExplo = transform.FindChild("Explo").gameObject;
    goExplo.SetActive(false);
  }

  IEnumerator Start()
  {
    while (attackObjectInfo == null)
    {
      yield return null;
    }

    if (attackObjectInfo.go_Target == null)
    {
      Destroy(gameObject);
      yield break;
    }

    Vector3 rndPos = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.2f, 0.2f), 0);
    Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
    attackObjectInfo.tfAttackRandPos = rndPos;
    // There is no travel: the hit is placed straight at the offset point, and its parent is the
    // target.
    transform.position = targetPos;
    goExplo.SetActive(true);

    // The target may have been destroyed since this object was spawned on it.
    if (attackObjectInfo.go_Target != null)
    {
      attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
    }

    while (goExplo != null)
    {
      if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
      {
        break;
      }
      yield return null;
    }

    Destroy(gameObject);
  }
}
