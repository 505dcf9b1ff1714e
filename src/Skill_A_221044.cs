/*
 * Spawns one Skill_A_O_221044 projectile per attack entry as a child, 0.05 seconds apart. It then
 * waits until all of them have destroyed themselves and destroys this object. Start first polls
 * each frame until the caller assigns attackObjectInfoList, and quits if the battle leaves
 * gameplay first, or if the first entry's attacker is missing or dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Model;

public class Skill_A_221044 : MonoBehaviour
{
	public List<AttackObjectInfo> attackObjectInfoList { get; set; }
	
	IEnumerator Start ()
	{
		while( attackObjectInfoList == null ) {
			if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY ) {
				Destroy(gameObject);
				yield break;
			}
			yield return null;
		}
		if( attackObjectInfoList[0].go_Attacker == null ) { // 전체 attackObjectInfo 에서 어택커는 모두 동일함
			Destroy( gameObject );
			yield break;
		}
		
		if( attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD ) { // 죽었을 경우 삭제함
			Destroy( gameObject );
			yield break;
		}
		
		// Kept so the loop below can count finished projectiles, since a destroyed GameObject
		// compares equal to null.
		List<GameObject> attackList = new List<GameObject>();
		for(int i = 0; i < attackObjectInfoList.Count; i ++ ) {
			AttackObjectInfo aoi = attackObjectInfoList[i];
			GameObject go = Instantiate( PrefabManager.Ins.PF_Skill_A_O_221044 ) as GameObject;
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			
			Skill_A_O_221044 sa = go.AddComponent< Skill_A_O_221044 >();
			sa.attackObjectInfo = aoi;
			attackList.Add( go );
			yield return new WaitForSeconds(0.05f);
		}
		
		// Exits once every spawned child reads null; with an empty entry list cnt and Count are
		// both 0, so it exits on the first pass.
		while(true) {
			int cnt = 0;
			for( int i = 0; i < attackList.Count; i ++ ) {
				GameObject go = attackList[i];
				if( go == null ) {
					cnt ++ ;
				}
			}
			if( cnt == attackList.Count ) {
				break;
			}
			
			yield return null;
		}

		Destroy( gameObject );
	}
}
