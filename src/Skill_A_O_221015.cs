/*
 * Applies one hit on its target with two staged effects. It waits for the attack info and destroys
 * itself if there is no target. A hit object not flagged as the main target shrinks both effects
 * to 0.8 size. It shows the bullet effect, and 0.1 s later the explosion and the hit report. It
 * destroys itself once both effect objects are gone or gameplay ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_A_O_221015 : MonoBehaviour {

    /// <summary>
    /// Set by the spawner together with the attack info, before this component's Start runs.
    /// </summary>
    public bool isMainTarget { get; set; }

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goBullet;
    GameObject goExplo;

    void Awake()
    {
        goBullet = transform.FindChild("Sub1").gameObject;
        goExplo = transform.FindChild("Sub2").gameObject;
        
        goBullet.SetActive(false);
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
        // Changes only this instance's child components, so the prefab is unaffected. For example,
        // a size of 100 becomes 80.
        if (isMainTarget == false)
        {
            HTSpriteSheet sprsh = goBullet.GetComponent<HTSpriteSheet>();
            sprsh.sizeEnd *= 0.8f;
            sprsh.sizeStart *= 0.8f;
            sprsh = goExplo.GetComponent<HTSpriteSheet>();
            sprsh.sizeEnd *= 0.8f;
            sprsh.sizeStart *= 0.8f;
        }

        goBullet.SetActive(true);
        // The explosion and the damage report come 0.1 s after the bullet effect appears.
        yield return new WaitForSeconds(0.1f);

        goExplo.SetActive(true);
        if (attackObjectInfo.go_Target != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        // Waits until both effect objects have been destroyed, not just one.
        while (goBullet != null || goExplo != null)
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
