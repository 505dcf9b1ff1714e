/*
 * Runs one triple-barrel volley skill. After the spawner sets the properties and flips isReady,
 * the coroutine aims the shooter group at one enemy slot, flashes the barrels in, recoils, and
 * fires nine volleys of three Skill_A_O_221032 bullets 0.07 s apart. Each bullet is parented to a
 * barrel and gets a slot code (bulletNumber) plus the AttackObjectInfo whose target stands in the
 * matching position, so the bullets deliver the hits, not this object. The coroutine then waits
 * for every bullet to destroy itself, fades the barrel sprites out and destroys itself. Awake
 * caches and hides the sprites before any of this runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Model;

public class Skill_A_221032 : MonoBehaviour
{
    /// <summary>
    /// goShooter is the root of the barrel group and the two sub shooters are found as its
    /// children, so rotating it aims all three barrels at once.
    /// </summary>
    private GameObject goShooter;
    private GameObject goSubShooter1;
    private GameObject goSubShooter2;
    /// <summary>
    /// Each barrel has a normal sprite and a "White" overlay; both are shown at full alpha and then
    /// only the overlay fades, which gives a flash.
    /// </summary>
    private UISprite sprMainShooter;
    private UISprite sprMainShooterWhite;
    private UISprite sprSubShooter1;
    private UISprite sprSubShooter1White;
    private UISprite sprSubShooter2;
    private UISprite sprSubShooter2White;

    /// <summary>
    /// Index 0 supplies the attacker that is checked before anything is shown, and each bullet
    /// picks its own entry by target position.
    /// </summary>
    public List<AttackObjectInfo> attackObjectInfoList { get; set; }
    /// <summary>
    /// A value of 1 selects the first lane (position indices 0-2, unit positions L1_x); any other
    /// value selects the second lane (indices 3-5, L2_x).
    /// </summary>
    public int lineNumber { get; set; }
    public State.UNIT_TEAM team { get; set; }
    /// <summary>
    /// Start polls this flag every frame, so the spawner must assign attackObjectInfoList,
    /// lineNumber and team before setting it true.
    /// </summary>
    public bool isReady { get; set; }

    IEnumerator Start()
    {
        // If the battle leaves GAMEPLAY before the skill is armed, the object removes itself
        // instead of waiting forever.
        while (isReady == false)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(this.gameObject);
                yield break;
            }
            yield return null;
        }

        // Aborts with no visuals if the attacker is gone or dead; indexing [0] requires the list
        // to hold at least one entry.
        if (this.attackObjectInfoList[0].go_Attacker == null)
        {
            Destroy(this.gameObject);
            yield break;
        }
        else if (this.attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
        {
            Destroy(this.gameObject);
            yield break;
        }

        Vector3 targetPos;
        float angle;

        // The barrel group aims at the middle slot of the chosen lane on the opposing side: index
        // 1 for lane 1, index 4 otherwise; P1 aims at p2 positions and any other team at p1
        // positions.
        if (lineNumber == 1)
        {
            if (team == State.UNIT_TEAM.P1)
            {
                targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[1].transform.position;
                angle = Common.ContAngle2(this.transform.position, targetPos);
                goShooter.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
            }
            else
            {
                targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[1].transform.position;
                angle = Common.ContAngle2(this.transform.position, targetPos);
                goShooter.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
            }
        }
        else
        {
            if (team == State.UNIT_TEAM.P1)
            {
                targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[4].transform.position;
                angle = Common.ContAngle2(this.transform.position, targetPos);
                goShooter.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
            }
            else
            {
                targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[4].transform.position;
                angle = Common.ContAngle2(this.transform.position, targetPos);
                goShooter.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
            }
        }

        // The sprites were hidden in Awake and appear only once the aim is set.
        sprMainShooter.alpha = 1;
        sprMainShooterWhite.alpha = 1;
        sprSubShooter1.alpha = 1;
        sprSubShooter1White.alpha = 1;
        sprSubShooter2.alpha = 1;
        sprSubShooter2White.alpha = 1;

        // Only the main overlay's fade is kept; the two sub fades use the same 0.5 s, so waiting
        // on this one covers all three.
        Tweener tweener = HOTween.To(sprMainShooterWhite, 0.5f, new TweenParms().Prop("alpha", 0f));
        HOTween.To(sprSubShooter1White, 0.5f, new TweenParms().Prop("alpha", 0f));
        HOTween.To(sprSubShooter2White, 0.5f, new TweenParms().Prop("alpha", 0f));
        // From tweens the barrel group out of a point 130 units back along the away-from-target
        // direction into its current local position, so it slides forward while the flash fades.
        HOTween.From(goShooter.transform, 0.5f, new TweenParms().Prop("localPosition", (this.transform.position - targetPos).normalized * 130));

        while (tweener.isComplete == false)
        {
            yield return null;
        }

        // Recoil: the whole object eases out to 30 units along the away-from-target direction over
        // 0.5 s; it is not awaited, so firing starts while it moves.
        HOTween.To(this.transform, 0.5f, new TweenParms().Prop("localPosition", (this.transform.position - targetPos).normalized * 30).Ease(EaseType.EaseOutQuint));

        // Holds every spawned bullet so the skill can tell when all of them are gone.
        List<GameObject> goBulletList = new List<GameObject>();

        // Nine volleys of three give 27 bullets, launched over about 0.63 s (9 × 0.07 s).
        int shootCnt = 0;
        while (shootCnt < 9)
        {
            // i picks the barrel: 0 is the main barrel (bulletNumber 2, slot _2), 1 the first sub
            // barrel (bulletNumber 1, slot _1), 2 the second sub barrel (bulletNumber 3, slot _3).
            for (int i = 0; i < 3; i++)
            {
                GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221032) as GameObject;
                if (i == 0)
                {
                    // The parent is set before local position and scale are zeroed, so the bullet
                    // starts exactly at the barrel's origin.
                    go.transform.parent = goShooter.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;

                    // AddComponent runs the bullet's Awake at once while its Start waits on
                    // isReady, so the fields below are filled before the bullet acts.
                    Skill_A_O_221032 ao = go.AddComponent<Skill_A_O_221032>();
                    ao.bulletNumber = 2;
                    ao.lineNumber = lineNumber;
                    ao.team = team;

                    if (this.attackObjectInfoList != null)
                    {
                        // SingleOrDefault gives null when no target stands in the slot and throws
                        // if more than one entry matches; every volley hands the same entry to a
                        // new bullet, so one target can be reported hit up to nine times.
                        AttackObjectInfo aoi = this.attackObjectInfoList.SingleOrDefault(
                            (AttackObjectInfo info) =>
                            {
                                if (lineNumber == 1)
                                {
                                    BattleUnitCtr uc = info.go_Target.GetComponent<BattleUnitCtr>();
                                    if (uc.unitPosition == State.UNIT_POSITION.L1_2)
                                    {
                                        return true;
                                    }
                                }
                                else
                                {
                                    BattleUnitCtr uc = info.go_Target.GetComponent<BattleUnitCtr>();
                                    if (uc.unitPosition == State.UNIT_POSITION.L2_2)
                                    {
                                        return true;
                                    }
                                }
                                return false;
                            });

                        // With a null attackObjectInfo the bullet still flies and explodes but
                        // reports to no unit.
                        if (aoi != null)
                        {
                            ao.attackObjectInfo = aoi;
                        }
                        else
                        {
                            ao.attackObjectInfo = null;
                        }
                    }
                    else
                    {
                        ao.attackObjectInfo = null;
                    }

                    // This must come last, because it releases the bullet's waiting Start loop.
                    ao.isReady = true;

                    goBulletList.Add(go);
                }
                else if (i == 1)
                {
                    go.transform.parent = goSubShooter1.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;

                    Skill_A_O_221032 ao = go.AddComponent<Skill_A_O_221032>();
                    // In Skill_A_O_221032, bulletNumber 1 targets position index 0 on lane 1 and
                    // index 3 otherwise.
                    ao.bulletNumber = 1;
                    ao.lineNumber = lineNumber;
                    ao.team = team;

                    if (this.attackObjectInfoList != null)
                    {
                        AttackObjectInfo aoi = this.attackObjectInfoList.SingleOrDefault(
                            (AttackObjectInfo info) =>
                            {
                                if (lineNumber == 1)
                                {
                                    BattleUnitCtr uc = info.go_Target.GetComponent<BattleUnitCtr>();
                                    if (uc.unitPosition == State.UNIT_POSITION.L1_1)
                                    {
                                        return true;
                                    }
                                }
                                else
                                {
                                    BattleUnitCtr uc = info.go_Target.GetComponent<BattleUnitCtr>();
                                    if (uc.unitPosition == State.UNIT_POSITION.L2_1)
                                    {
                                        return true;
                                    }
                                }
                                return false;
                            });

                        if (aoi != null)
                        {
                            ao.attackObjectInfo = aoi;
                        }
                        else
                        {
                            ao.attackObjectInfo = null;
                        }
                    }
                    else
                    {
                        ao.attackObjectInfo = null;
                    }

                    ao.isReady = true;

                    goBulletList.Add(go);
                }
                else
                {
                    go.transform.parent = goSubShooter2.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;

                    Skill_A_O_221032 ao = go.AddComponent<Skill_A_O_221032>();
                    // bulletNumber 3 falls into the bullet's "other" branch: index 2 on lane 1 and
                    // index 5 otherwise.
                    ao.bulletNumber = 3;
                    ao.lineNumber = lineNumber;
                    ao.team = team;

                    if (this.attackObjectInfoList != null)
                    {
                        AttackObjectInfo aoi = this.attackObjectInfoList.SingleOrDefault(
                            (AttackObjectInfo info) =>
                            {
                                if (lineNumber == 1)
                                {
                                    BattleUnitCtr uc = info.go_Target.GetComponent<BattleUnitCtr>();
                                    if (uc.unitPosition == State.UNIT_POSITION.L1_3)
                                    {
                                        return true;
                                    }
                                }
                                else
                                {
                                    BattleUnitCtr uc = info.go_Target.GetComponent<BattleUnitCtr>();
                                    if (uc.unitPosition == State.UNIT_POSITION.L2_3)
                                    {
                                        return true;
                                    }
                                }
                                return false;
                            });

                        if (aoi != null)
                        {
                            ao.attackObjectInfo = aoi;
                        }
                        else
                        {
                            ao.attackObjectInfo = null;
                        }
                    }
                    else
                    {
                        ao.attackObjectInfo = null;
                    }

                    ao.isReady = true;

                    goBulletList.Add(go);
                }
            }

            // Spacing between volleys; all three bullets of a volley leave in the same frame.
            yield return new WaitForSeconds(0.07f);

            shootCnt++;
        }

        // Destroyed Unity objects compare equal to null, so this counts bullets that have removed
        // themselves and ends only when all 27 have; the loop has no battle-state exit of its own.
        while (true)
        {
            int cnt = 0;
            for (int i = 0; i < goBulletList.Count; i++)
            {
                GameObject goBullet = goBulletList[i];
                if (goBullet == null)
                {
                    cnt++;
                }
            }

            if (cnt == goBulletList.Count)
            {
                break;
            }

            yield return null;
        }

        // The main fade runs 0.31 s against 0.3 s for the subs, so once it completes the others
        // have finished too.
        tweener = HOTween.To(sprMainShooter, 0.31f, new TweenParms().Prop("alpha", 0f));
        HOTween.To(sprSubShooter1, 0.3f, new TweenParms().Prop("alpha", 0f));
        HOTween.To(sprSubShooter2, 0.3f, new TweenParms().Prop("alpha", 0f));

        while (tweener.isComplete == false)
        {
            yield return null;
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Runs before Start and before the spawner sets any property: caches the barrel objects and
    /// sprites by child name and hides them all.
    /// </summary>
    void Awake()
    {
        goShooter = this.transform.FindChild("Shooter").gameObject;
        // The child "Sub2" becomes goSubShooter1 and "Sub3" becomes goSubShooter2, while the main
        // barrel's sprites sit under "Sub1".
        goSubShooter1 = goShooter.transform.FindChild("Sub2").gameObject;
        goSubShooter2 = goShooter.transform.FindChild("Sub3").gameObject;

        sprMainShooter = goShooter.transform.FindChild("Sub1").FindChild("Sprite").GetComponent<UISprite>();
        sprMainShooterWhite = goShooter.transform.FindChild("Sub1").FindChild("White").GetComponent<UISprite>();
        sprSubShooter1 = goSubShooter1.transform.FindChild("Sprite").GetComponent<UISprite>();
        sprSubShooter2 = goSubShooter2.transform.FindChild("Sprite").GetComponent<UISprite>();
        sprSubShooter1White = goSubShooter1.transform.FindChild("White").GetComponent<UISprite>();
        sprSubShooter2White = goSubShooter2.transform.FindChild("White").GetComponent<UISprite>();

        sprMainShooter.alpha = 0;
        sprMainShooterWhite.alpha = 0;
        sprSubShooter1.alpha = 0;
        sprSubShooter1White.alpha = 0;
        sprSubShooter2.alpha = 0;
        sprSubShooter2White.alpha = 0;
    }
}
