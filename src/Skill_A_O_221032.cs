/*
 * Drives one bullet of the volley spawned by Skill_A_221032. After isReady it maps lineNumber,
 * bulletNumber and team to one enemy slot position, turns the matching bullet sprite toward it and
 * flies there in 0.2 s. On arrival it hides the sprite, shows an explosion at a random offset and
 * passes attackObjectInfo to the target unit if there is one. It destroys itself once the
 * explosion object is gone or the battle leaves GAMEPLAY, and the spawner waits on that.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Model;

public class Skill_A_O_221032 : MonoBehaviour
{
    private UISprite sprMainBullet;
    private UISprite sprSubBullet;
    private GameObject goExplo;

    /// <summary>
    /// May be null, in which case the bullet is only a visual.
    /// </summary>
    public AttackObjectInfo attackObjectInfo { get; set; }
    /// <summary>
    /// Slot code: 2 is the lane's middle slot, 1 the first and any other value the third; on lane 1
    /// they map to position indices 1, 0 and 2, on the other lane to 4, 3 and 5.
    /// </summary>
    public int bulletNumber { get; set; }
    public int lineNumber { get; set; }
    public State.UNIT_TEAM team { get; set; }
    public bool isReady { get; set; }

    IEnumerator Start()
    {
        // Set true by the spawner after the other properties; leaving GAMEPLAY first destroys the
        // bullet.
        while (isReady == false)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(this.gameObject);
                yield break;
            }
            yield return null;
        }

        Vector3 targetPos;

        // P1 bullets aim at p2 positions and every other team at p1 positions; for example
        // lineNumber 2, bulletNumber 3 and team P1 give p2_Position[5].
        if (lineNumber == 1)
        {
            if (bulletNumber == 2)
            {
                if (team == State.UNIT_TEAM.P1)
                {
                    targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[1].transform.position;
                }
                else
                {
                    targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[1].transform.position;
                }
            }
            else
            {
                if (team == State.UNIT_TEAM.P1)
                {
                    if (bulletNumber == 1)
                    {
                        targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[0].transform.position;
                    }
                    else
                    {
                        targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[2].transform.position;
                    }
                }
                else
                {
                    if (bulletNumber == 1)
                    {
                        targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[0].transform.position;
                    }
                    else
                    {
                        targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[2].transform.position;
                    }

                }
            }
        }
        else
        {
            if (bulletNumber == 2)
            {
                if (team == State.UNIT_TEAM.P1)
                {
                    targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[4].transform.position;
                }
                else
                {
                    targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[4].transform.position;
                }
            }
            else
            {
                if (team == State.UNIT_TEAM.P1)
                {
                    if (bulletNumber == 1)
                    {
                        targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[3].transform.position;
                    }
                    else
                    {
                        targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[5].transform.position;
                    }
                }
                else
                {
                    if (bulletNumber == 1)
                    {
                        targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[3].transform.position;
                    }
                    else
                    {
                        targetPos = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[5].transform.position;
                    }
                }
            }
        }

        float angle = Common.ContAngle2(this.transform.position, targetPos);
        UISprite sprBullet;
        // bulletNumber 2 uses the "Bullet1" sprite and every other number uses "Bullet2"; only the
        // chosen sprite is rotated and shown.
        if (bulletNumber == 2)
        {
            sprBullet = this.sprMainBullet;
        }
        else
        {
            sprBullet = this.sprSubBullet;
        }

        sprBullet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
        sprBullet.alpha = 1;

        // Tweens the world position, so the flight ends on the slot itself regardless of the
        // parent's recoil movement.
        Tweener tweener = HOTween.To(this.transform, 0.2f, new TweenParms().Prop("position", targetPos).Ease(EaseType.Linear));

        while (tweener.isComplete == false)
        {
            yield return null;
        }

        sprBullet.alpha = 0;

        // x and y each shift by up to 100 units either way, so the 27 explosions of a volley do
        // not stack on one point.
        Vector3 rndPos = new Vector3(Random.Range(-100f, 100f), Random.Range(-100f, 100f), 0);
        goExplo.transform.localPosition += rndPos;
        goExplo.SetActive(true);

        // The hit is reported on arrival, not at spawn time.
        if (attackObjectInfo != null)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        // goExplo compares equal to null only after that object has been destroyed, so the bullet
        // stays alive while the explosion plays.
        while (goExplo != null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }
            yield return null;
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Caches the two bullet sprites and the explosion child and hides them; this runs during
    /// AddComponent, before the spawner sets any property.
    /// </summary>
    void Awake()
    {
        sprMainBullet = this.transform.FindChild("Bullet1").GetComponent<UISprite>();
        sprSubBullet = this.transform.FindChild("Bullet2").GetComponent<UISprite>();
        goExplo = this.transform.FindChild("Explo").gameObject;

        sprMainBullet.alpha = 0;
        sprSubBullet.alpha = 0;
        goExplo.SetActive(false);
    }
}
