/*
 * Runs one skill as a coroutine. It waits for its target list, and gives up if the battle leaves
 * GAMEPLAY or if the first entry's attacker is missing or dead. It then spawns a Skill_A_O_223027
 * effect under each target whose card attribute equals 130301. It lingers until every spawned
 * effect has destroyed itself or the battle leaves GAMEPLAY, and then destroys its own object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;
using State;

public class Skill_A_223027 : MonoBehaviour {
	/// <summary>
	/// This is assigned from outside. Start polls it once per frame until it is non-null.
	/// </summary>
	public List<AttackObjectInfo> attackObjectInfoList { get; set; }

	
	IEnumerator Start() {
		
		while (attackObjectInfoList == null) {
			if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY) {
				Destroy(this.gameObject);
				yield break;
			}
			yield return null;
		}
		
		if (attackObjectInfoList[0].go_Attacker == null) {
			Destroy(this.gameObject);
			yield break;
		}
		
		if (attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == UNIT_LIFE.DEAD) {
			Destroy(this.gameObject);
			yield break;
		}

		// Targets with other attributes are skipped. An empty list lets the wait loop below finish
		// at once.
		List<GameObject> buffList = new List<GameObject>();
		for (int i = 0; i < attackObjectInfoList.Count; i++) {
			AttackObjectInfo aoi = attackObjectInfoList[i];
			
			if (aoi.go_Target.GetComponent<BattleUnitCtr>()._cardInfo.attribute != 130301) {
				continue;
			}
			
			GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223027) as GameObject;
			go.transform.parent = aoi.go_Target.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.AddComponent<Skill_A_O_223027>().attackObjectInfo = aoi;
			
			buffList.Add(go);
		}
		
		// Each effect destroys itself when it finishes, and Unity then treats it as null, so this
		// counts the effects still alive.
		while (buffList.Count(buff => buff != null) != 0) {
			if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY) {
				break;
			}
			yield return null;
		}
		
		Destroy(this.gameObject);
	}
}
