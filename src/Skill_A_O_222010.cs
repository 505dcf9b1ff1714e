/*
 * Flies this effect to a target and detonates there. After attackObjectInfo arrives, a target on
 * team P2 gets an extra 0.3 s delay. The object is then unparented and tweened over 0.1 s to the
 * target's position plus tfAttackRandPos. The hit is delivered when Expo is shown. The object is
 * destroyed once Expo is gone or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_222010 : MonoBehaviour
{
		GameObject goExpo;

		public Model.AttackObjectInfo attackObjectInfo{ get; set; }

		void Awake ()
		{
				goExpo = transform.FindChild("Expo").gameObject;
				goExpo.SetActive(false);
		}

		IEnumerator Start ()
		{
				while (attackObjectInfo == null) {
						// 배틀 종료인 경우 에러 방지
						if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
						{
								Destroy(gameObject);
								yield break;
						}
						yield return null;
				}

				BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
				if (targetBuc.unitTeam == State.UNIT_TEAM.P2) {
						yield return new WaitForSeconds(0.3f);
				}

				// With no parent, localPosition equals the world position, which lets the tween
				// below aim a world point through localPosition.
				transform.parent = null;

				// The random offset is added to the target's world position. For example, a target
				// at (1,2,0) with offset (0.1,-0.1,0) ends the flight at (1.1,1.9,0).
				Vector3 targetPos = new Vector3(attackObjectInfo.go_Target.transform.position.x, attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z) + attackObjectInfo.tfAttackRandPos;
				Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
				parms.Prop("localPosition",  targetPos);
				Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(transform, 0.1f, parms);
				
				while (!tweener.isComplete) {
						yield return null;
				}

				goExpo.SetActive(true);
				targetBuc.AttackObjectReceived(attackObjectInfo);

				while(goExpo != null){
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
