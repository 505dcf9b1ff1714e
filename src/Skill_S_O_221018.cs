/*
 * Plays a charge-and-beam skill once tranAttacker and tranTarget are set. A ready sprite pops up
 * and cycles frames, then a shock effect whites out the screen and shakes the camera three times.
 * After the shock object is gone, a beam sprite sheet is aimed and stretched from attacker to
 * target. When the beam effect has been destroyed, the ready sprite fades out and the object
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_S_O_221018 : MonoBehaviour
{
    #region Declaration, Property
    public GameObject goAttacker;
    public Transform tranAttacker;
    public Transform tranTarget;

    GameObject goReady;
    GameObject goShock;
    GameObject goAttack;
    HTSpriteSheet attackEffect;
	#endregion

	#region Unity Functions
	void Awake()
    {
        goReady = transform.FindChild("Ready").gameObject;
        goShock = transform.FindChild("Shock").gameObject;
        goAttack = transform.FindChild("Attack").gameObject;
        attackEffect = goAttack.transform.FindChild("Sub").GetComponent<HTSpriteSheet>();

        goAttack.SetActive(false);
        goReady.SetActive(false);
        goShock.SetActive(false);
    }

    IEnumerator Start()
    {
        while (tranAttacker == null || tranTarget == null)
        {
            yield return null;
        }

        goReady.SetActive(true);

        UISprite sprReady = goReady.GetComponent<UISprite>();
        TweenParms parms = new TweenParms();
        // Moves the ready sprite to y -110 in 0.1 s and then up to y 20 in 0.2 s. NewProp replaces
        // the earlier property, so the same parms are reused.
        parms.Prop("localPosition", new Vector3(20f, -110f, 0));

        Tweener tweener = HOTween.To(goReady.transform, 0.1f, parms);

        while (tweener.isComplete == false)
        {
            yield return null;
        }

        parms.NewProp("localPosition", new Vector3(20f, 20f, 0));
        tweener = HOTween.To(goReady.transform, 0.2f, parms);

        while (tweener.isComplete == false)
        {
            yield return null;
        }

        sprReady.spriteName = "221018_skill_ready1";
        yield return new WaitForSeconds(0.01f);
        sprReady.spriteName = "221018_skill_ready2";
        yield return new WaitForSeconds(0.05f);
        sprReady.spriteName = "221018_skill_ready3";
        // The three frames are held for 0.01 s, 0.05 s and 0.4 s.
        yield return new WaitForSeconds(0.4f);

        goShock.SetActive(true);
        BattleDataManager.Ins.battleManager.cameraLookAndScaleControll.WhiteOut(0.25f);
        // Three shakes follow, 0.15 s apart.
        BattleDataManager.Ins.battleManager.shakeCamera.DoShake(0.02f);

        yield return new WaitForSeconds(0.15f);

        BattleDataManager.Ins.battleManager.shakeCamera.DoShake(0.02f);

        yield return new WaitForSeconds(0.15f);

        BattleDataManager.Ins.battleManager.shakeCamera.DoShake(0.02f);

        parms.NewProp("localPosition", new Vector3(20f, -25f, 0));
        // This 3.5 s drift is not waited for; it runs on while the shock and beam play.
        tweener = HOTween.To(goReady.transform, 3.5f, parms);

        while (goShock != null)
        {
            yield return null;
        }

        float angle = Common.ContAngle(tranAttacker.position, tranTarget.position);
        goAttack.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
        goAttack.transform.localPosition = Vector3.down * 50f;

        // Beam length in local units is 600 per world unit of distance. For example, targets 1.5
        // units apart give range 900, a 900 by 900 sheet, and a centre offset of 360 along the
        // beam.
        float range = (tranTarget.position - tranAttacker.position).magnitude * 600;
        attackEffect.sizeStart = new Vector3(range, 900, 1);
        attackEffect.sizeEnd = new Vector3(range, 900, 1);
        // The sheet is turned a further 90 degrees from the aiming angle, with equal start and end
        // values so it does not spin.
        attackEffect.rotationStart = angle + 90;
        attackEffect.rotationEnd = angle + 90;
        attackEffect.transform.localPosition = new Vector3(0, range * 0.4f, 0);

        goAttack.SetActive(true);
        BattleDataManager.Ins.battleManager.cameraLookAndScaleControll.WhiteOut(0.25f);

        GameObject goAttackEffect = attackEffect.gameObject;

        while (goAttackEffect != null)
        {
            yield return null;
        }

        float time = 0f;

        while (true)
        {
            // time grows by 3 per second, so the fade lasts about a third of a second. Mathf.Lerp
            // clamps time at 1, which makes alpha exactly 0 and lets the check below end the loop.
            sprReady.alpha = Mathf.Lerp(1, 0, time);
            time += Time.deltaTime * 3f;

            if (sprReady.alpha == 0)
            {
                break;
            }
            yield return null;
        }

        Destroy(gameObject);
    }
	#endregion
}
