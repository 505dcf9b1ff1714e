/*
 * Arcing projectile for Skill_A_221030. It moves linearly to the target over aniEndTime while its
 * sprite spins and a two-step sequence lifts the sprite 400 local units and brings it back down,
 * which draws an arc. On arrival it shows an explosion, reports the hit, shakes the camera and
 * waits for the explosion to go. It then detaches its tail particles with a lifetime and destroys
 * the fire effect and itself.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween ;
using Model ;

public class Skill_A_O_221030 : MonoBehaviour
{
    #region INTERFACE
    public AttackObjectInfo attackObjectInfo { get; set; }
    #endregion

    #region COMPONENT
    Transform tranUIRoot;
    GameObject goExlposion;
    UISprite sprBullet;
    GameObject goTail;

    GameObject goFire;
    ParticleSystem parFire;
    #endregion

    #region MEMBER
    /// <summary>
    /// This duration is shared by the move, the spin and the two halves of the arc sequence. The
    /// halves take 0.75s each, so the arc peaks halfway and lands as the move completes.
    /// </summary>
    float aniEndTime = 1.5f;
    #endregion
     

    #region MONO
    void Awake()
    {
        // The UI root comes from battleBgManager, not from a name lookup.
        tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
        sprBullet = this.transform.FindChild("Sub1").GetComponent<UISprite>();
        goExlposion = this.transform.FindChild("Sub2").gameObject;

        goTail = this.transform.FindChild("Sub1").FindChild("Tail").gameObject;
        goFire = this.transform.FindChild("Fire").gameObject;
        parFire = this.transform.FindChild("Fire").FindChild("Sub").particleSystem;


        goExlposion.SetActive(false);
        sprBullet.alpha = 0f;
    }

    IEnumerator Start()
    {

        while (null == attackObjectInfo)
        {
            yield return null;
        }

        // Battle state is checked only once, after attackObjectInfo is set.
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
        {
            Destroy(this.gameObject);
            yield break;
        }



        BattleUnitCtr buc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();

        // Both branches set the same sprite and fire rotations. Only the fire particle's
        // startRotation differs: π/4 radians (45°) for a P1 target, -π/4 otherwise. The fire is
        // moved under the UI root so it stays at the launch point.
        if (State.UNIT_TEAM.P1 == buc.unitTeam)
        {
            sprBullet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -45f));

            goFire.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 45));
            parFire.startRotation = Mathf.PI / 4f;
            goFire.transform.parent = tranUIRoot;
        }
        else
        {
            sprBullet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -45f));

            goFire.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 45));
            parFire.startRotation = -Mathf.PI / 4f;
            goFire.transform.parent = tranUIRoot;

        }

        // A single fire particle is emitted at launch.
        parFire.Emit(1);


        TweenParms parms = new TweenParms();
        TweenParms parms2 = new TweenParms();
        TweenParms parms3 = new TweenParms();
        TweenParms parms4 = new TweenParms();


        parms.Prop("position", attackObjectInfo.go_Target.transform.position);
        parms.Ease(EaseType.Linear);

        if (State.UNIT_TEAM.P1 == buc.unitTeam)
        {
            // The sprite spins to 155° on z for a P1 target and -155° otherwise, over the whole
            // flight.
            parms2.Prop("localRotation", new Vector3(0, 0, 155));
        }
        else
        {
            parms2.Prop("localRotation", new Vector3(0, 0, -155));
        }

        Tweener hotBullet = HOTween.To(this.transform,
                                      aniEndTime,
                                      parms
                                      );

        Tweener hot2 = HOTween.To(sprBullet.transform,
                                       aniEndTime,
                                       parms2
                                      );

        sprBullet.alpha = 1f;

        // Rising uses ease-out and falling uses ease-in, so the sprite slows near the top of the
        // arc and speeds up on the way down.
        parms3.Prop("localPosition", Vector3.up * 400f);
        parms3.Ease(EaseType.EaseOutCubic);

        parms4.Prop("localPosition", Vector3.zero);
        parms4.Ease(EaseType.EaseInCubic);

        SequenceParms seqParm = new SequenceParms();
        Sequence seq = new Sequence(seqParm);

        seq.Append(HOTween.To(sprBullet.transform, aniEndTime * 0.5f, parms3));
        seq.Append(HOTween.To(sprBullet.transform, aniEndTime * 0.5f, parms4));

        seq.Play();




        // Only the position tween is awaited, since the spin and the arc sequence end at the same
        // time.
        while (!hotBullet.isComplete)
        {
            yield return null;
        }


        goExlposion.SetActive(true);
        sprBullet.alpha = 0f;
        if (null != attackObjectInfo.go_Target)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        BattleDataManager.Ins.battleManager.shakeCamera.DoShake(0.02f);



        while (null != goExlposion)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }

            yield return null;
        }

        // The tail is given a lifetime from its ParticleEmitter maxEnergy and unparented. This
        // means destroying the projectile does not also remove particles already emitted.
        PrefabLifeTime plt = goTail.AddComponent<PrefabLifeTime>();
        plt.pfLifeTime = goTail.GetComponent<ParticleEmitter>().maxEnergy;
        goTail.transform.parent = null;
        Destroy(goFire);
        Destroy(this.gameObject);
    }
    #endregion
    #region SUB
    #endregion
}
