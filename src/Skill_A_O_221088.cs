/*
 * Shows the Sub effect over an existing target. Once Sub is destroyed, it reports the hit to the
 * target's BattleUnitCtr and destroys itself.
 */
using UnityEngine;
using System.Collections;
using Model;

public class Skill_A_O_221088 : MonoBehaviour
{
    public AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goExplo;

    void Awake()
    {
        goExplo = transform.FindChild( "Sub" ).gameObject;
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

        goExplo.SetActive(true);



        while(goExplo != null)
        {
            yield return null;
        }
        // The target may be destroyed while the effect plays, so it is checked again before the
        // hit is applied.
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }
        Destroy(gameObject);
    }
}
