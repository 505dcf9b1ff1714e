/*
 * Plays a skill's visual effect and hands the attack to its target when the effect lands. In heal
 * mode it shows a heal effect and delivers once that effect's object is gone. Otherwise it
 * launches a bullet from above the attacker, tweens it to the target, delivers the hit and plays
 * two staggered explosions. Either way the object destroys itself at the end.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Model;

public class Skill_A_O_223011 : MonoBehaviour
{
	public AttackObjectInfo attackObjectInfo;
	public bool isHeal;
	private ParticleSystem parBullet;
	private GameObject goExplo1;
	private GameObject goExplo2;
	private GameObject goHealEffect;

	void Awake()
	{
		parBullet = transform.FindChild("Sub1").particleSystem;
		goExplo1 = transform.FindChild("Sub2").gameObject;
		goExplo2 = transform.FindChild("Sub3").gameObject;
		goHealEffect = transform.FindChild("Sub4").gameObject;
		parBullet.gameObject.SetActive(false);
		goExplo1.SetActive(false);
		goExplo2.SetActive(false);
		goHealEffect.SetActive(false);
	}

	IEnumerator Start()
	{
		// Waits frame by frame until attackObjectInfo is assigned from outside, since nothing here
		// sets it.
		while (attackObjectInfo == null)
		{
			yield return null;
		}
		// Outside GAMEPLAY the effect removes itself without delivering anything.
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{
			Destroy(gameObject);
			yield break;
		}
		if (isHeal)
		{
			goHealEffect.SetActive(true);
			// Unity reports a destroyed object as null, so the loop only ends once the heal
			// effect's object has been destroyed.
			while (goHealEffect != null)
			{
				yield return null;
			}
			if (attackObjectInfo.go_Target != null)
			{
				attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
			}
		}
		else
		{
			transform.parent = attackObjectInfo.go_Attacker.transform;
			transform.localPosition = Vector3.up * 500f;
			float angle = Common.ContAngle2(transform.position, attackObjectInfo.go_Target.transform.position);
			// startRotation is in radians, so the degree angle is negated and converted.
			parBullet.startRotation = -angle * Mathf.Deg2Rad;
			parBullet.gameObject.SetActive(true);
			Tweener _t = HOTween.To(transform, 0.3f, new TweenParms().Prop("position", attackObjectInfo.go_Target.transform.position).Ease(EaseType.Linear));
			while (!_t.isComplete)
				yield return null;
			Destroy(parBullet);
			// Each explosion lands at a random offset of up to 50 units on x and y, e.g. (-12,
			// 37).
			goExplo1.transform.localPosition = new Vector3(Random.Range(-50f, 50f), Random.Range(-50f, 50f));
			goExplo2.transform.localPosition = new Vector3(Random.Range(-50f, 50f), Random.Range(-50f, 50f));
			if (attackObjectInfo.go_Target != null)
			{
				attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
			}
			goExplo1.SetActive(true);
			yield return new WaitForSeconds(0.1f);
			goExplo2.SetActive(true);
			while (goExplo1 != null || goExplo2 != null)
			{
				yield return null;
			}
		}
		Destroy(gameObject);
	}
}
