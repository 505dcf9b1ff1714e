/*
 * Handles one bullet of the 221021 attack. It waits for its attack info, picks a random point near
 * the target, turns the sprite toward it and moves there linearly in 0.3 s. It then hides the
 * sprite, shows the explosion and applies damage. It destroys itself once the explosion object is
 * gone or gameplay ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class Skill_A_O_221021 : MonoBehaviour
{
  public Model.AttackObjectInfo attackObjectInfo
  {
    get;
    set;
  }

  UISprite sprBullet;
  GameObject goExpo;

  void Awake()
  {
    sprBullet = transform.FindChild("Sub1").GetComponent<UISprite>();
    goExpo = transform.FindChild("Sub2").gameObject;
    goExpo.SetActive(false);
    sprBullet.alpha = 0f;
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

    if (attackObjectInfo.go_Target == null)
    {
      Destroy(gameObject);
      yield break;
    }

    Vector3 rndPos = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.2f, 0.2f), 0);
    Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
    // The offset is recorded on the same info object passed to AttackObjectReceived below.
    attackObjectInfo.tfAttackRandPos = rndPos;
    // Only the sprite child rotates; the tween moves the root.
    sprBullet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Common.ContAngle2(gameObject.transform.position, targetPos)));
    var parms = new TweenParms();
    parms.Prop("position", targetPos);
    parms.Ease(EaseType.Linear);
    var tweener = HOTween.To(gameObject.transform, 0.3f, parms);
    sprBullet.alpha = 1;
    while (!tweener.isComplete)
    {
      yield return null;
    }

    sprBullet.alpha = 0;
    goExpo.SetActive(true);

    // The target may have been destroyed during the 0.3 s flight.
    if (attackObjectInfo.go_Target != null)
    {
      attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
    }

    // goExpo reads as null once the explosion object destroys itself.
    while (goExpo != null)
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
