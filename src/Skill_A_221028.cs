/*
 * Waits until attack targets are assigned, then fires eight projectiles per target one after
 * another, flashing a gunfire sprite at each spawn point. Each projectile gets a Skill_A_O_221028
 * component holding its target's AttackObjectInfo and a caseOrigin position. Once the volley is
 * spawned, the coroutine checks every frame until all projectiles are destroyed or the battle
 * leaves gameplay, then destroys this object. The caller must set attackObjectInfoList after
 * instantiation, because Start waits for it frame by frame.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween ;
using System.Collections.Generic ;
using Model ;

public class Skill_A_221028 : MonoBehaviour
{
    #region INTERFACE
	public List<AttackObjectInfo> attackObjectInfoList { get ; set ; }

    #endregion 

    #region COMPONENT
    UISprite sprGunfire ;
    #endregion

    #region MEMBER
    #endregion


	#region MONO
    void Awake ()
    {
        // The gunfire sprite starts hidden and is only shown briefly for each shot.
        sprGunfire =this.transform. FindChild ("Sub1" ).GetComponent<UISprite>();
        sprGunfire.alpha =0;
    }

	IEnumerator Start ()
	{
		
		// Start yields once per frame until the list is set. If the battle leaves GAMEPLAY before
		// then, the skill removes itself without firing.
		while ( null == attackObjectInfoList )
		{
            if ( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
            {
                Destroy( this.gameObject ) ;
                yield break ;
            }

			yield return null ;
		}

		// Only the first entry's attacker is checked. A missing or dead attacker cancels the whole
		// volley.
		if ( null == attackObjectInfoList [0].go_Attacker )
		{
			Destroy ( this.gameObject);
			yield break ;
		}
		if ( attackObjectInfoList [0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
		{
			Destroy ( this.gameObject);
			yield break ;
		}

        // The total shot count is the target count times eight, so three targets give 24 shots.
        int tagetNumber = attackObjectInfoList .Count  ;
        List<GameObject> attackObjList = new List<GameObject>();

        // These tween settings are shared by every flash: alpha fades to 0 over 0.05s after a
        // 0.02s delay.
        TweenParms parms = new TweenParms();
        parms.Delay(0.02f);
        parms.Prop("alpha", 0f);

		for ( int cnt = 0 ; cnt < tagetNumber * 8 ; cnt ++ )
		{
            int targetIndex = 0;
            // This picks which target each shot goes to. With 2 targets, shots alternate 0,1,0,1.
            // With 3 targets they rotate by cnt % 3, so cnt=4 goes to target 1. Any other count
            // leaves targetIndex at 0.
            switch (tagetNumber)
            {
                case 1:                    
                targetIndex = 0;
                    break;
                case 2:                    
                    if (cnt % 2 == 0)
                    {
                        targetIndex = 0;
                    }
                    else
                    {
                        targetIndex = 1;
                    }
                    break;
                case 3:
                    targetIndex = cnt % 3;                    
                    break;
            }

			GameObject go = Instantiate( PrefabManager.Ins.PF_Skill_A_O_221028) as GameObject ;
			go.transform.parent =  this.transform ;

            // go_bulletList keeps every spawned projectile. attackObjList, filled below, is the
            // list used to check when the volley is finished.
            go_bulletList.Add(go);

			go.transform.localScale = Vector3.one ;
			go.transform.localPosition = Vector3.zero ;
            // caseOriginPos is taken from the projectile's world position before the local offsets
            // below are applied. It is 0.2 left and 0.3 up when the first target is on team P2,
            // otherwise 0.2 right and 0.3 up.
            Vector3 caseOriginPos;
            if (attackObjectInfoList[0].go_Target.GetComponent<BattleUnitCtr>().unitTeam == State.UNIT_TEAM.P2)
            {
                caseOriginPos = go.transform.position + Vector3.left * 0.2f + Vector3.up * 0.3f;
            }
            else
            {
                caseOriginPos = go.transform.position + Vector3.right * 0.2f + Vector3.up * 0.3f;
            }

            // Even shots spawn 30 units up and odd shots 30 units down. Each is then shifted 60
            // units left when its own target is P1, else 60 right.
            if (cnt % 2 == 0)
            {
                go.transform.localPosition = Vector3.up * 30;
            }
            else
            {
                go.transform.localPosition = Vector3.down * 30;
            }

            if (attackObjectInfoList[targetIndex].go_Target.GetComponent<BattleUnitCtr>().unitTeam == State.UNIT_TEAM.P1)
            {
                go.transform.localPosition += Vector3.left * 60;
            }
            else
            {
                go.transform.localPosition += Vector3.right * 60;
            }

            // The flash is moved to the new shot, made fully visible, and faded out. The loop
            // waits for the fade to finish before the next shot, which spaces shots about 0.07s
            // apart.
            sprGunfire.transform.position = go.transform.position;
            sprGunfire.alpha =1f;
            Tweener hotGunfire = HOTween.To ( sprGunfire ,
                    0.05f ,
                    parms
                    );

			Skill_A_O_221028 sao  = go.AddComponent<Skill_A_O_221028>() ;
			sao.attackObjectInfo = attackObjectInfoList [targetIndex] ;
            sao.caseOrigin = caseOriginPos;

            attackObjList.Add(go);
            while (!hotGunfire.isComplete)
            {
                yield return null;
            }     
		}

        // Destroyed GameObjects compare equal to null in Unity, so the volley is finished when
        // every entry counts as null.
        int remainBullet = 0;
        while (true)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }

            for (int cnt = 0; cnt < attackObjList.Count; cnt++)
            {
                GameObject goBullet = attackObjList[cnt];
                if (null == goBullet)
                {
                    remainBullet++;
                }
            }

            if (remainBullet == attackObjList.Count)
            {
                break;
            }
            // The counter is reset because the list is recounted from zero on each frame.
            remainBullet = 0;
            yield return null;
        }

        Destroy(this.gameObject);
	}
	#endregion
    #region SUB
    #endregion

    #region NOT SORTED
    /// <summary>
    /// This is a public record of every projectile spawned by this skill.
    /// </summary>
    public List<GameObject> go_bulletList = new List<GameObject>();
    #endregion
}
