/*
 * Spawns one flying effect per entry of attackObjectInfoList and waits for them all, with the same
 * flow as the 223033 skill but its own prefab. The controller waits for the list, gives up if the
 * battle leaves GAMEPLAY or the first entry's attacker is missing or dead, and parents one
 * Skill_A_O_223034 to each target. Each effect leaves its parent, tweens to the target plus a
 * random offset, triggers Sub1 and the hit together, then plays Sub2 and removes itself. The
 * controller is removed after the last effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;

public class Skill_A_223034 : MonoBehaviour {
    public List<Model.AttackObjectInfo> attackObjectInfoList { get; set; }

    IEnumerator Start() {
        // 클릭(드래그) 한 직후의 attackObjectInfo 초기화를 기다림
        while (attackObjectInfoList == null) {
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

        List<GameObject> effectList = new List<GameObject>();
        for (int i = 0; i < this.attackObjectInfoList.Count; i++) {
            var aoi = this.attackObjectInfoList[i];

            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223034) as GameObject;

            // 타겟 자식으로 위치 초기화
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // 오브젝트 초기화
            go.AddComponent<Skill_A_O_223034>().attackObjectInfo = aoi;
            effectList.Add(go);
        }

        var isSkillEnd = false;
        // There is no battle-state check here. The loop waits for every effect to be destroyed,
        // and the controller is destroyed on the next frame.
        while (isSkillEnd == false) {
            var cnt = 0;
            for (int i = 0; i < effectList.Count; i++) {
                var goEffect = effectList[i];
                if (goEffect == null)
                    cnt++;
            }
            if (cnt == effectList.Count) {
                isSkillEnd = true;
            } else {
                cnt = 0;
            }

            yield return null;
        }
        Destroy(this.gameObject);
    }
}

public class Skill_A_O_223034 : MonoBehaviour {

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goExpo = null;
    GameObject goBuff = null;

    void Awake() {
        goExpo = this.transform.FindChild("Sub1").gameObject;
        goBuff = this.transform.FindChild("Sub2").gameObject;
        goExpo.SetActive(false);
        goBuff.SetActive(false);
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

        // Unparenting makes localPosition equal the world position for the tween.
        this.transform.parent = null;
        // Offset example: a target at (0, 0, 0) with tfAttackRandPos (-0.5, 0.4, 0) gives a
        // landing point of (-0.5, 0.4, 0).
        var targetPos = new Vector3(attackObjectInfo.go_Target.transform.position.x, attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z) + attackObjectInfo.tfAttackRandPos;

        var parms = new Holoville.HOTween.TweenParms();
        parms.Prop("localPosition", targetPos);
        var tweener = HOTween.To(this.transform, 0.1f, parms);
        while (tweener.isComplete == false) {
            yield return null;
        }

        goExpo.SetActive(true);
        // This covers a target destroyed during the 0.1 second flight. Damage is dealt as Sub1 is
        // switched on.
        if (attackObjectInfo.go_Target != null)
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);

        // Sub1 must be destroyed, or the battle must leave GAMEPLAY, before Sub2 is shown.
        while (goExpo != null) {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
                break;
            }
            yield return null;
        }

        goBuff.SetActive(true);
        while (goBuff != null) {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
                break;
            }
            yield return null;
        }

        Destroy(this.gameObject);
    }
}
