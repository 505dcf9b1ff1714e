/*
 * A fast flying effect that moves to the target in 0.1 seconds, shows its Expo burst and shakes
 * the camera. It then applies its AttackObjectInfo if the target has a BattleUnitCtr and destroys
 * itself after Expo is gone.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_242001 : MonoBehaviour {
    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goExpo = null;

    void Awake() {
        goExpo = this.transform.FindChild("Expo").gameObject;
        goExpo.SetActive(false);
    }

    IEnumerator Start() {

        while (attackObjectInfo == null) {
            yield return null;
        }

        this.transform.parent = null;
        var targetPos = attackObjectInfo.go_Target.transform.position;

        var tp = TweenPosition.Begin(this.gameObject, 0.1f, targetPos);
        // The move follows Time.timeScale, so a slowed or paused game slows or halts it.
        tp.ignoreTimeScale = false;

        while (tp.enabled) {
            yield return null;
        }

        goExpo.SetActive(true);

        // 카메라 흔들기
        BattleDataManager.Ins.battleManager.shakeCamera.DoShake(0.02f);

        // 데미지 & 어빌리티 효과 주기
        var battleUnitCtr = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
        if (battleUnitCtr != null)
            battleUnitCtr.AttackObjectReceived(attackObjectInfo);

        while (goExpo != null)
            yield return null;

        Destroy(this.gameObject);
    }
}
