using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Model;

/// <summary>
/// One sword of the multi-target flying-sword skill, on its target: it falls from 750 units above
/// in 0.4 s, explodes ("Explo") and hands the hit on, then destroys itself 0.3 s later.
/// </summary>
public class Skill_A_O_221037 : MonoBehaviour
{
    public AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goSword;
    GameObject goExplo;

    void Awake()
    {
        goSword = transform.FindChild("Sword").gameObject;
        goExplo = transform.FindChild("Explo").gameObject;
        goExplo.SetActive(false);
    }

    IEnumerator Start()
    {
        while (SkillAnimation.IsWaiting(attackObjectInfo))
        {
            yield return null;
        }
        if (BattleDataManager.Ins.battleState == State.BATTLE_STATE.GAMEPLAY && attackObjectInfo.go_Target != null)
        {
            Tweener tween = HOTween.From(goSword.transform, 0.4f, new TweenParms().Prop("localPosition", Vector3.up * 750f).Ease(EaseType.EaseInBack));
            while (!tween.isComplete)
            {
                yield return null;
            }
            goSword.SetActive(false);
            goExplo.SetActive(true);
            SkillAnimation.Hit(attackObjectInfo);
            yield return new WaitForSeconds(0.3f);
        }
        Destroy(gameObject);
    }
}
