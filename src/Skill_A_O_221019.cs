/*
 * Plays a falling shot on one target. After 0.15 s the projectile drops 500 local units in 0.1 s
 * and is swapped for the explosion. The hit is reported if the target still has a BattleUnitCtr,
 * the camera shakes, and the object destroys itself once the explosion child is gone.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_A_O_221019 : MonoBehaviour
{
    #region Declaration, Property
    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goShootObj;
    GameObject goExplosionObj;
	#endregion

	#region Unity Functions
	void Awake()
    {
        goShootObj = transform.FindChild("SprObj").gameObject;
        goExplosionObj = transform.FindChild("Expo").gameObject;

        goShootObj.SetActive(false);
        goExplosionObj.SetActive(false);
    }
	
	IEnumerator Start()
    {
        TweenParms parms = new TweenParms();
        yield return new WaitForSeconds(0.15f);

        goShootObj.SetActive(true);
        // The end point is offset from the projectile's own local position, so it falls 500 units
        // straight down from where it was placed.
        parms.Prop("localPosition", new Vector3(goShootObj.transform.localPosition.x, goShootObj.transform.localPosition.y - 500, goShootObj.transform.localPosition.z));

        Tweener tweener = HOTween.To(goShootObj.transform, 0.1f, parms);

        while (tweener.isComplete == false)
        {
            yield return null;
        }

        goShootObj.SetActive(false);
        goExplosionObj.SetActive(true);
        // The target may have been destroyed before the shot landed.
        BattleUnitCtr buc = attackObjectInfo.go_Target != null ? attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>() : null;

        if (buc != null)
        {
            buc.AttackObjectReceived(attackObjectInfo);
        }
        BattleDataManager.Ins.battleManager.shakeCamera.DoShakeFor221007();

        // There is no battle-state check here; the wait ends only when the explosion object has
        // been destroyed.
        while (goExplosionObj != null)
        {
        	yield return null;
        }

        Destroy(gameObject);
    }
	#endregion
}
