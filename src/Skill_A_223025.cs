using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;
using State;

/// <summary>
/// Runs one skill as a coroutine. It waits for its target list, and gives up if the battle leaves
/// GAMEPLAY or if the first entry's attacker is missing or dead. It then spawns a Skill_A_O_223025
/// effect under every target, with no attribute filter. It polls each frame until all of those
/// effects have destroyed themselves or the battle leaves GAMEPLAY, and then destroys its own
/// object.
/// </summary>
public class Skill_A_223025 : MonoBehaviour {
	/// <summary>
	/// This is assigned from outside. Start spins on it until it is non-null.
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

		List<GameObject> goEffectList = new List<GameObject>();
		
		for (int i = 0; i < attackObjectInfoList.Count; i++) {
			AttackObjectInfo aoi = attackObjectInfoList[i];
			
			GameObject go = (Instantiate(PrefabManager.Ins.PF_Skill_A_O_223025) as GameObject);
			go.transform.parent = aoi.go_Target.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.AddComponent<Skill_A_O_223025>().attackObjectInfo = aoi;
			goEffectList.Add(go);
		}
		
		while (true) {
			
			if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY) {
				break;
			}
			
			// This counts effects that are already destroyed, which Unity's == reports as null.
			// For example, with 3 effects and 2 gone, cnt is 2 and the loop keeps waiting. An
			// empty list gives 0 == 0, so the loop exits at once.
			int cnt = 0;
			for (int i = 0; i < goEffectList.Count; i++) {
				GameObject goEffect = goEffectList[i];
				if (goEffect == null) {
					cnt++;
				}
			}


			if (cnt == goEffectList.Count) {
				break;
			}
			
			yield return null;
		}
		
		Destroy(this.gameObject);
	}
}
