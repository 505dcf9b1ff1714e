/*
 * A flying effect that grows and fades in, flies to the target and fades out. It then explodes
 * with a camera shake and applies its AttackObjectInfo to the target's BattleUnitCtr if the target
 * has one. Every step duration is scaled by the battle speed read when the data arrives.
 */
using UnityEngine;
using System.Collections;

public class Skill_A_O_241001 : MonoBehaviour {
    public Model.AttackObjectInfo attackObjectInfo { get; set; }

    private GameObject goSprObj;
    private GameObject goExpo;

    void Awake() {
        goSprObj = this.transform.FindChild("SprObj").gameObject;
        goExpo = this.transform.FindChild("Expo").gameObject;
        goExpo.SetActive(false);
    }

    IEnumerator Start() {

        while (attackObjectInfo == null) {
            yield return null;
        }

        // This is read once. With battleSpeed 2 the fade-in takes 0.2 seconds and the flight 1
        // second, and later changes do not affect this shot.
        var spd = BattleDataManager.Ins.battleSpeed;

        this.transform.parent = null;
        var targetPos = attackObjectInfo.go_Target.transform.position;

        var ts = TweenScale.Begin(goSprObj, 0.1f * spd, new Vector3(4, 4, 1));
        var ta = TweenAlpha.Begin(goSprObj, 0.1f * spd, 1);
        while (ta.enabled || ts.enabled) {
            yield return null;
        }

        var tp = TweenPosition.Begin(this.gameObject, 0.5f * spd, targetPos);

        while (tp.enabled) {
            yield return null;
        }

        // 타격과 동시에 스프라이트는 사라지고 폭발 시작

        ta = TweenAlpha.Begin(goSprObj, 0.1f * spd, 0);
        while (ta.enabled) {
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
