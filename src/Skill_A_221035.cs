/*
 * Spends part of the attacker's own current HP as the skill's cost. It plays two staggered ready
 * effects, lowers curhp, shows the loss on the HUD and attaches a Skill_A_O_221035 to the
 * attacker. The spawner sets attackObjectInfo and hpDownRatio after instantiation. Start polls
 * until attackObjectInfo exists and aborts if battle leaves GAMEPLAY or the attacker is missing or
 * dead. The object lives until its child is destroyed or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using Model;
using Holoville.HOTween;

public class Skill_A_221035 : MonoBehaviour {

    GameObject goReadyEffect1;
    GameObject goReadyEffect2;

    public AttackObjectInfo attackObjectInfo { set; get; }
    /// <summary>
    /// The share of current HP to remove; the HP kept is curhp times (1 - hpDownRatio).
    /// </summary>
    public float hpDownRatio { set; get; }

	void Awake ()
    {
        goReadyEffect1 = transform.FindChild("Sub1").gameObject ;
        goReadyEffect2 = transform.FindChild("Sub2").gameObject ;

        goReadyEffect1.SetActive(false);
        goReadyEffect2.SetActive(false);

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

        goReadyEffect1.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        goReadyEffect2.SetActive(true);

        BattleUnitCtr attackerBuc = attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>();
        // For curhp 1000 and ratio 0.3, hpDown is 700, which is the new HP rather than the loss,
        // and it is floored at 1 just below.
        float hpDown = attackerBuc._cardInfo.curhp * (1f - hpDownRatio);

        if (hpDown < 1)
        {
            hpDown = 1f;
        }

        // This info only feeds the HUD popup. atk carries the remaining HP, while displayValue is
        // the amount lost (300 in the example above), clamped to at least 1.
        AttackObjectInfo aoiDot = new AttackObjectInfo();
        aoiDot.atk = hpDown;
        aoiDot.displayValue = Mathf.Clamp((int)(attackerBuc._cardInfo.curhp * hpDownRatio), 1, int.MaxValue);
        aoiDot.attackType = State.ATTACK_TYPE.NORMAL;
        aoiDot.cri = 0f;
        aoiDot.shot_cnt = 1;

        attackerBuc.ShowDotDamageForHUD(aoiDot);

        attackerBuc._cardInfo.curhp = hpDown;
        if (attackerBuc._cardInfo.curhp < 1) // 체력이 0이 되면 죽는 스킬이라 안될듯
        {
            attackerBuc._cardInfo.curhp = 1;
        }

        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221035) as GameObject;
        // The follow-up effect sits at the attacker's origin and receives the same
        // attackObjectInfo.
        go.transform.parent = attackObjectInfo.go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.AddComponent<Skill_A_O_221035>().attackObjectInfo = attackObjectInfo;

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
