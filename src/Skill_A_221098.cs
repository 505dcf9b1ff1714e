using UnityEngine;
using System.Collections;
using Model;

/// <summary>
/// Bullets and a bomb on one enemy: the guns ("Sub1") fire the bullet info's shot_cnt hits 0.08 s
/// apart, then the bomb ("Sub2") lands its one hit; the skill ends 0.3 s later.
/// </summary>
public class Skill_A_221098 : MonoBehaviour
{
    AttackObjectInfo bulletAttackInfo;
    AttackObjectInfo bombAttackInfo;

    GameObject goBullet;
    GameObject goBomb;

    void Awake()
    {
        goBullet = transform.FindChild("Sub1").gameObject;
        goBomb = transform.FindChild("Sub2").gameObject;
        goBullet.SetActive(false);
        goBomb.SetActive(false);
    }

    public void Init(AttackObjectInfo bulletInfo, AttackObjectInfo bombInfo)
    {
        bulletAttackInfo = bulletInfo;
        bombAttackInfo = bombInfo;
    }

    IEnumerator Start()
    {
        while (SkillAnimation.IsWaiting(bulletAttackInfo))
        {
            yield return null;
        }
        if (!SkillAnimation.IsStopped(bulletAttackInfo))
        {
            goBullet.SetActive(true);
            yield return StartCoroutine(SkillAnimation.Shots(bulletAttackInfo, 0.08f));
            goBomb.SetActive(true);
            yield return StartCoroutine(SkillAnimation.Shots(bombAttackInfo, 0.3f));
        }
        Destroy(gameObject);
    }
}
