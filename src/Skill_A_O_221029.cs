/*
 * Hit object for Skill_A_221029. Once attackObjectInfo is set, it moves under the UI root at the
 * target's position, activates its explosion and reports the hit right away. It then destroys
 * itself when the explosion object is gone or the battle leaves gameplay.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween ;
using Model ;

public class Skill_A_O_221029 : MonoBehaviour
{
    #region INTERFACE

    public AttackObjectInfo attackObjectInfo { get; set; }
    #endregion

    #region COMPONENT
    GameObject goExplo ;
    Transform tranUIRoot ;
    #endregion

    #region MEMBER
    #endregion


    #region MONO
    void Awake()
    { 
        // The UI root is looked up by name, and the explosion child starts hidden.
        tranUIRoot = GameObject.Find ( "UIRoot").transform ; 
        goExplo = this.transform. FindChild ("Sub").gameObject ; 

        goExplo.SetActive ( false);
    }

    IEnumerator Start()
    {
        // There is no battle-state check while waiting for attackObjectInfo.
        while (null == attackObjectInfo)
        {
            yield return null;
        }

        if (null == attackObjectInfo.go_Target)
        {
            Destroy(this.gameObject);
            yield break;
        }

        // The object leaves the target's transform, where the spawner placed it, but keeps the
        // target's current world position.
        this.transform.parent = tranUIRoot;
        this.transform.position = attackObjectInfo.go_Target.transform.position;

        goExplo.SetActive(true);

        if (null != attackObjectInfo.go_Target)
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
        }

        while (null != goExplo)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }
            yield return null;
        }

        Destroy(this.gameObject);
    }
    #endregion
    #region SUB
    #endregion
}
