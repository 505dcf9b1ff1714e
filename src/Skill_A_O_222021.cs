/*
 * Moves a single effect onto its target, plays a Ready stage and then an Expo stage, and applies
 * the hit when Expo starts. Start waits for attackObjectInfo, quitting if gameplay ends, and
 * cancels if the attacker is missing or dead. After detaching, it tweens over 0.1 seconds to the
 * target's exact world position with no random offset. Ready must be destroyed before Expo is
 * shown. The object removes itself once Expo is gone or gameplay ends.
 */
using Model;
using System.Collections;
using UnityEngine;

public class Skill_A_O_222021 : MonoBehaviour
{
    #region UI member variable
    GameObject goExpo;
    GameObject goReady;
    #endregion

    #region getter & setter
    public AttackObjectInfo attackObjectInfo { get; set; }
    #endregion

    void Awake()
    {
        goExpo  = transform.FindChild( "Expo" ).gameObject;
        goReady = transform.FindChild( "Ready" ).gameObject;

        goExpo.SetActive( false );
        goReady.SetActive( false );
    }

    IEnumerator Start()
    {
        while( attackObjectInfo == null )
        {
            if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
            {
                Destroy( gameObject );
                yield break; 
            }

            yield return null;
        }

        if( attackObjectInfo.go_Attacker == null )
        {
            Destroy( gameObject );
            yield break;
        }

        if( attackObjectInfo.go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD )
        {
            Destroy( gameObject );
            yield break;
        }

        transform.parent = null;
        
        Vector3 targetPos = attackObjectInfo.go_Target.transform.position;
        
        Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
        parms.Prop( "localPosition", targetPos );
        
        Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To( transform, 0.1f, parms );
        
        while( !tweener.isComplete ) { yield return null; }


        goReady.SetActive( true );

        // This wait has no battle-state check, so it depends only on Ready being destroyed.
        while( goReady != null ) { yield return null; }


        goExpo.SetActive( true );
        attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived( attackObjectInfo );

        while( goExpo != null )
        {
            if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
            {
                break;
            }

            yield return null;
        }

        Destroy( gameObject ); 
    }
}
