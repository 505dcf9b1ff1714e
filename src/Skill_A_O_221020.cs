/*
 * Shows three swords that start above the UI root, each turned toward a point near the target, and
 * tweens them into it one after another. When a sword's tween completes, SwordHitEffect swaps its
 * flying effect for its hit effect and starts SwordExplosion. SwordExplosion raises the shared
 * _exploCnt once its explosion object disappears. Start applies the damage once, when the count
 * first reads 1, and destroys the object 0.3 s after all three explosions are gone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class Skill_A_O_221020 : MonoBehaviour
{
  Transform tranUIRoot;

  public Model.AttackObjectInfo attackObjectInfo
  {
    get;
    set;
  }

  /// <summary>
  /// Counts finished sword explosions from 0 to 3; only SwordExplosion increments it.
  /// </summary>
  int _exploCnt;
  GameObject[] goSwordEffect = new GameObject[3];
  GameObject[] goExplo = new GameObject[3];
  GameObject[] goFlySword = new GameObject[3];
  GameObject[] goHitSword = new GameObject[3];

  Vector3[] movingPos = new Vector3[3];
  Vector3[] randomPos = new Vector3[3];

  void Awake()
  {
    tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;

    goSwordEffect[0] = transform.FindChild("Sword1").gameObject;
    goSwordEffect[1] = transform.FindChild("Sword2").gameObject;
    goSwordEffect[2] = transform.FindChild("Sword3").gameObject;
    for (int i = 0; i < 3; i++)
    {
      goExplo[i] = goSwordEffect[i].transform.FindChild("Explo").gameObject;
      goFlySword[i] = goSwordEffect[i].transform.FindChild("Begin").gameObject;
      goHitSword[i] = goSwordEffect[i].transform.FindChild("Hit").gameObject;
      goExplo[i].SetActive(false);
      goHitSword[i].SetActive(false);
    }

    // The start points sit 750 units up: 500 left, centred, and 500 right.
    movingPos[0] = Vector3.left * 500 + Vector3.up * 750;
    movingPos[1] = Vector3.up * 750;
    movingPos[2] = Vector3.right * 500 + Vector3.up * 750;
    for (int i = 0; i < 3; i++)
    {
      goSwordEffect[i].transform.localPosition = movingPos[i];
      // Each sword gets its own world offset, within ±0.2 in x and ±0.15 in y. It is used for both
      // the aim and the tween end point, so the sword flies the way it faces.
      randomPos[i] = new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.15f, 0.15f), 0);
    }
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

    transform.parent = tranUIRoot;
    for (int i = 0; i < goSwordEffect.Length; i++)
    {
      var angle = Common.ContAngle2(goSwordEffect[i].transform.position, attackObjectInfo.go_Target.transform.position + randomPos[i]);
      goSwordEffect[i].transform.localRotation = Quaternion.Euler(0, 0, angle);
      var ps = goSwordEffect[i].transform.FindChild("Begin").GetComponent<ParticleSystem>();
      // The particle rotation is the negated angle in radians, set for both the flying and the hit
      // particles.
      ps.startRotation = -angle * Mathf.Deg2Rad;
      ps = goSwordEffect[i].transform.FindChild("Hit").GetComponent<ParticleSystem>();
      ps.startRotation = -angle * Mathf.Deg2Rad;
    }
    // Keys are sword indices, passed to SwordHitEffect through OnComplete. The entries are added
    // middle, left, right.
    Dictionary<int, GameObject> goShootOrderDic = new Dictionary<int, GameObject>();
    goShootOrderDic.Add(1, goSwordEffect[1]);
    goShootOrderDic.Add(0, goSwordEffect[0]);
    goShootOrderDic.Add(2, goSwordEffect[2]);

    foreach (KeyValuePair<int, GameObject> shootSword in goShootOrderDic)
    {
      // Each tween waits 0.1 s and lasts 1 s with EaseInBack, which pulls back before moving in.
      // Successive swords start 0.15 s apart.
      HOTween.To(shootSword.Value.transform, 1f, new TweenParms().Prop("position", attackObjectInfo.go_Target.transform.position + randomPos[shootSword.Key]).Delay(0.1f).Ease(EaseType.EaseInBack)
        .OnComplete(SwordHitEffect, shootSword.Key)
      );
      yield return new WaitForSeconds(0.15f);
    }

    var isDamaged = false;
    while (true)
    {
      if (_exploCnt == 3)
      {
        yield return new WaitForSeconds(0.3f);
        break;
      }
      else if (_exploCnt == 1 && !isDamaged)
      {
        isDamaged = true;
        // The target may have been destroyed while the swords were in flight.
        if (attackObjectInfo.go_Target != null)
        {
          attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }
      }

      yield return null;
    }
    Destroy(gameObject);
  }

  void SwordHitEffect(TweenEvent data)
  {
    // data.parms is the object[] built from the OnComplete argument; element 0 is the sword index.
    goFlySword[(int)((object[])data.parms)[0]].SetActive(false);
    goHitSword[(int)((object[])data.parms)[0]].SetActive(true);
    StartCoroutine(SwordExplosion((int)((object[])data.parms)[0], goHitSword[(int)((object[])data.parms)[0]]));
  }

  IEnumerator SwordExplosion(int swordNum, GameObject goExplosionSword)
  {
    goExplosionSword.SetActive(false);
    goExplo[swordNum].SetActive(true);

    // Ends when the explosion object destroys itself (a destroyed object compares equal to null);
    // the increment is what Start waits on.
    while (goExplo[swordNum] != null)
    {
      yield return null;
    }
    _exploCnt++;
  }
}
