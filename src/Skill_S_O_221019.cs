/*
 * Plays a two-shot skill for the unit in goAttacker. The left muzzle fire, bullet and dust start
 * together, with the bullet rising 1000 local units in 0.3 s. Once the left fire object is
 * destroyed, the right side fires the same way. Each shot also starts the attacker's
 * SkillReactionFor221007 reaction, and the object destroys itself when the right bullet's tween
 * completes.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_S_O_221019 : MonoBehaviour
{
    #region Declaration, Property
    /// <summary>
    /// Start waits until this is assigned.
    /// </summary>
    public GameObject goAttacker { get; set; }

    GameObject goFireLeft;
    GameObject goFireRight;
    GameObject goDust;
    GameObject goBulletLeft;
    GameObject goBulletRight;
	#endregion

	#region Unity Functions
	void Awake()
    {
        goFireLeft = transform.FindChild("Fire1").gameObject;
        goFireRight = transform.FindChild("Fire2").gameObject;
        goDust = transform.FindChild("Dust").gameObject;
        goBulletLeft = transform.FindChild("Bullet1").gameObject;
        goBulletRight = transform.FindChild("Bullet2").gameObject;

        goFireLeft.SetActive(false);
        goFireRight.SetActive(false);
        goDust.SetActive(false);
        goBulletLeft.SetActive(false);
        goBulletRight.SetActive(false);
    }
	
	IEnumerator Start()
    {
    	while(goAttacker == null)
        {
            yield return null;
        }
        BattleUnitCtr attackerBuc = goAttacker.GetComponent<BattleUnitCtr>();
        goFireLeft.SetActive(true);
        goBulletLeft.SetActive(true);
        goDust.SetActive(true);
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", new Vector3(goBulletLeft.transform.localPosition.x, goBulletLeft.transform.localPosition.y + 1000, goBulletLeft.transform.localPosition.z));
        parms.Ease(EaseType.Linear);
        Tweener tweener = HOTween.To(goBulletLeft.transform, 0.3f, parms);
        // The reaction coroutine runs on this component, so Unity stops it if this object is
        // destroyed before it finishes.
        StartCoroutine(attackerBuc.battleUnitReaction.SkillReactionFor221007());

        // The left bullet's tween is not waited for; the second shot is gated on the left fire
        // object alone.
        while (goFireLeft != null)
        {
            yield return null;
        }

        goFireRight.SetActive(true);
        goBulletRight.SetActive(true);
        StartCoroutine(attackerBuc.battleUnitReaction.SkillReactionFor221007());
        // NewProp replaces the left bullet's property, so parms now holds only the right bullet's
        // end point.
        parms.NewProp("localPosition", new Vector3(goBulletRight.transform.localPosition.x, goBulletRight.transform.localPosition.y + 1000, goBulletRight.transform.localPosition.z));
        parms.Ease(EaseType.Linear);
        tweener = HOTween.To(goBulletRight.transform, 0.3f, parms);

        while (tweener.isComplete == false)
        {
            yield return null;
        }

        Destroy(gameObject);
    }
	#endregion
}
