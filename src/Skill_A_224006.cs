/*
 * Plays a three-beam raid skill: three laser sprite sheets widen one after another, each beam
 * starts a shower of eight falling meteors on its matching attack point, and after a fixed delay
 * every target in attackObjectInfoList receives its attack at once. The beams then narrow back and
 * the object destroys itself. The spawner must assign attackObjectInfoList; Start polls for it and
 * gives up if the battle leaves GAMEPLAY first. The meteors sit under this object's attack points
 * and only animate, so the hits come from the timed call in Start, not from the meteors landing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_224006 : MonoBehaviour
{
    /// <summary>
    /// Beams and attack points are paired by index 0 to 2, matching the Sub1 to Sub3 children;
    /// DownFallMeteor uses the same index to pick a meteor's parent.
    /// </summary>
    HTSpriteSheet[] lazerSprSheet = new HTSpriteSheet[3];
    Transform[] attackPointTran = new Transform[3];

    public List<Model.AttackObjectInfo> attackObjectInfoList { get; set; }

    void Awake()
    {
        lazerSprSheet[0] = this.transform.FindChild("Lazer").FindChild("Sub1").GetComponent<HTSpriteSheet>();
        lazerSprSheet[1] = this.transform.FindChild("Lazer").FindChild("Sub2").GetComponent<HTSpriteSheet>();
        lazerSprSheet[2] = this.transform.FindChild("Lazer").FindChild("Sub3").GetComponent<HTSpriteSheet>();

        attackPointTran[0] = this.transform.FindChild("AttackPoint").FindChild("Sub1");
        attackPointTran[1] = this.transform.FindChild("AttackPoint").FindChild("Sub2");
        attackPointTran[2] = this.transform.FindChild("AttackPoint").FindChild("Sub3");

        // Beams stay hidden until Start has a target list, so nothing shows while the object waits
        // to be configured.
        for (int i = 0; i < lazerSprSheet.Length; i++)
        {
            HTSpriteSheet sprSheet = lazerSprSheet[i];
            sprSheet.gameObject.SetActive(false);
        }
    }

    IEnumerator Start()
    {
        // Destroy is deferred to the end of the frame, so the loop yields and the coroutine stops
        // along with the object.
        while (attackObjectInfoList == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(this.gameObject);
                yield return null;
            }

            yield return null;
        }

        int cnt = 0;

        for (int i = 0; i < lazerSprSheet.Length; i++)
        {
            HTSpriteSheet sprSheet = lazerSprSheet[i];

            // Both size ends start 25 wide and tween to 256 over 0.3 s, so each beam opens
            // sideways while its 1024 height stays fixed.
            sprSheet.sizeStart = new Vector3(25, 1024, 1);
            sprSheet.sizeEnd = new Vector3(25, 1024, 1);

            HOTween.To(sprSheet, 0.3f, new TweenParms().Prop("sizeStart", new Vector3(256, 1024, 1)));
            HOTween.To(sprSheet, 0.3f, new TweenParms().Prop("sizeEnd", new Vector3(256, 1024, 1)));
            sprSheet.gameObject.SetActive(true);

            // With a 0.1 s stagger, beam 0 opens first and beam 2 about 0.2 s later; each beam's
            // meteors start 0.1 s after it appears, and cnt always equals i here.
            yield return new WaitForSeconds(0.1f);

            StartCoroutine(DownFallMeteor(cnt));
            cnt++;
        }

        // Hits land 1.5 s after the last beam's meteors begin, wherever the meteors are in their
        // fall.
        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < attackObjectInfoList.Count; i++)
        {
            Model.AttackObjectInfo aoi = attackObjectInfoList[i];

            // Targets already destroyed are skipped; the rest get their AttackObjectInfo directly.
            if (aoi.go_Target != null)
            {
                aoi.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(aoi);
            }
        }

        // Narrowing reuses 0.3 s tweens back to width 25, again staggered by 0.1 s; the 1.6 s wait
        // afterwards lets the shrink and remaining meteors play before the whole object, meteors
        // included, is destroyed.
        for (int i = 0; i < lazerSprSheet.Length; i++)
        {
            HTSpriteSheet sprSheet = lazerSprSheet[i];
            HOTween.To(sprSheet, 0.3f, new TweenParms().Prop("sizeStart", new Vector3(25, 1024, 1)));
            HOTween.To(sprSheet, 0.3f, new TweenParms().Prop("sizeEnd", new Vector3(25, 1024, 1)));
            sprSheet.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(1.6f);

        Destroy(gameObject);
        yield break;
    }

    /// <summary>
    /// Spawns eight meteors 0.15 s apart under the attack point chosen by cnt; a cnt outside 0 to 2
    /// leaves the meteor unparented.
    /// </summary>
    IEnumerator DownFallMeteor(int cnt)
    {
        for (int i = 0; i < 8; i++)
        {
            GameObject goBullet = Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_O_224006) as GameObject;
            switch (cnt)
            {
                case 0:
                    goBullet.transform.parent = attackPointTran[0];
                    break;
                case 1:
                    goBullet.transform.parent = attackPointTran[1];
                    break;
                case 2:
                    goBullet.transform.parent = attackPointTran[2];
                    break;
            }
            // i % 4 cycles through four lanes at x = -150, -50, 50 and 150, so eight meteors cover
            // each lane twice; for example i = 5 gives 1 and x = -50.
            switch (i % 4)
            {
                case 0:
                    goBullet.transform.localPosition = Vector3.left * 150;
                    break;
                case 1:
                    goBullet.transform.localPosition = Vector3.left * 50;
                    break;
                case 2:
                    goBullet.transform.localPosition = Vector3.right * 50;
                    break;
                case 3:
                    goBullet.transform.localPosition = Vector3.right * 150;
                    break;
            }
            goBullet.transform.localScale = Vector3.one;
            // isReady is set right after AddComponent, before the meteor's Start runs, so the
            // meteor begins its fall without waiting.
            goBullet.AddComponent<Skill_A_O_224006>().isReady = true;

            yield return new WaitForSeconds(0.15f);
        }

        yield return null;
    }
}
