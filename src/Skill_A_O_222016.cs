/*
 * Fires a bullet from its spawn point to the target, then runs five staggered explosions and
 * delivers the hit. Awake spreads the DamageCircle children apart and hides the bullet and the
 * circle. Start moves the object under the battle UI root, tweens its world position to the target
 * over 0.7 s with the bullet visible, and plays a sound. It then starts each explosion's Sub1 and
 * Sub2 particles 0.15 s apart. The hit lands after the last explosion, and the object stays 0.35 s
 * longer.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_222016 : MonoBehaviour
{
		Transform uiRoot;
		Transform damageCircleTran;
		
		GameObject goBullet;
		/// <summary>
		/// DamageCircle must have exactly five children. More overrun the array in Awake, and fewer
		/// leave null entries that Start dereferences.
		/// </summary>
		GameObject[] goExploArray = new GameObject[5];

		public Model.AttackObjectInfo attackObjectInfo{ get; set; }

		void Awake ()
		{
				uiRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
				damageCircleTran = transform.FindChild("DamageCircle");
				goBullet = transform.FindChild("Bullet").gameObject;

				int i = 0;
				foreach (Transform child in damageCircleTran) {
						goExploArray[i] = child.gameObject;
						// Scaling each child's local offset by 70 spreads the explosion points.
						// For example, a child at (1,0,0) ends at (70,0,0) from the circle's
						// centre.
						goExploArray[i].transform.localPosition *= 70f;
						i++;
				}

				
				goBullet.SetActive(false);
				damageCircleTran.gameObject.SetActive(false);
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


				// Putting the object under the UI root before the tween keeps it in the UI space
				// while its world position moves to the target.
				transform.parent = uiRoot;

				Vector3 targetPos = attackObjectInfo.go_Target.transform.position;
				Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
				parms.Prop("position",  targetPos);
				Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(transform, 0.7f, parms);

				goBullet.SetActive(true);
				
				while (!tweener.isComplete) {
						yield return null;
				}

				// 소리
				StartCoroutine( SoundManager.Instance.PlaySFX( SoundManager.SFX_STATE.SFX_SKILL_950013 ) );

				
				damageCircleTran.gameObject.SetActive(true);

				// With five entries and a 0.15 s wait after each, the hit lands 0.75 s after the
				// bullet arrives.
				for( int i=0; i<goExploArray.Length; i++)
				{
						GameObject goExplo = goExploArray[i];
						
						// Checked at each step, so a battle ending mid-sequence removes the object
						// before the hit is delivered.
						if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
						{
								Destroy(gameObject);
								yield break;
						}
						goExplo.transform.FindChild("Sub1").particleSystem.Play();
						goExplo.transform.FindChild("Sub2").particleSystem.Play();
						yield return new WaitForSeconds(0.15f);
				}
				
				if (attackObjectInfo.go_Target != null)
						attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
				
				if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
				{
						Destroy(gameObject);
						yield break;
				}
				yield return new WaitForSeconds(0.35f);
				
				Destroy(gameObject);
		}
}
