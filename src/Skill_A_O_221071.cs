/*
 * Applies an attack to the target, then sends 70% of the amount reported back to the attacker as a
 * heal carried by the Sub1 bullet, which tweens to the attacker in 0.5 seconds before the Sub2
 * explosion shows and the heal lands.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween; 
using Holoville.HOTween.Core;

public class Skill_A_O_221071 : MonoBehaviour
{
	Transform	tranUIRoot;
	UISprite	sprBullet;
	GameObject	goExplosion;

	public Model.AttackObjectInfo	attackObjectInfo{
		get;
		set;
	}

	public Model.AttackObjectInfo	healObjectInfo{
		get;
		set;
	}

	void Awake()
	{
		tranUIRoot = GameObject.Find("UIRoot").transform;
		sprBullet = transform.FindChild("Sub1").GetComponent<UISprite>();
		goExplosion = transform.FindChild("Sub2").gameObject;
		healObjectInfo = new Model.AttackObjectInfo();

		goExplosion.SetActive(false);
	}

	IEnumerator Start()
	{
		while (attackObjectInfo == null) {
			yield return null;
		}
		
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
			Destroy(gameObject);
			yield break;
		}

		if (attackObjectInfo.go_Target != null && attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD) {
			Destroy(gameObject);
			yield break;
		}
		
		healObjectInfo.heal = 0;
		// Attacker and target are swapped so the heal travels back to the original attacker, using
		// the attacker's crit value.
		healObjectInfo.go_Target = attackObjectInfo.go_Attacker;
		healObjectInfo.go_Attacker = attackObjectInfo.go_Target;
		healObjectInfo.attackType = State.ATTACK_TYPE.HEAL_SKILL;
		healObjectInfo.cri = attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>()._cardInfo.cri;
		healObjectInfo.shot_cnt = 1;

		// Reparenting to the UI root keeps world position, so the later position tween runs in
		// world space.
		transform.parent = tranUIRoot;
		sprBullet.transform.localRotation =
			Quaternion.Euler(new Vector3(0, 0, Common.ContAngle(healObjectInfo.go_Attacker.transform.position, healObjectInfo.go_Target.transform.position)));
		TweenParms	parms = new TweenParms();

		float	value = 0;
		if (attackObjectInfo.go_Target != null) {
			// This overload reports a figure back through value, which sets the heal size.
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo, ref value);
		}
		// Heal is 70% truncated: a value of 25 gives 17.
		healObjectInfo.heal = (int)(value * 0.7f);

		// Values of 1 or less end the skill without sending a heal.
		if (value <= 1) {
			Destroy(gameObject);
			yield break;
		}

		parms.Prop("position", healObjectInfo.go_Target.transform.position);
		
		Tweener		tweener = HOTween.To(gameObject.transform, 0.5f, parms);
		while (!tweener.isComplete) {
			yield return null;
		}

		sprBullet.alpha = 0;
		goExplosion.SetActive(true);
		
		if (healObjectInfo.go_Target != null) {
			healObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(healObjectInfo);
		}
		while (goExplosion != null) {
			yield return null;

		}
		Destroy(gameObject);
	}
}
