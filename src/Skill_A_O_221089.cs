/*
 * Waits for attack data and shows the Sub child over the target. Only after Sub is destroyed does
 * it deliver the hit to the target's BattleUnitCtr and remove itself.
 */
using UnityEngine;
using System.Collections;
using Model;

public class Skill_A_O_221089 : MonoBehaviour
{
    public AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goExplo;

    void Awake()
    {
        goExplo = transform.FindChild("Sub").gameObject;
        goExplo.SetActive(false);
    }

    IEnumerator Start()
    {
        while (attackObjectInfo == null)
        {
            yield return null;
        }

        // With no target there is nothing to hit, so the effect is removed before anything is
        // shown.
        if (attackObjectInfo.go_Target == null)
        {
            Destroy(gameObject);
            yield break;
        }



        goExplo.SetActive(true);




        while (goExplo != null)
        {
            yield return null;
        }
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        Destroy(gameObject);
    }
}
