/*
 * Moves a bullet from its spawn point to the target's exact position over one second, accelerating
 * sharply, while a smoke trail is shown. Awake hides every child, and Start waits for
 * attackObjectInfo before launching. On arrival it swaps the bullet for the explosion, reports the
 * hit to the target, shakes the camera and detaches the smoke so it can fade on its own. The
 * object is destroyed when the explosion disappears or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Model;

public class Skill_A_O_221004 : MonoBehaviour {
	private UISprite sprBullet;
	private GameObject goExplo;
	private GameObject goSmoke;
	
	public AttackObjectInfo attackObjectInfo {
		get;
		set;
	}
	
	private void Awake() {
		sprBullet = transform.FindChild ("Sub1").GetComponent<UISprite> ();
		goExplo = transform.FindChild ("Sub2").gameObject;
		goSmoke = transform.FindChild ("Sub3").gameObject;
		sprBullet.alpha = 0;
		goExplo.SetActive (false);
		goSmoke.SetActive (false);
	}
	
	private IEnumerator Start() {
		while(attackObjectInfo == null) {
			yield return null;
		}
		if(attackObjectInfo.go_Target == null) {
			Destroy(this.gameObject);
			yield break;
		}
		
		goSmoke.SetActive (true);
		
		Vector3 targetPos = attackObjectInfo.go_Target.transform.position;
		float angle = Common.ContAngle (gameObject.transform.position, targetPos);
		sprBullet.transform.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, angle));
		
		TweenParms parms = new TweenParms ();
		parms.Prop ("position", targetPos); 
		// EaseInExpo keeps the bullet slow for most of the second and then rushes it into the
		// target.
		parms.Ease (EaseType.EaseInExpo); 
		Tweener tweener = HOTween.To (gameObject.transform, 1f, parms); 
		
		sprBullet.alpha = 1f;
		
		while(!tweener.isComplete) {
			yield return null;
		}
		
		sprBullet.alpha = 0;
		goExplo.SetActive (true);
		
		if (attackObjectInfo.go_Target != null) {
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		
		BattleDataManager.Ins.battleManager.shakeCamera.DoShakeFor221017 ();
		// Unparenting keeps the smoke alive when this object is destroyed, because destroying a
		// parent also destroys its children.
		goSmoke.transform.parent = null;
		
		// Emission stops and the lifetime is set to the emitter's maxEnergy, the longest a
		// particle can live, so existing puffs can finish rather than being cut off.
		PrefabLifeTime pl = goSmoke.AddComponent<PrefabLifeTime>();
		goSmoke.GetComponent<ParticleEmitter> ().emit = false;
		pl.pfLifeTime = goSmoke.GetComponent<ParticleEmitter> ().maxEnergy;
		
		// Waits until the explosion object is gone, or breaks early if the battle has left
		// GAMEPLAY.
		while(goExplo != null) {
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
				break;
			}
			yield return null;
		}
		Destroy(gameObject);
	}	
}
