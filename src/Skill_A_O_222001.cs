/*
 * Plays a shield effect on a UIPanel. It makes the panel visible, moves the cap sprite toward
 * local position (0,5,0) and pulses the circuit sprite's alpha toward 0.1 forever. When the cap
 * tween completes, it fades the panel out over 0.3s and destroys itself. It never reports a hit to
 * the target.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_A_O_222001 : MonoBehaviour {
	public UISprite sprShield;
	public UISprite sprCap;
	public UISprite sprElecCircuit;
	
	public UIPanel panel;
	
	public Model.AttackObjectInfo attackObjectInfo { get; set; }
	
	void Awake() {
		panel = GetComponent<UIPanel>();
		sprShield 		= transform.FindChild("Sub1").GetComponent<UISprite>();
		sprCap			= transform.FindChild("Sub2").GetComponent<UISprite>();
		sprElecCircuit	= transform.FindChild("Sub3").GetComponent<UISprite>();
		// The panel starts invisible so that nothing shows before the info is assigned.
		panel.alpha = 0;
	}
	
	IEnumerator Start() {
		while(attackObjectInfo == null) yield return null;
		// The battle state is checked only once, after the info arrives.
		if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY){ Destroy(gameObject); yield break; };
		TweenParms parm1 = new TweenParms();
		TweenParms parm2 = new TweenParms();
		TweenParms parm3 = new TweenParms();
		
		parm1.Prop("alpha", 1f);
		// The 0.01s duration makes the fade-in effectively immediate.
		Tweener tweener = HOTween.To(panel, 0.01f, parm1);
		while(!tweener.isComplete) yield return null;
		parm2.NewProp("localPosition", Vector3.up * 5);
		parm2.Loops(1, LoopType.Yoyo);
		parm3.NewProp("alpha", 0.1f);
		// A loop count of -1 means this tween never completes, so the code waits only on the cap
		// tween.
		parm3.Loops(-1, LoopType.Yoyo);
		
		tweener = HOTween.To(sprCap.transform, 0.3f , parm2);
		HOTween.To(sprElecCircuit, 0.3f , parm3);
		
		while(!tweener.isComplete) yield return null;
		
		// NewProp replaces the earlier alpha 1 target with 0, reusing parm1 for the fade-out.
		parm1.NewProp("alpha", 0f);
		tweener = HOTween.To(panel, 0.3f, parm1);
		
		while(!tweener.isComplete) yield return null;
		Destroy(gameObject);
	}
}
