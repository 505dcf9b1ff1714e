/*
 * Runs a two-stage skill: it delivers a heal, then places a buff effect on each buff target. Start
 * checks every frame until both healObjectInfo and buffObjectInfoList have been assigned. If the
 * battle leaves gameplay first, it gives up and destroys itself. Once both are set, it confirms
 * the attacker still exists and is alive. It then shows the Sub child, hands the heal to its
 * target's BattleUnitCtr, and waits for Sub to be destroyed before creating the buff effects.
 * Afterwards the object destroys itself.
 */
using Model;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_A_222020 : MonoBehaviour
{
    #region UI member variable
    GameObject goExplo;
    #endregion

    #region getter & setter
    public AttackObjectInfo healObjectInfo { get; set; }
    public List<AttackObjectInfo> buffObjectInfoList { get; set; }
    #endregion

    void Awake()
    {
        // Sub stays hidden until the attacker checks pass, so a skill cancelled early shows
        // nothing.
        goExplo = transform.FindChild( "Sub" ).gameObject;
        goExplo.SetActive( false );
    }

    IEnumerator Start()
    {
        while( buffObjectInfoList == null || healObjectInfo == null )
        {
            if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
            {
                Destroy( gameObject );
                yield break;
            }

            yield return null;
        }

        // A missing or dead caster cancels the whole skill, heal and buffs alike.
        if( healObjectInfo.go_Attacker == null )
        {
            Destroy( gameObject );
            yield break;
        }

        if( healObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD )
        {
            Destroy( gameObject );
            yield break;
        }

        goExplo.SetActive( true );
        healObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived( healObjectInfo );

        // Unity compares a destroyed object equal to null, so this loop ends only once Sub has
        // been destroyed elsewhere; the buffs therefore appear after the heal effect is gone.
        while( goExplo != null ) { yield return null; }


        List<GameObject> goBuffEffect = new List<GameObject>();

        for( int i = 0; i < buffObjectInfoList.Count; i++ )
        {
            AttackObjectInfo buff = buffObjectInfoList[ i ];

            GameObject go = Instantiate( PrefabManager.Ins.PF_Skill_A_O_222020 ) as GameObject;
            // Each buff effect sits on its target at zero offset and unit scale, so it follows
            // that unit.
            go.transform.parent = buff.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale    = Vector3.one;

            // Each buff effect gets its own entry through a Skill_A_O_222009 component added at
            // runtime.
            go.AddComponent<Skill_A_O_222009>().attackObjectInfo = buff;
        }

        while( true )
        {
            if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
            {
                break;
            }

            int cnt = 0;

            for( int i = 0; i < goBuffEffect.Count; i++ )
            {
                GameObject goBuff = goBuffEffect[ i ];

                if( goBuff == null )
                {
                    cnt++;
                }
            }

            if( cnt == goBuffEffect.Count )
            {
                break;
            }

            yield return null;
        }

        Destroy( gameObject );
    }
}
