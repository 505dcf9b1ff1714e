/*
 * Flies the five swords from their launch points onto the target, plays a hit and explosion for
 * each, and applies the skill's damage once along the way. Awake places the swords where
 * Skill_A_221036 left them and rolls a small random landing offset for each. Start waits for
 * attackObjectInfo, re-parents to the UI root and fires the swords centre-first. Each flight's
 * completion calls SwordHitEffect, whose coroutine increments _exploCnt once that sword's
 * explosion is gone. Start reads the count to time both the damage and its own removal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_O_221036 : MonoBehaviour
{
    Transform tranUIRoot;

    /// <summary>
    /// This counts finished explosions; it is written only by SwordExplosion and read by Start.
    /// </summary>
    int _exploCnt;
    GameObject[] goSwordEffect = new GameObject[5];
    GameObject[] goExplo = new GameObject[5];
    GameObject[] goFlySword = new GameObject[5];
    GameObject[] goHitSword = new GameObject[5];
    Vector3[] movingPos = new Vector3[5];
    Vector3[] randomPos = new Vector3[5];


    public AttackObjectInfo attackObjectInfo { set; get; }


	// Use this for initialization
	void Awake ()
    {
        tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
     
        goSwordEffect[0] = transform.FindChild("Sword1").gameObject;
        goSwordEffect[1] = transform.FindChild("Sword2").gameObject;
        goSwordEffect[2] = transform.FindChild("Sword3").gameObject;
        goSwordEffect[3] = transform.FindChild("Sword4").gameObject;
        goSwordEffect[4] = transform.FindChild("Sword5").gameObject;

        for (int i = 0; i < 5; i++)
        {
            goExplo[i] = goSwordEffect[i].transform.FindChild("Explo").gameObject;
            goFlySword[i] = goSwordEffect[i].transform.FindChild("Begin").gameObject;
            goHitSword[i] = goSwordEffect[i].transform.FindChild("Hit").gameObject;

            goExplo[i].SetActive(false);
            goHitSword[i].SetActive(false);
        }
        
        movingPos[0] = Vector3.left * 500f + Vector3.up * 750f;
        movingPos[1] = Vector3.left * 250f + Vector3.up * 750f;
        movingPos[2] = Vector3.up * 750f;
        movingPos[3] = Vector3.right * 250f + Vector3.up * 750f;
        movingPos[4] = Vector3.right * 500f + Vector3.up * 750f;

        for (int i = 0; i < 5; i++)
        {
            goSwordEffect[i].transform.localPosition = movingPos[i];

            // Offsets of up to ±0.2 in x and ±0.15 in y are added to the target's world position,
            // so the swords do not all land on one point.
            randomPos[i] = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.15f, 0.15f), 0f);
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

        // Setting parent keeps the world position, so the swords stay in place but no longer move
        // with the target.
        transform.parent = tranUIRoot;

        for (int i = 0; i < goSwordEffect.Length; i++)
        {
            // Each sword aims from its world position at its own landing point, and the Begin and
            // Hit particles get the same angle, negated and in radians.
            float angle = Common.ContAngle2(goSwordEffect[i].transform.position, attackObjectInfo.go_Target.transform.position + randomPos[i]);
            goSwordEffect[i].transform.localRotation = Quaternion.Euler(0f, 0f, angle);
            ParticleSystem ps = null;
            ps = goSwordEffect[i].transform.FindChild("Begin").GetComponent<ParticleSystem>();
            ps.startRotation = -angle * Mathf.Deg2Rad;
            ps = goSwordEffect[i].transform.FindChild("Hit").GetComponent<ParticleSystem>();
            ps.startRotation = -angle * Mathf.Deg2Rad;
        }

        Dictionary<int, GameObject> goShootOrderDic = new Dictionary<int, GameObject>();
        goShootOrderDic.Add(2, goSwordEffect[2]);
        goShootOrderDic.Add(1, goSwordEffect[1]);
        goShootOrderDic.Add(3, goSwordEffect[3]);
        goShootOrderDic.Add(0, goSwordEffect[0]);
        goShootOrderDic.Add(4, goSwordEffect[4]);

        foreach (KeyValuePair<int, GameObject> shootSword in goShootOrderDic)
        {
            // Each flight waits 0.1 s, then takes 1 s with EaseInBack, which pulls back before it
            // moves. The sword key is the OnComplete parameter. The k-th sword fired, counting
            // from 0, lands at about 0.15k + 1.1 s.
            HOTween.To(shootSword.Value.transform, 1.0f, new TweenParms().Prop(
                                                                   "position", attackObjectInfo.go_Target.transform.position + randomPos[shootSword.Key]).Delay(0.1f).Ease(EaseType.EaseInBack).OnComplete(SwordHitEffect, shootSword.Key));                                                                                           
            yield return new WaitForSeconds(0.15f);
        }

        bool damageApplied = false;
        while (true)
        {
            // If gameplay ends first, the object is destroyed, and damage has been delivered only
            // if _exploCnt had already reached 2.
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }

            if (_exploCnt == 5)
            {
                yield return new WaitForSeconds(0.3f);
                break;
            }

            // Damage is applied once, on the first frame where exactly two explosions have finished,
            // and only while the target still exists.
            if (!damageApplied && _exploCnt == 2 && attackObjectInfo.go_Target != null)
            {
                damageApplied = true;
                attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
            }

            yield return null;
        }

        Destroy(gameObject);
    }

    void SwordHitEffect(TweenEvent data)
    {
        // parms is the object[] given to OnComplete, and its first element is the sword index.
        goFlySword[(int)((object[])(data.parms))[0]].SetActive(false);
        goHitSword[(int)((object[])(data.parms))[0]].SetActive(true);
        // StartCoroutine runs SwordExplosion up to its first yield at once, so the Hit object
        // shown above is hidden again in the same call and Explo takes its place.
        StartCoroutine(SwordExplosion((int)((object[])(data.parms))[0], goHitSword[(int)((object[])(data.parms))[0]]));      
    }

    IEnumerator SwordExplosion(int swordNum, GameObject goExplosionSword)
    {
        goExplosionSword.SetActive(false);
        goExplo[swordNum].SetActive(true);

        // This waits until Explo is destroyed elsewhere, and only then does the sword count toward
        // _exploCnt.
        while(goExplo[swordNum] != null)
        {
            yield return null;
        }
        _exploCnt++;
    }
}
