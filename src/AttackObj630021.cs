/*
 * Plays a projectile attack once its attack info is assigned. It moves itself and the muzzle flash
 * under the battle UI root, aims the flash at the target and tweens toward it over half a second.
 * It then reports the hit to the target's BattleUnitCtr and plays the explosion. Afterwards it
 * deactivates, goes back under the attacker and removes this component.
 */
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class AttackObj630021 : MonoBehaviour
{
    public Model.AttackObjectInfo aoi { get; set; }

    private Transform tranUIRoot;

    private GameObject goFire;
    private HTSpriteSheet sheetFire;
    private GameObject goBullet;
    private GameObject goExplo;

    private void Awake()
    {
        tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;

        goFire = transform.FindChild("Fire").gameObject;
        sheetFire = goFire.transform.FindChild("Sub").GetComponent<HTSpriteSheet>();

        goBullet = transform.FindChild("Bullet").gameObject;
        goExplo = transform.FindChild("Explo").gameObject;

        goBullet.SetActive(false);
    }

    private IEnumerator Start()
    {
        // Start waits here until aoi is assigned from outside, so assigning it is what starts the
        // attack.
        while (aoi == null)
            yield return null;

        // Both objects are detached from the attacker here and reattached during cleanup.
        goFire.transform.parent = tranUIRoot;
        transform.parent = tranUIRoot;

        Vector3 targetPos = aoi.go_Target.transform.position + aoi.tfAttackRandPos;
        float angle = Common.ContAngle2(transform.position, targetPos);
        goFire.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
        // The start rotation is offset by the aim angle; cleanup resets it to a fixed -90 degrees
        // instead of subtracting this offset.
        goFire.transform.FindChild("Sub").gameObject.particleSystem.startRotation += -angle * _MathF.d2rad;        
        goFire.transform.FindChild("Sub").gameObject.particleSystem.Play();

        Tweener tw = HOTween.To(transform, 0.5f, new TweenParms().Prop("position", targetPos).Ease(EaseType.Linear));
        goBullet.SetActive(true);

        // The hit is reported only after the tween finishes.
        while (!tw.isComplete)
            yield return null;

        goBullet.particleSystem.enableEmission = false;
        aoi.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(aoi);
        goExplo.particleSystem.Play();
        while (goExplo.particleSystem.isPlaying)
            yield return null;

        // Cleanup restores the parenting, position, scale and emission changed above.
        gameObject.SetActive(false);
        goFire.transform.parent = transform;
        transform.parent = aoi.go_Attacker.transform;
        transform.position = aoi.go_Attacker.transform.position;
        goFire.transform.localPosition = Vector3.zero;
        goFire.transform.localScale = Vector3.one;
        goFire.transform.FindChild("Sub").gameObject.particleSystem.startRotation = -90 * _MathF.d2rad;
        goBullet.particleSystem.enableEmission = true;
        Destroy(this);
        yield break;
    }
}
