/*
 * Throws a chain sprite from this object to one target, then hands the hit over to a
 * Skill_A_O_222015 placed on that target. After attackObjectInfo arrives and the target is found
 * alive, Start aims the Sub1 chain at the target and tweens its width outward over 0.3 s. It then
 * shrinks the chain while Sub2 bursts at the target. The spawned object delivers the hit. This
 * object is destroyed once that object is gone or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_222015 : MonoBehaviour
{
		const string chainName1 = "222015chain1";
		/// <summary>
		/// Sprite swapped in on the chain once it has reached the target.
		/// </summary>
		const string chainName2 = "222015chain2";

		GameObject goChain;
		GameObject goExplo;

		public Model.AttackObjectInfo attackObjectInfo{ get; set; }

		void Awake ()
		{
				goChain = transform.FindChild("Sub1").gameObject;
				goExplo = transform.FindChild("Sub2").gameObject;
				
				goChain.SetActive(false);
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

				BattleUnitCtr buc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
				if( buc.unitLife == State.UNIT_LIFE.DEAD )
				{
						Destroy(gameObject);
						yield break;
				}


				UISprite sprChain = goChain.transform.FindChild ("Chain").GetComponent<UISprite>();
				GameObject goHitPoint = goChain.transform.FindChild ("Hold").gameObject;
				
				// The angle is applied as a z rotation through Quaternion.Euler, which takes
				// degrees, so the chain turns in the screen plane toward the target.
				float angle = Common.ContAngle2(transform.position, attackObjectInfo.go_Target.transform.position);
				goChain.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
				// The world distance times 388 gives the chain's full width. For example, a
				// distance of 0.5 gives 194.
				float range = (attackObjectInfo.go_Target.transform.position - transform.position ).magnitude * 388f;

				// The chain starts 30 wide and tweens to (int)range, which drops the fraction, so
				// 194.7 becomes 194.
				sprChain.width = 30;
				goHitPoint.transform.position = attackObjectInfo.go_Target.transform.position;
				goChain.SetActive(true);
				goHitPoint.SetActive(false);
				
				
				Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
				parms.Ease(Holoville.HOTween.EaseType.EaseInQuint);
				parms.Prop("width", (int)range);
				Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(sprChain, 0.3f, parms);
				
				// Waiting on isComplete keeps the retract, the burst and the hit object from
				// starting before the chain has fully reached out.
				while (!tweener.isComplete) {
						yield return null;
				}
				
				// With the pivot on the right edge, that edge stays fixed while the next tween
				// shrinks the width to 0. That tween is not awaited.
				sprChain.pivot = UIWidget.Pivot.Right;
				Holoville.HOTween.HOTween.To(sprChain, 0.3f, new Holoville.HOTween.TweenParms().Prop("width", 0));
				
				// Sub2 is moved under the target so its single emitted particle appears on the
				// target.
				goExplo.transform.parent = attackObjectInfo.go_Target.transform;
				goExplo.transform.localPosition = Vector3.zero;
				goExplo.transform.localScale = Vector3.one;
				
				goExplo.particleSystem.Emit(1);
				
				sprChain.spriteName = chainName2;
				goHitPoint.SetActive(true);


				GameObject go = Instantiate (PrefabManager.Ins.PF_Skill_A_O_222015) as GameObject;					
				go.transform.parent = attackObjectInfo.go_Target.transform;
				go.transform.position = attackObjectInfo.go_Target.transform.position;
				go.transform.localScale = Vector3.one;
				Skill_A_O_222015 sao = go.AddComponent<Skill_A_O_222015> ();
				sao.attackObjectInfo = attackObjectInfo;
				// sao.attackObjectInfo is the same object this component holds, so the zeroed
				// random offset also applies here and to any other holder.
				sao.attackObjectInfo.tfAttackRandPos = Vector3.zero;

				while(go != null)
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
