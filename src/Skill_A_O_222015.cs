/*
 * Plays two hit particle systems on the target, then one burst from a third, and delivers the hit.
 * Skill_A_222015 spawns it with tfAttackRandPos already cleared. The info goes to the target only
 * after Sub1 and Sub2 have both stopped. The object is destroyed once Sub3 stops or the battle
 * leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_222015 : MonoBehaviour
{
		GameObject goHitEffect1;
		GameObject goHitEffect2;
		GameObject goExplo;

		public Model.AttackObjectInfo attackObjectInfo{ get; set; }

		void Awake ()
		{
				goHitEffect1 = transform.FindChild("Sub1").gameObject;
				goHitEffect2 = transform.FindChild("Sub2").gameObject;
				goExplo = transform.FindChild("Sub3").gameObject;
		}
		
		IEnumerator Start ()
		{
				while (attackObjectInfo == null) {
						yield return null;
				}
				
				// 배틀 종료인 경우 에러 방지
				if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
				{
						Destroy(gameObject);
						yield break;
				}

				goHitEffect1.particleSystem.Play();
				goHitEffect2.particleSystem.Play();
				// Runs while either system plays, so it ends only after the longer of the two. A
				// looping system would keep it waiting.
				while(goHitEffect1.particleSystem.isPlaying || goHitEffect2.particleSystem.isPlaying)
				{
						yield return null;
				}

				goExplo.particleSystem.Emit(1);

				
				// The target is null-checked because it may have been removed during the particle
				// wait.
				if (attackObjectInfo.go_Target != null)
						attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
				
				while(goExplo.particleSystem.isPlaying)
				{
						// 배틀 종료인 경우 에러 방지
						if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
						{
								break;
						}
						yield return null;
				}
				
				Destroy(gameObject);
		}
}
