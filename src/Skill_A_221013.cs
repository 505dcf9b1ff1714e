/*
 * Fires a beam-like attack. It waits for the attack info and gives up if gameplay ends or the
 * attacker is missing or dead. It then stretches and rotates a bullet sprite sheet from this
 * object toward the target, shows a fire effect and, 0.3 s later, a charge effect. After 0.35 s it
 * shows the beam and spawns shot_cnt Skill_A_O_221013 hit objects on the target, 0.15 s apart.
 * Once every hit object is destroyed, or gameplay ends, it hides the charge effect, waits 0.15 s
 * and destroys itself.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

public class Skill_A_221013 : MonoBehaviour
{

    public Model.AttackObjectInfo attackObjectInfo { get; set; }
    HTSpriteSheet fireEffect;
    HTSpriteSheet chargeEffect;
    /// <summary>
    /// Belongs to the Bullet child of Sub3. It is sized and offset separately from its rotated
    /// parent.
    /// </summary>
    HTSpriteSheet bulletEffect;
    GameObject goBullet;

    void Awake()
    {
        fireEffect = transform.FindChild("Sub1").GetComponent<HTSpriteSheet>();
        chargeEffect = transform.FindChild("Sub2").GetComponent<HTSpriteSheet>();
        // goBullet is not hidden in Awake, so whether it shows before the 0.35 s mark depends on
        // the prefab's starting state.
        goBullet = transform.FindChild("Sub3").gameObject;
        bulletEffect = goBullet.transform.FindChild("Bullet").GetComponent<HTSpriteSheet>();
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
        if (attackObjectInfo.go_Attacker == null)
        {
            Destroy(gameObject);
            yield break;
        }
        if (attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
        {
            Destroy(gameObject);
            yield break;
        }

        float angle = Common.ContAngle(transform.position, attackObjectInfo.go_Target.transform.position);
        // The size scales with world distance. A target 0.5 units away gives 0.5 × 388 = 194,
        // which is used for both the width and the height of the sprite.
        float range = (attackObjectInfo.go_Target.transform.position - transform.position).magnitude * 388;
        bulletEffect.sizeStart = new Vector3(range, range, 1);
        bulletEffect.sizeEnd = new Vector3(range, range, 1);
        // The sprite's rotation is 90 degrees more than the rotation applied to its parent.
        bulletEffect.rotationStart = angle + 90;
        bulletEffect.rotationEnd = angle + 90;
        // The whole beam group is turned by the angle, so the offset below lies along the turned
        // local Y axis.
        goBullet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
        // The sprite is pushed out by 0.49 × range, just under half its size, so it starts near
        // this object's origin instead of being centred on it. For a range of 194 the offset is
        // 95.06.
        bulletEffect.transform.localPosition = new Vector3(0, 0.49f * range, 0);
        fireEffect.gameObject.SetActive(true);
        
        yield return new WaitForSeconds(0.3f);
        chargeEffect.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.05f);

        goBullet.SetActive(true);
        List<GameObject> attackList = new List<GameObject>();
        for (int i = 0; i < attackObjectInfo.shot_cnt; i++)
        {
            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221013) as GameObject;
            // Hit objects start at the target's origin. Their own script then moves them by a
            // random offset.
            go.transform.parent = attackObjectInfo.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.AddComponent<Skill_A_O_221013>().attackObjectInfo = attackObjectInfo;
            attackList.Add(go);
            // Three shots land at 0.35, 0.5 and 0.65 s after the fire effect.
            yield return new WaitForSeconds(0.15f);
        }

        while (true)
        {

            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }
            // The count is declared inside the loop, so it starts at zero every frame. An empty
            // list ends the wait at once.
            int cnt = 0;
            for (int i = 0; i < attackList.Count; i++)
            {
                GameObject attack = attackList[i];
                if (attack == null)
                {
                    cnt++;
                }
            }
            if (cnt == attackList.Count)
            {
                break;
            }
            yield return null;
        }
        // The charge effect goes first. The beam and fire effects disappear with this object 0.15
        // s later.
        chargeEffect.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.15f);
        Destroy(gameObject);
    }

}
