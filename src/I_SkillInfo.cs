/*
 * Base component whose virtual members give empty defaults for skills: target lookup returns null
 * and each effect coroutine ends on its first step, so a subclass overrides only the hooks it
 * uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class I_SkillInfo : MonoBehaviour {

    /// <summary>
    /// The default returns no target list at all, not an empty one, so callers get null unless a
    /// subclass overrides this.
    /// </summary>
    public virtual List<GameObject> GetTarget(GameObject go) {
        return null;
    }

    /// <summary> 타겟 1명 </summary>
    public virtual IEnumerator ActiveEffectA(GameObject go_Attacker, GameObject go_Target, A_SkillInfo aSkillInfo) {
        yield break;
    }

    /// <summary> 타겟 N명 </summary>
    public virtual IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        yield break;
    }

    /// <summary> 타겟 1명 </summary>
    public virtual IEnumerator ActiveEffectB(GameObject go_Attacker, GameObject go_Target, A_SkillInfo aSkillInfo) {
        yield break;
    }

    /// <summary> 타겟 N명 </summary>
    public virtual IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo) {
        yield break;
    }

    public virtual IEnumerator ActiveJointSkillA(State.UNIT_TEAM teamState, Model.ref_skill skillInfo) {
        yield break;
    }
}
