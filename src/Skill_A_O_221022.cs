/*
 * Handles one bullet of the 221022 attack. It first releases a shell-case particle at caseOrigin,
 * detached under the UI root. It then moves itself under the UI root and flies linearly in 0.25 s
 * to a random point near the target, fading its sprite in as it goes. On arrival it explodes,
 * applies damage and shakes the camera. It destroys itself when the explosion object is gone or
 * gameplay ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class Skill_A_O_221022 : MonoBehaviour
{
  public Model.AttackObjectInfo attackObjectInfo
  {
    get;
    set;
  }

  UISprite sprBullet;
  GameObject goExplo;
  GameObject goCase;
  Transform tranUIRoot;
  public Vector3 caseOrigin = new Vector3();

  void Awake()
  {
    tranUIRoot = GameObject.Find("UIRoot").transform;

    goExplo = transform.FindChild("Sub2").gameObject;
    sprBullet = transform.FindChild("Sub1").GetComponent<UISprite>();
    goCase = transform.FindChild("Sub3").gameObject;

    sprBullet.alpha = 0f;
    goExplo.SetActive(false);
    goCase.SetActive(false);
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

    goCase.transform.position = caseOrigin;
    // PrefabLifeTime receives the particle system's start lifetime. Reparenting the case to the UI
    // root detaches it, so destroying this bullet does not remove it.
    goCase.AddComponent<PrefabLifeTime>().pfLifeTime = goCase.GetComponent<ParticleSystem>().startLifetime;
    goCase.transform.parent = tranUIRoot;
    goCase.SetActive(true);

    // From here the bullet no longer moves with the spawner that created it.
    transform.parent = tranUIRoot;
    Vector3 rndPos = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.2f, 0.2f), 0);
    Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
    attackObjectInfo.tfAttackRandPos = rndPos;
    sprBullet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Common.ContAngle2(gameObject.transform.position, targetPos)));
    var parms = new TweenParms();
    parms.Prop("position", targetPos);
    parms.Ease(EaseType.Linear);
    var tweener = HOTween.To(gameObject.transform, 0.25f, parms);

    // NewProp replaces the position property with alpha, so this second tween fades the sprite to
    // full over 0.01 s after a 0.01 s delay, still with linear easing.
    parms.NewProp("alpha", 1f);
    parms.Delay(0.01f);
    HOTween.To(sprBullet, 0.01f, parms);

    while (!tweener.isComplete)
    {
      yield return null;
    }

    sprBullet.alpha = 0;

    goExplo.SetActive(true);

    // The target may have been destroyed during the 0.25 s flight.
    if (attackObjectInfo.go_Target != null)
    {
      attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
    }

    BattleDataManager.Ins.battleManager.shakeCamera.DoShakeFor221017();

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
