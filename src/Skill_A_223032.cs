/*
 * Runs a skill that first heals one target and then applies an effect to each target in a list.
 * The controller waits for both attackObjectInfoList and healObjectInfo, and aborts if the battle
 * leaves GAMEPLAY or the first entry's attacker is gone or dead. It plays the Sub heal effect,
 * applies healObjectInfo, then spawns one Skill_A_O_223032 per entry. Each child plays its own
 * Sub, applies its entry and destroys itself, and the controller ends when all children are gone
 * or the battle state changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Skill_A_223032 : MonoBehaviour {
    public List<Model.AttackObjectInfo> attackObjectInfoList { get; set; }
    public Model.AttackObjectInfo healObjectInfo { get; set; }

    GameObject goHealExplo;

    void Awake() {
        goHealExplo = this.transform.FindChild("Sub").gameObject;
        goHealExplo.SetActive(false);
    }

    IEnumerator Start() {
        // 클릭(드래그) 한 직후의 attackObjectInfo 초기화를 기다림
        while (attackObjectInfoList == null || healObjectInfo == null) {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
                Destroy(this.gameObject);
                yield break;
            }
            yield return null;
        }

        // 어태커 파괴 확인
        if (attackObjectInfoList[0].go_Attacker == null) {
            Destroy(this.gameObject);
            yield break;
        }
        // 어태커 사망 확인
        if (attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD) {
            Destroy(this.gameObject);
            yield break;
        }

        // 힐 시전
        goHealExplo.transform.position = healObjectInfo.go_Target.transform.position;
        goHealExplo.transform.localScale = Vector3.one;

        goHealExplo.SetActive(true);
        // This ends only once the Sub object has been destroyed, because Unity's overloaded
        // equality makes a destroyed object compare equal to null.
        while (goHealExplo != null) {
            yield return null;
        }

        healObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(healObjectInfo);

        List<GameObject> goBuffList = new List<GameObject>();
        for (int i = 0; i < this.attackObjectInfoList.Count; i++) {
            var aoi = this.attackObjectInfoList[i];

            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223032) as GameObject;

            // 타겟 자식으로 위치 초기화
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // 오브젝트 초기화
            go.AddComponent<Skill_A_O_223032>().attackObjectInfo = aoi;
            goBuffList.Add(go);

            // Spawns are staggered. With 4 entries the loop takes 4 × 0.05 = 0.2 seconds, and each
            // child starts 0.05 seconds after the previous one.
            yield return new WaitForSeconds(0.05f);
        }

        while (true) {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
                break;
            }

            var cnt = 0;
            for (int i = 0; i < goBuffList.Count; i++) {
                var goBuff = goBuffList[i];
                if (goBuff == null)
                    cnt++;
            }
            // goBuffList holds one object per entry, so this is true once every child is
            // destroyed. With 3 entries and 2 gone, cnt is 2 and the wait goes on.
            if (cnt == this.attackObjectInfoList.Count) {
                break;
            }

            yield return null;
        }

        print("_____________지혜 버프 시퀀스 종료!!!!!!!!!!!");
        Destroy(this.gameObject);
    }
}

public class Skill_A_O_223032 : MonoBehaviour {

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goExplo = null;

    void Awake() {
        goExplo = this.transform.FindChild("Sub").gameObject;
        goExplo.SetActive(false);
    }

    IEnumerator Start() {

        while (attackObjectInfo == null) {
            yield return null;
        }

        // 전투상태 확인
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
            Destroy(this.gameObject);
            yield break;
        }

        goExplo.SetActive(true);
        while (goExplo != null) {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
                break;
            }
            yield return null;
        }

        // The hit is skipped if the target was destroyed while the effect played.
        if (attackObjectInfo.go_Target != null)
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        Destroy(this.gameObject);
    }
}
