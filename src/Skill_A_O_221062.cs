/*
 * Moves to the target in 0.1 seconds, shows the Expo explosion and applies the hit at once, then
 * removes itself when Expo is destroyed or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_A_O_221062 : MonoBehaviour {
	
	public Model.AttackObjectInfo attackObjectInfo{ get; set; }
	
	GameObject goExplo;
	
	void Awake(){
		goExplo = transform.FindChild ("Expo").gameObject;
		goExplo.SetActive (false);
	}
	
	IEnumerator Start ()
	{
		// Unlike a plain wait, this loop gives up and destroys the object if the battle leaves
		// GAMEPLAY before attackObjectInfo is assigned.
		while (attackObjectInfo == null){
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
				Destroy(gameObject);
				yield break;
			}
			
			yield return null;
		}

		BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();

		// 캐릭터 이동과 동기화 되지 않도록 분리
		transform.parent = null;
		
		// 타겟 pos
		Vector3 targetPos = attackObjectInfo.go_Target.transform.position;
		TweenParms parms = new TweenParms().Prop("localPosition", targetPos);
		Tweener tweener = HOTween.To (transform, .1f, parms);
		while (!tweener.isComplete) {
			yield return null;
		}
		
		goExplo.SetActive (true);
		// The hit lands as soon as the explosion appears, not after it finishes.
		targetBuc.AttackObjectReceived (attackObjectInfo);

		while (goExplo != null) {
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;
			
			yield return null;
		}

		Destroy(gameObject);
	}
}
