/*
 * Fires one of up to three bullets at the target. It rotates and slides the bullet to the target
 * in 0.25s, then shows the explosion and reports the hit. It flashes the hit sprite chosen by
 * shootCnt and fades it out before destroying itself, cutting this short if the battle leaves
 * GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_A_O_222006 : MonoBehaviour {
	private UIPanel panel;
	private Transform tranUIRoot;
	private GameObject goExplo;
	private UISprite sprBullet;
	/// <summary>
	/// Indexed by shootCnt below, so shootCnt must be 0, 1 or 2, or the index is out of range.
	/// </summary>
	private UISprite[] sprHit = new UISprite[3];
	
	public Model.AttackObjectInfo attackObjectInfo	{ get; set; }
	public int shootCnt								{ get; set; }
	
	void Awake() {
		tranUIRoot 	= BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		panel 		= transform.GetComponent<UIPanel>();
		goExplo 	= transform.FindChild("Explo").gameObject;
		sprBullet	= transform.FindChild("Bullet").GetComponent<UISprite>();
		sprHit[0]	= transform.FindChild("Hit").FindChild("Sub1").GetComponent<UISprite>();
		sprHit[1]	= transform.FindChild("Hit").FindChild("Sub2").GetComponent<UISprite>();
		sprHit[2]	= transform.FindChild("Hit").FindChild("Sub3").GetComponent<UISprite>();
		goExplo.SetActive(false);
		sprBullet.alpha = 0;
	}
	
	IEnumerator Start() {
		while(attackObjectInfo == null){ yield return null; }
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){ Destroy(gameObject); yield break; };
		float angle = Common.ContAngle2( transform.position, attackObjectInfo.go_Target.transform.position );
		sprBullet.transform.localRotation = Quaternion.Euler( new Vector3(0,0,angle) );
		// Raises the panel depth per shot, so in NGUI a later shot draws above earlier ones; for
		// example, shootCnt 2 gives depth plus 2.
		panel.depth += shootCnt;
		transform.parent = tranUIRoot;
		sprBullet.alpha = 1f;
		// The target position is read once when the tween starts, so a moving target is not
		// followed.
		Tweener tweener = HOTween.To(transform, 0.25f, new TweenParms().Prop("position", attackObjectInfo.go_Target.transform.position ).Ease(EaseType.Linear));
		while(!tweener.isComplete){ yield return null; }
		goExplo.SetActive(true);
		if(attackObjectInfo.go_Target != null){
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}
		
		sprBullet.alpha = 0;
		sprHit[shootCnt].alpha = 1;
		// Combined with the 0.3s delay and 0.5s fade, the object lives about 0.8s after impact.
		tweener = HOTween.To(sprHit[shootCnt], 0.5f, new TweenParms().Prop("alpha", 0f).Delay(0.3f).Ease(EaseType.Linear));
		
		while(!tweener.isComplete){ 
			// The fade tween is killed before destruction so it stops driving this object's
			// sprite.
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){ tweener.Kill(); break; };
			yield return null; 
		}
		Destroy(gameObject);
	}
}
