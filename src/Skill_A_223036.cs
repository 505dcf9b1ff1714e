/*
 * Runs a skill that sends one effect to each target in attackObjectInfoList with no random offset.
 * The controller waits for the list, aborts if the battle leaves GAMEPLAY or the first entry's
 * attacker is gone or dead, and spawns one Skill_A_O_223036 under each target. It then waits until
 * all are destroyed or the battle state changes. Each effect detaches, moves to the target's exact
 * position in 0.1 seconds, shows its Explo child, applies its hit and destroys itself once Explo
 * is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;

public class Skill_A_223036 : MonoBehaviour {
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

        List<GameObject> goEffectList = new List<GameObject>();
        for (int i = 0; i < this.attackObjectInfoList.Count; i++) {
            var aoi = this.attackObjectInfoList[i];

            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223036) as GameObject;

            // 타겟 자식으로 위치 초기화
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // 오브젝트 초기화
            go.AddComponent<Skill_A_O_223036>().attackObjectInfo = aoi;
            goEffectList.Add(go);
        }

        // This counts live effects. Unity's equality treats destroyed objects as null, so the
        // count reaches 0 as each effect removes itself.
        while (goEffectList.Count(effect => effect != null) != 0) {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
                break;
            }
            yield return null;
        }

        Destroy(this.gameObject);
    }

}

public class Skill_A_O_223036 : MonoBehaviour {

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goExplo = null;

    void Awake() {
        goExplo = this.transform.FindChild("Explo").gameObject;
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

        this.transform.parent = null;
        // The target position is read once, so the effect goes to where the target stood when
        // Start reached this point.
        var targetPos = attackObjectInfo.go_Target.transform.position;

        var parms = new Holoville.HOTween.TweenParms();
        parms.Prop("localPosition", targetPos);
        var tweener = HOTween.To(this.transform, 0.1f, parms);
        while (tweener.isComplete == false) {
            yield return null;
        }

        goExplo.SetActive(true);
        if (attackObjectInfo.go_Target != null)
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);

        // Unlike the controller's wait, this loop ignores the battle state and ends only when
        // Explo has been destroyed.
        while (goExplo != null)
            yield return null;

        Destroy(this.gameObject);
    }
}
