/*
 * Launches five sword effects upward from the attacker in a fan, then spawns a Skill_A_O_221036 on
 * the target that carries the swords the rest of the way. Awake caches the swords and their
 * particle children and hides everything. The spawner sets attackObjectInfo afterwards, and Start
 * waits for it without checking battle state. Each sword is aimed at its end point and fired
 * centre-first at 0.15 s intervals. After 0.8 s more the child takes over, and this object is
 * destroyed once the child is gone or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using Model;
using System.Collections.Generic;
using Holoville.HOTween;

public class Skill_A_221036 : MonoBehaviour
{
    GameObject goBottomEffect;
    GameObject[] goSwordEffect = new GameObject[5];
    ParticleSystem[] parSwordEffect = new ParticleSystem[5];
    Vector3[] movingPos = new Vector3[5];

    public AttackObjectInfo attackObjectInfo { set; get; }

	// Use this for initialization
	void Awake ()
    {
        goBottomEffect = transform.FindChild("BottomEffect").gameObject;

        goSwordEffect[0] = transform.FindChild("Sword1").gameObject;
        goSwordEffect[1] = transform.FindChild("Sword2").gameObject;
        goSwordEffect[2] = transform.FindChild("Sword3").gameObject;
        goSwordEffect[3] = transform.FindChild("Sword4").gameObject;
        goSwordEffect[4] = transform.FindChild("Sword5").gameObject;

        for (int i = 0; i < goSwordEffect.Length; i++)
        {
            parSwordEffect[i] = goSwordEffect[i].transform.FindChild("Sub").GetComponent<ParticleSystem>();
        }

        goBottomEffect.SetActive(false);

        for (int i = 0; i < goSwordEffect.Length; i++)
        {
            goSwordEffect[i].SetActive(false);
        }
         
        // End points are in local units, 750 up and spread across x = -500, -250, 0, 250, 500.
        // Skill_A_O_221036 places its own swords at these same points, so the hand-off lines up.
        movingPos[0] = Vector3.left * 500f + Vector3.up * 750f;
        movingPos[1] = Vector3.left * 250f + Vector3.up * 750f;
        movingPos[2] = Vector3.up * 750f;
        movingPos[3] = Vector3.right * 250f + Vector3.up * 750f;
        movingPos[4] = Vector3.right * 500f + Vector3.up * 750f;
        
	}

    IEnumerator Start()
    {
        while (attackObjectInfo == null)
        {
            yield return null;
        }

        if ((attackObjectInfo.go_Attacker == null))
        {
            Destroy(gameObject);
            yield break;
        }

        if (attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
        {
            Destroy(gameObject);
            yield break;
        }

        goBottomEffect.SetActive(true);


        for (int i = 0; i < goSwordEffect.Length ; i++)
        {
            // The angle Common.ContAngle2 gives for this sword's position and end point is used as
            // the Z rotation. Negated and converted to radians, it also becomes the particles'
            // start rotation.
            float angle = Common.ContAngle2 (goSwordEffect [i].transform.position, movingPos [i]);
            goSwordEffect[i].transform.localRotation = Quaternion.Euler(0f, 0f, angle);
            ParticleSystem ps = goSwordEffect[i].transform.FindChild("Sub").GetComponent<ParticleSystem>();

            // Swords 2 to 4 get an explicit start rotation first, so their tween below starts from
            // that value instead of the prefab's.
            if (i > 1)
            {
                ps.startRotation = -6.2830105f; // 음수 , -360
            }
            ps.enableEmission = true;

            HOTween.To(ps, 0.01f, new TweenParms().Prop("startRotation", -angle * Mathf.Deg2Rad).Ease(EaseType.Linear));
            // From tweens from the given value to the current one, so each sword moves from the
            // effect's origin to its authored local position within 0.01 s.
            HOTween.From(goSwordEffect[i].transform, 0.01f, new TweenParms().Prop("localPosition", 
                                                                                                                            Vector3.zero).Ease(EaseType.Linear));
        }

        // With nothing removed, the foreach visits keys in insertion order 2, 1, 3, 0, 4: centre
        // first, then the inner pair, then the outer pair. Each key also picks that sword's end
        // point.
        Dictionary<int, GameObject> goShootOrderDic = new Dictionary<int, GameObject>();
        goShootOrderDic.Add(2, goSwordEffect[2]);
        goShootOrderDic.Add(1, goSwordEffect[1]);
        goShootOrderDic.Add(3, goSwordEffect[3]);
        goShootOrderDic.Add(0, goSwordEffect[0]);
        goShootOrderDic.Add(4, goSwordEffect[4]);


        foreach (KeyValuePair<int, GameObject> shootSword in goShootOrderDic)
        {
            shootSword.Value.SetActive(true);
            HOTween.To(shootSword.Value.transform, 0.4f, new TweenParms().Prop(
                                                                                                            "localPosition", movingPos[shootSword.Key]).Ease(EaseType.Linear));
            yield return new WaitForSeconds(0.15f);
        }


        // The last sword fires at 0.6 s and its 0.4 s flight ends at 1.0 s. The loop itself exits
        // at 0.75 s, so this wait spawns the child at 1.55 s, after every sword has arrived.
        yield return new WaitForSeconds(0.8f);

        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221036) as GameObject;
        // The child is parented to the target, and it re-parents itself once it starts.
        go.transform.parent = attackObjectInfo.go_Target.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.AddComponent<Skill_A_O_221036>().attackObjectInfo = attackObjectInfo;

        while (go != null)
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
