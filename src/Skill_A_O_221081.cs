/*
 * Plays a falling-bolt effect once isReady is set from outside, but only while the battle stays in
 * GAMEPLAY. It shows the bullet child, drops the object onto its spawn point, then swaps the
 * bullet for both explosion children and plays the missile sound. It waits until both explosion
 * objects are gone, or gameplay ends, then destroys itself. Unlike the other attack objects, it
 * sends no hit message to a target.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_A_O_221081 : MonoBehaviour {
	
	public bool			        isReady		{ get; set; }			// 준비상태
	
	GameObject					goExplo1;
	GameObject					goExplo2;
	GameObject					goBullet;
	
	
	void Awake(){
		goExplo1 = transform.FindChild ("Explo1").gameObject;
		goExplo2 = transform.FindChild ("Explo2").gameObject;
		goBullet = transform.FindChild ("bullet").gameObject;
		
		goExplo1.SetActive (false);
		goExplo2.SetActive (false);
		goBullet.SetActive (false);
	}
	
	// Use this for initialization
	IEnumerator Start () {
		while(!isReady){
			
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
				Destroy(this.gameObject);
				yield return null;
			}
			yield return null;
		}
		
		// 준비가 되면 활을 보여준다.
		goBullet.SetActive(true);
		
		// From runs backwards, from 1000 units above the current local position down to that
		// position, linearly over one second.
		Tweener tween = HOTween.From(this.transform, 1.0f, new TweenParms().Prop("localPosition", transform.localPosition + Vector3.up*1000f).Ease(EaseType.Linear));
		
		while(!tween.isComplete)
			yield return null;
		
		// Shifts only the second explosion by up to 0.1 on x and 0.2 on y.
		Vector3 rndPos = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.2f, 0.2f), 0);
		
		goExplo2.transform.position += rndPos;

		goBullet.SetActive(false);
		goExplo1.SetActive(true);
		goExplo2.SetActive(true);

		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_ATTACK_MISSILE));

		// Destroyed Unity objects compare equal to null, so this waits until both explosion
		// children have been destroyed.
		while(goExplo1 != null || goExplo2 != null){					// 폭발 파티클이 종료 될때 까지 기다림

			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
				break;
			}
			yield return null;
		}
		
		Destroy(this.gameObject);
	}
}
