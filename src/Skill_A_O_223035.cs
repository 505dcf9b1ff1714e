/*
 * A single effect that, once its AttackObjectInfo is set, detaches and moves in 0.1 seconds to the
 * target position plus tfAttackRandPos. It then shows its Expo child, applies the hit and destroys
 * itself after Expo is gone. If the battle leaves GAMEPLAY while it waits for its data, it
 * destroys itself without acting.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class Skill_A_O_223035 : MonoBehaviour {

    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goExpo = null;

    void Awake() {
        goExpo = this.transform.FindChild("Expo").gameObject;
        goExpo.SetActive(false);
    }

    IEnumerator Start() {

        while (attackObjectInfo == null) {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
                Destroy(this.gameObject);
                yield break;
            }
            yield return null;
        }

        this.transform.parent = null;
        var targetPos = new Vector3(attackObjectInfo.go_Target.transform.position.x, attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z) + attackObjectInfo.tfAttackRandPos;

        var parms = new Holoville.HOTween.TweenParms();
        parms.Prop("localPosition", targetPos);
        var tweener = HOTween.To(this.transform, 0.1f, parms);
        while (tweener.isComplete == false) {
            yield return null;
        }

        goExpo.SetActive(true);
        // There is no null check here, so the target must still exist when the tween ends.
        attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);

        while (goExpo != null) {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
                break;
            }
            yield return null;
        }

        Destroy(this.gameObject);
    }
}
