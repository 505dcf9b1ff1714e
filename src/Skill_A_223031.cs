/*
 * Runs one skill as a controller object that spawns a per-target effect and then waits for those
 * effects to finish. The controller waits until attackObjectInfoList is assigned. It drops out if
 * the battle leaves GAMEPLAY or the first entry's attacker is gone or dead. It creates an effect
 * child only for targets whose card attribute is 130303. Each Skill_A_O_223031 plays its
 * particles, applies its AttackObjectInfo to the target and destroys itself, and the controller
 * then destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Skill_A_223031 : MonoBehaviour {
    public List<Model.AttackObjectInfo> attackObjectInfoList { get; set; }

    IEnumerator Start() {
        // 클릭(드래그) 한 직후의 attackObjectInfo 초기화를 기다림
        while( attackObjectInfoList == null) {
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

        List<GameObject> buffList = new List<GameObject>();
        for (int i = 0; i < this.attackObjectInfoList.Count; i++) {
            var aoi = this.attackObjectInfoList[i];

            // 카드 속성 체크
            if (aoi.go_Target.GetComponent<BattleUnitCtr>()._cardInfo.attribute != 130303)
                continue;

            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223031) as GameObject;

            // 타겟 자식으로 위치 초기화
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // 오브젝트 초기화
            go.AddComponent<Skill_A_O_223031>().attackObjectInfo = aoi;
            buffList.Add(go);
        }

        // Waits until every effect has destroyed itself, or ends at once if the list is empty.
        while (buffList.Count(buff => buff != null) != 0) {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
                break;
            }
            yield return null;
        }

        Destroy(this.gameObject);
    }
}

public class Skill_A_O_223031 : MonoBehaviour {

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goIcon = null;
    GameObject goDrill = null;
    GameObject goExplo1 = null;
    GameObject goExplo2 = null;

    void Awake() {
        // Child names Icon, Drill, Explo1 and Explo2 must exist in the prefab. Awake runs before
        // Start, so these fields are set before the sequence uses them.
        goIcon = this.transform.FindChild("Icon").gameObject;
        goDrill = this.transform.FindChild("Drill").gameObject;
        goExplo1 = this.transform.FindChild("Explo1").gameObject;
        goExplo2 = this.transform.FindChild("Explo2").gameObject;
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

        var targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();

        // Icon 파티클 발사
        goIcon.particleSystem.Emit(1);
        // The attribute is read again after the icon has played, so a target whose attribute
        // changed meanwhile is not hit.
        while (goIcon.particleSystem.isPlaying) {
            yield return null;
        }

        // 카드 속성 체크
        if (targetBuc._cardInfo.attribute != 130303) {
            Destroy(this.gameObject);
            yield break;
        }

        // Explo & Drill 파티클 발사
        goExplo1.particleSystem.Emit(1);
        goExplo2.particleSystem.Emit(1);
        goDrill.particleSystem.Emit(1);
        // Explo2 is not waited on, so the hit lands as soon as Explo1 and Drill stop playing.
        while (goExplo1.particleSystem.isPlaying || goDrill.particleSystem.isPlaying) {
            yield return null;
        }

        // 데미지 & 어빌리티 효과 주기
        targetBuc.AttackObjectReceived(attackObjectInfo);

        Destroy(this.gameObject);
    }
}
