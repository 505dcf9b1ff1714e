/*
 * Plays a heal effect on one target, then puts a buff effect object on each buff target and
 * removes itself. Start waits until the spawner has set both healObjectInfo and
 * buffObjectInfoList, and gives up if the battle leaves GAMEPLAY first. It also stops if the
 * attacker is missing or dead. The heal info goes to the target's BattleUnitCtr as soon as the Sub
 * child is shown. The buff objects are created only after that child has been destroyed, and each
 * gets a Skill_A_O_222009 holding its own entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill_A_222009 : MonoBehaviour
{
		GameObject goExplo;

		public Model.AttackObjectInfo healObjectInfo{ get; set; }

		public List<Model.AttackObjectInfo> buffObjectInfoList{ get; set; }

		void Awake ()
		{
				// Sub is hidden at once so nothing shows before Start has its data, because the
				// spawner sets the properties only after Instantiate has already run Awake.
				goExplo = transform.FindChild("Sub").gameObject;
				goExplo.SetActive(false);
		}

		IEnumerator Start ()
		{
				while (buffObjectInfoList == null || healObjectInfo == null) {
						// 배틀 종료인 경우 에러 방지
						if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
						{
								Destroy(gameObject);
								yield break;
						}
						yield return null;
				}

				if (healObjectInfo.go_Attacker == null) {
						Destroy(gameObject);
						yield break;
				}
				if (healObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD) {
						Destroy(gameObject);
						yield break;
				}
				
				goExplo.SetActive(true);
				healObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(healObjectInfo);

				// This loop ends only when the Sub object has been destroyed, because Unity's ==
				// null turns true for destroyed objects. There is no battle-state check here, so
				// the wait lasts as long as Sub exists.
				while (goExplo != null) {
						yield return null;
				}

				// 버프 초기화
				List<GameObject> goBuffEffect = new List<GameObject>();
				for (int i = 0; i < buffObjectInfoList.Count; i++) {
						Model.AttackObjectInfo buff = buffObjectInfoList[i];
						GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_222009) as GameObject;
						// A zero local position and unit scale under the buff target make the
						// effect sit on that unit and move with it.
						go.transform.parent = buff.go_Target.transform;
						go.transform.localPosition = Vector3.zero;
						go.transform.localScale = Vector3.one;
						go.AddComponent<Skill_A_O_222009>().attackObjectInfo = buff;
				}


				while(true)
				{
						// 배틀 종료인 경우 에러 방지
						if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
						{
								break;
						}

						int cnt = 0;
						for(int i=0; i<goBuffEffect.Count; i++)
						{
								GameObject goBuff = goBuffEffect[i];
								if(goBuff == null)
								{
										cnt++;
								}
						}
						if(cnt == goBuffEffect.Count)
						{
								break;
						}

						yield return null;
				}

				Destroy(gameObject);
		}
}
