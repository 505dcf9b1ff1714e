/*
 * Flies a bullet sprite in an arc to the target, then explodes there. The root moves linearly to
 * the target over aniEndTime. Meanwhile the sprite spins and a sequence lifts it 400 units and
 * drops it back, which draws the arc. A fire particle is reparented to the UI root and emits once
 * at launch. When the root arrives, the sprite is hidden and the explosion shown, and the hit is
 * reported. The camera shakes. After the explosion, the tail trail is detached with a lifetime and
 * the fire and bullet are destroyed.
 */
using Holoville.HOTween;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class Skill_A_O_221052 : MonoBehaviour 
{
	Transform tranUIRoot;
	
	GameObject goExlposion = null;
	UISprite sprBullet = null;
	
	GameObject goTail = null;
	
	GameObject goFire = null;
	ParticleSystem parFire = null;
	
	/// <summary>
	/// Flight time in seconds; the rise and fall below each take half, so 0.75 + 0.75 matches the
	/// 1.5 second flight.
	/// </summary>
	float aniEndTime = 1.5f;
	
	public Model.AttackObjectInfo attackObjectInfo { get; set; }
	
	void Awake()
	{
		// Awake reads the battle manager's UI root, so the battle manager must already exist when
		// this object is created.
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		
		sprBullet = this.transform.FindChild("Sub1").GetComponent<UISprite>();
		goExlposion = this.transform.FindChild("Sub2").gameObject;
		
		goTail = this.transform.FindChild("Sub1").FindChild("Tail").gameObject;
		
		goFire = this.transform.FindChild("Fire").gameObject;
		parFire = this.transform.FindChild("Fire").FindChild("Sub").particleSystem;
		
		goExlposion.SetActive(false);
		// Keeps the sprite invisible until the flight starts.
		sprBullet.alpha = 0.0f;
	}
	
	IEnumerator Start () 
	{
		while(attackObjectInfo == null)
		{
			yield return null;
		}


		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{
			UnityEngine.GameObject.Destroy(this.gameObject);
			yield break;
		}
		
		var buc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
		
		// Both branches set the same sprite and fire rotations. Only the particle start rotation
		// differs: 0.785398163 radians is π/4 (45°), positive for P2 and negative otherwise. In
		// both cases the fire is moved under the UI root, so it stays where it was fired and is
		// not carried along by the bullet.
		if(buc.unitTeam == State.UNIT_TEAM.P2)
		{
			sprBullet.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-45));
			goFire.transform.localRotation = Quaternion.Euler(new Vector3(0,0,45));
			parFire.startRotation = 0.785398163f;
			goFire.transform.parent = tranUIRoot;
		}
		else
		{
			sprBullet.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-45));
			goFire.transform.localRotation = Quaternion.Euler(new Vector3(0,0,45));
			parFire.startRotation = -0.785398163f;
			goFire.transform.parent = tranUIRoot;
		}
		
		parFire.Emit(1);
		
		var parm = new TweenParms();
		var parm2 = new TweenParms();
		var parm3 = new TweenParms();
		var parm4 = new TweenParms();
		
		parm.Prop("position", attackObjectInfo.go_Target.transform.position);
		parm.Ease(EaseType.Linear);
		
		if(buc.unitTeam == State.UNIT_TEAM.P2)
		{
			// The spin direction is mirrored per team: +155° for P2 and -155° otherwise.
			parm2.Prop("localRotation", new Vector3(0,0,155));
		}
		else
		{
			parm2.Prop("localRotation", new Vector3(0,0,-155));
		}
		
		// Only this tweener is awaited; the spin and arc tweens are left to run on their own for
		// the same total time.
		var tweener = HOTween.To(this.transform, aniEndTime, parm);
		HOTween.To(sprBullet.transform, aniEndTime, parm2);
		
		sprBullet.alpha = 1.0f;
		
		// These offsets are relative to the moving root. Ease-out on the way up and ease-in on the
		// way down make the sprite slow near the 400-unit peak.
		parm3.Prop("localPosition", Vector3.up * 400.0f);
		parm3.Ease(EaseType.EaseOutCubic);
		parm4.Prop("localPosition", Vector3.zero);
		parm4.Ease(EaseType.EaseInCubic);
		
		SequenceParms seqParm = new SequenceParms();
		
		var seq = new Sequence(seqParm);
		
		seq.Append(HOTween.To(sprBullet.transform, aniEndTime * 0.5f, parm3));
		seq.Append(HOTween.To(sprBullet.transform, aniEndTime * 0.5f, parm4));
		
		seq.Play();
		
		while(tweener.isComplete == false)
		{
			yield return null;	
		}
		
		goExlposion.SetActive(true);
		sprBullet.alpha = 0.0f;
		
		// The target is checked again because it may have been destroyed during the 1.5 second
		// flight.
		if(attackObjectInfo.go_Target != null)
		{
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		
		BattleDataManager.Ins.battleManager.shakeCamera.DoShake(0.02f);
		
		while(goExlposion != null)
		{
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;

			yield return null;	
		}
		
		// The tail is given a lifetime equal to its emitter's maxEnergy and then unparented, so it
		// is not destroyed with this object below.
		PrefabLifeTime plt = goTail.AddComponent<PrefabLifeTime>();
		plt.pfLifeTime = goTail.GetComponent<ParticleEmitter>().maxEnergy;
		goTail.transform.parent = null;

		// The fire no longer belongs to this object's hierarchy, so it has to be destroyed
		// separately.
		GameObject.Destroy(goFire);
		GameObject.Destroy(this.gameObject);
	}
}
