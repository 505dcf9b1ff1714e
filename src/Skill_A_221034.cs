/*
 * Plays a buff explosion for the skill, then gives every target its own hit effect and removes
 * itself once all of them are gone. The spawner sets attackObjectInfoList and buffObjectInfo after
 * instantiation. Start polls each frame until the list exists and drops the skill if battle leaves
 * GAMEPLAY first. Only the first entry's attacker decides whether the skill plays. The buff is
 * delivered only after the explosion child is gone, and only then are the Skill_A_O_221034
 * children spawned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class Skill_A_221034 : MonoBehaviour
{
    GameObject goBuffExplo;
    public List<AttackObjectInfo> attackObjectInfoList { get; set; }
    public AttackObjectInfo buffObjectInfo { get; set; }

	// Use this for initialization
	void Awake()
    {
        // Sub is the explosion child; it stays hidden until Start has checked the attacker.
        goBuffExplo = transform.FindChild("Sub").gameObject;
        goBuffExplo.SetActive(false);
	}

    IEnumerator Start()
    {
        while (attackObjectInfoList == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(gameObject);
                yield break;
            }
            yield return null;
        }

        if ((attackObjectInfoList[0].go_Attacker == null))
        {
            Destroy(gameObject);
            yield break;
        }

        if (attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
        {
            Destroy(gameObject);
            yield break;
        }

        goBuffExplo.SetActive(true);

        // Unity's null check turns true once a GameObject has been destroyed, so this loop ends
        // only when Sub is destroyed elsewhere.
        while (goBuffExplo != null)
        {
            yield return null ;
        }

        buffObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(buffObjectInfo);

        yield return new WaitForSeconds(0.25f);
        List<GameObject> goEffectList = new List<GameObject>();
        for(int i = 0; i < attackObjectInfoList.Count; i++)
        {
            AttackObjectInfo aoi = attackObjectInfoList[i];
            // Each child is parented to its own entry's target at zero offset and unit scale, and
            // receives that entry as its info.
            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221034) as GameObject;
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.AddComponent<Skill_A_O_221034>().attackObjectInfo = aoi;
            goEffectList.Add(go);
        }

        while (true)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }

            int cnt = 0;
            for (int i = 0; i < goEffectList.Count; i++)
            {
                GameObject goEffect = goEffectList[i];
                if (goEffect == null)
                {
                    cnt++;
                }
            }

            // The wait ends when every child reads null, or earlier if battle leaves GAMEPLAY;
            // either way this object is destroyed afterwards.
            if (goEffectList.Count == cnt)
            {
                break;
            }
            yield return null;
        }

        Destroy(gameObject);
    }
}
