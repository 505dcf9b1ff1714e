using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Model;

/// <summary>
/// Ice bolt: leaves the caster, flies to the target in 0.5 s, explodes ("Explo") and hands the hit
/// on, then destroys itself 0.3 s later. The freeze follows in the skill's effect B.
/// </summary>
public class Skill_A_O_221009 : MonoBehaviour
{
    public AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goBullet;
    GameObject goExplo;

    void Awake()
    {
        goBullet = transform.FindChild("Bullet").gameObject;
        goExplo = transform.FindChild("Explo").gameObject;
        goExplo.SetActive(false);
    }

    IEnumerator Start()
    {
        while (SkillAnimation.IsWaiting(attackObjectInfo))
        {
            yield return null;
        }
        if (!SkillAnimation.IsStopped(attackObjectInfo) && attackObjectInfo.go_Target != null)
        {
            // Under the UI root the bolt flies in the battle's space, not the caster's.
            transform.parent = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
            Tweener tween = HOTween.To(transform, 0.5f, new TweenParms().Prop("position", attackObjectInfo.go_Target.transform.position).Ease(EaseType.EaseInQuad));
            while (!tween.isComplete)
            {
                yield return null;
            }
            goBullet.SetActive(false);
            goExplo.SetActive(true);
            SkillAnimation.Hit(attackObjectInfo);
            yield return new WaitForSeconds(0.3f);
        }
        Destroy(gameObject);
    }
}
