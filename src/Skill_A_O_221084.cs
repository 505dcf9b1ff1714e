/*
 * Flies a bullet sprite from its spawn point to a random spot near the target, then plays two
 * explosion particle systems and reports the hit to the target's BattleUnitCtr. Start waits until
 * attackObjectInfo is assigned and gives up if gameplay ends first. The random offset is written
 * back into attackObjectInfo so later steps of the attack can aim at the same point. The object
 * destroys itself once both particle systems stop or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Model;		// MODEL


public class Skill_A_O_221084 : MonoBehaviour {
	
	public AttackObjectInfo attackObjectInfo  { get; set; }	// 공격에 대한 정보 입니다.

	UISprite sprBullet;
	ParticleSystem	parExplo1;
	ParticleSystem	parExplo2;
	
	Transform		tranUIRoot;

	
	void Awake(){
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		sprBullet = transform.FindChild ("Bullet").GetComponent<UISprite>();
		parExplo1 = transform.FindChild("Explo1").GetComponent<ParticleSystem>();
		parExplo2 = transform.FindChild("Explo2").GetComponent<ParticleSystem>();
		// Hidden until the flight starts, because the object sits at its spawn point until then.
		sprBullet.alpha = 0;		
	}
	
	// Use this for initialization
	IEnumerator Start () {

		while(attackObjectInfo == null){
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
				Destroy(this.gameObject);
				yield break;
			}
			yield return null;
		}

		// Reparenting under the UI root lets the tween below move it in world position, whatever
		// parent it was spawned under.
		this.transform.parent = tranUIRoot;
		// Example: an offset of (0.05, -0.15, 0) aims 0.05 right of and 0.15 below the target's
		// position.
		Vector3 rndPos = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.2f, 0.2f), 0);
		Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
		attackObjectInfo.tfAttackRandPos = rndPos;

		// Turns only the sprite, using the angle Common.ContAngle gives from the current position
		// to the aim point.
		sprBullet.transform.localRotation = Quaternion.Euler(new Vector3(0 , 0 , Common.ContAngle(transform.position, targetPos)));
		sprBullet.alpha = 1;

		Tweener tween = HOTween.To(this.transform, 0.28f, new TweenParms().Prop("position", targetPos).Ease(EaseType.Linear));

		while(!tween.isComplete){
			yield return null;
		}
		
		sprBullet.alpha = 0;

		parExplo1.Emit(1);
		// Explo2 gets its own local offset of up to 50 on x and 20 on y, so the two bursts do not
		// overlap.
		parExplo2.transform.localPosition += new Vector3(Random.Range(-50.0f, 50.0f), Random.Range(-20f, 20f), 0);
		parExplo2.Play ();

		// 타겟에게 공격 메시지를 전송합니다.
		if(attackObjectInfo.go_Target != null){
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		
		while(parExplo1.isPlaying || parExplo2.isPlaying){					// 폭발 파티클이 종료 될때 까지 기다림
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
				break;
			}
			yield return null;
		}
		
		Destroy(this.gameObject);
	}
}
