/*
 * Plays a two-shot sequence for goAttacker. First the left fire, bullet and dust appear, the left
 * bullet flies 1000 local units up in 0.3 seconds, and the attacker's reaction coroutine starts.
 * Once the left fire has destroyed itself, the right side repeats this. Start waits until
 * goAttacker is set, and destroys this object when the right bullet's tween completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Model;

public class Skill_S_O_221043 : MonoBehaviour
{
	public GameObject goAttacker { get; set; }
	
	GameObject goFireLeft;
	GameObject goFireRight;
	GameObject goDust;
	GameObject goBulletLeft;
	GameObject goBulletRight;
	
	void Awake()
	{
		goFireLeft	=transform.FindChild("Fire1").gameObject;
		goFireRight	=transform.FindChild("Fire2").gameObject;
		goDust	=transform.FindChild("Dust").gameObject;
		goBulletLeft	=transform.FindChild("Bullet1").gameObject;
		goBulletRight	=transform.FindChild("Bullet2").gameObject;
		
		goFireLeft.SetActive(false);
		goFireRight.SetActive(false);
		goDust.SetActive(false);
		goBulletLeft.SetActive(false);
		goBulletRight.SetActive(false);
	}
	
	IEnumerator Start ()
	{
		while(goAttacker == null) {
			yield return null;
		}
		
		BattleUnitCtr attackerBuc = goAttacker.GetComponent<BattleUnitCtr>();
		
		goFireLeft.SetActive(true);
		goBulletLeft.SetActive(true);
		goDust.SetActive(true);
		
		TweenParms parms = new TweenParms();
		parms.Prop(
			"localPosition",new Vector3(
				goBulletLeft.transform.localPosition.x, goBulletLeft.transform.localPosition.y + 1000f, goBulletLeft.transform.localPosition.z ) );
		parms.Ease( EaseType.Linear );
		Tweener tweener = HOTween.To( goBulletLeft.transform, 0.3f, parms );
		
		// Started on this component, so destroying this object also stops the reaction coroutine.
		StartCoroutine( attackerBuc.battleUnitReaction.SkillReactionFor221007() );
		
		// The second shot is timed by the left fire child being destroyed, not by the left
		// bullet's tween.
		while( goFireLeft != null ) {
			yield return null;
		}
		goFireRight.SetActive(true);
		goBulletRight.SetActive(true);
		
		StartCoroutine( attackerBuc.battleUnitReaction.SkillReactionFor221007() );
		
		// NewProp replaces the earlier position property, so the reused params move the right
		// bullet to its own start position plus 1000.
		parms.NewProp(
			"localPosition",new Vector3(
				goBulletRight.transform.localPosition.x, goBulletRight.transform.localPosition.y + 1000f, goBulletRight.transform.localPosition.z ) );
		parms.Ease( EaseType.Linear );
		tweener = HOTween.To( goBulletRight.transform, 0.3f, parms );
		
		while(!tweener.isComplete) yield return null; // 최종 이동될때 까지 대기
		
		Destroy( gameObject );
	}
}
