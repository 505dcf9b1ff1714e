/*
 * Tweens the object to the target and shows a blade, then an explosion 0.2 seconds later. When the
 * explosion appears, it applies the hit through the target's BattleUnitCtr. It then stays alive
 * until gameplay ends or the explosion object is gone. After that it waits until the blade has no
 * children, and finally destroys itself.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Model;
using LitJson;

public class Skill_A_O_221035 : MonoBehaviour {

	private Transform tranUIRoot;
	private GameObject goExplo;
	private GameObject goBlade;

	public AttackObjectInfo attackObjectInfo { get; set; }
	

	void Awake() {
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		goExplo = transform.FindChild("Explo").gameObject;
		goBlade = transform.FindChild("Blade").gameObject;
		goExplo.SetActive(false);
		goBlade.SetActive(false);
	}
	
	IEnumerator Start() {
		
		while(attackObjectInfo == null){
			yield return null;
		}
		if(attackObjectInfo.go_Target == null){
			Object.Destroy(this.gameObject);
			yield break;
		}
		
		transform.parent = tranUIRoot;
		TweenParms parms = new TweenParms();
		// The end point is read once here, so a target that moves during the 0.3 second tween is
		// not followed.
		parms.Prop("position", attackObjectInfo.go_Target.transform.position)
			.Ease(EaseType.Linear);
		Tweener tweener = HOTween.To(transform, 0.3f, parms);
		
		while(!tweener.isComplete){
			yield return null;
		}
		
		goBlade.SetActive(true);
		
		yield return new WaitForSeconds(0.2f);
		
		goExplo.SetActive(true);
		

		if(attackObjectInfo.go_Target != null){
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		
		while(goExplo != null){
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
				break;
			}
			yield return null;
		}
		
		Transform bladeTrans = goBlade.transform;
		while(true){
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){
				break;
			}
			// Once the blade has no children left, the wait ends, so the object outlives its child
			// effects.
			if(bladeTrans.childCount == 0){
				break;
			}
			yield return null;
		}
		
		Object.Destroy(this.gameObject);
	}




}
