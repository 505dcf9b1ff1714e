/*
 * Animates a projectile that waits for its attack data, flies from its spawn point to the target
 * over 0.3 seconds, and destroys itself when done. The target point gets a small random offset. On
 * arrival the projectile hands the attack to the target's BattleUnitCtr and plays an explosion. It
 * is destroyed early if there is no target or the battle is not in gameplay.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_A_O_221078 : MonoBehaviour
{
    public Model.AttackObjectInfo attackObjectInfo { get; set; }		

    GameObject goBullet;
    GameObject goTail;
    GameObject goExplo;
    Transform uiRoot;
	
    void Awake ()
    {
        this.uiRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
        this.goBullet = this.transform.FindChild("bullet").gameObject;
        this.goTail = this.transform.FindChild("Tail").gameObject;
        this.goExplo = this.transform.FindChild("Explo").gameObject;

        this.goBullet.SetActive(false);
        this.goTail.SetActive(false);
    }

    IEnumerator Start ()
    {
        // Start polls each frame until attackObjectInfo is assigned, so the spawner can set it
        // after instantiation.
        while (this.attackObjectInfo == null)
            yield return null;

        if (this.attackObjectInfo.go_Target == null)
        {
            Destroy(this.gameObject);
            yield break;
        }

        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
        {
            Destroy(this.gameObject);
            yield break;
        }

        this.transform.parent = this.uiRoot;
        Vector3 rndPos = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.2f, 0.2f), 0);
        Vector3 targetPos = this.attackObjectInfo.go_Target.transform.position + rndPos;
        // The offset is recorded on the attack info, which is later passed to the target.
        this.attackObjectInfo.tfAttackRandPos = rndPos;

        var angle = Common.ContAngle2(this.transform.position, targetPos);
        // startRotation is in radians, hence the conversion from the degree angle.
        this.goBullet.particleSystem.startRotation = -angle * Mathf.Deg2Rad;

        Tweener tween = HOTween.To(this.transform, 0.3f, new TweenParms().Prop("position", targetPos).Ease(EaseType.Linear));
        this.goBullet.SetActive(true);
        this.goTail.SetActive(true);

        while(!tween.isComplete)
            yield return null;

        // Stopping emission at arrival keeps new bullet particles from spawning at the impact
        // point.
        this.goBullet.particleSystem.enableEmission = false;
        this.attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(this.attackObjectInfo);
        this.goExplo.particleSystem.Emit(1);
        while (this.goExplo.particleSystem.isPlaying)
        {
            // Leaving gameplay ends the wait for the explosion, so the object is destroyed right
            // away.
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
                break;
            yield return null;
        }

        Destroy(this.gameObject);
    }	
}
