/*
 * Places six waterfall effects around three target positions and switches them on at staggered
 * times. It then spawns one Skill_A_O_221029 hit object on each target in attackObjectInfoList,
 * 0.1s apart. It destroys itself once every hit object is gone or the battle leaves gameplay.
 * Callers must set both attackObjectInfoList and targetPosition, and targetPosition needs at least
 * three entries because indexes 0 to 2 are read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic ;
using Holoville.HOTween ;
using Model ;

public class Skill_A_221029 : MonoBehaviour
{
    #region INTERFACE
	public List<AttackObjectInfo> attackObjectInfoList { get ; set ; }
    public Vector3[] targetPosition { get; set; }
    #endregion

    #region COMPONENT

    /// <summary>
    /// There are two effect children per target position. Awake finds them and hides them.
    /// </summary>
    GameObject[] waterFallEffect = new GameObject[6];
    #endregion

    #region MEMBER
    #endregion


	#region MONO
    void Awake ()
    {
        waterFallEffect[0] = transform.FindChild("Sub").FindChild("WaterFall1").gameObject;
        waterFallEffect[1] = transform.FindChild("Sub").FindChild("WaterFall2").gameObject;
        waterFallEffect[2] = transform.FindChild("Sub").FindChild("WaterFall3").gameObject;
        waterFallEffect[3] = transform.FindChild("Sub").FindChild("WaterFall4").gameObject;
        waterFallEffect[4] = transform.FindChild("Sub").FindChild("WaterFall5").gameObject;
        waterFallEffect[5] = transform.FindChild("Sub").FindChild("WaterFall6").gameObject;

        for (int cnt = 0; cnt < 6; cnt++)
        {
            waterFallEffect[cnt].SetActive(false);
        }

    }

	IEnumerator Start ()
	{

		// Start waits frame by frame for the list. If gameplay ends first, the object destroys
		// itself.
		while ( null == attackObjectInfoList )
		{
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(this.gameObject);
                yield break;
            }

			yield return null ;
		}

		// Only the first entry's attacker decides whether the skill runs.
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




        // Effect index cnt*2+cnt2 maps positions to effects: position 0 gets effects 0 and 1,
        // position 1 gets 2 and 3, position 2 gets 4 and 5. Each is jittered by up to 0.2 in x and
        // 0.1 in y.
        for(int cnt = 0 ; cnt < 3 ; cnt ++)
        {
            for (int cnt2 = 0; cnt2 < 2; cnt2++)
            {
                Vector3 rndPos = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.1f, 0.1f), 0);
                waterFallEffect[cnt * 2 + cnt2].transform.position = targetPosition[cnt] + rndPos;
            }
        }

		
        // After world placement, each effect is raised 150 local units and switched on. They
        // appear 0.05s apart, so all six are active after 0.3s.
        for ( int cnt = 0 ; cnt < waterFallEffect.Length ; cnt ++ )
		{
			GameObject goEffect = waterFallEffect [cnt] ;
			goEffect.transform.localPosition += Vector3.up * 150 ;

			goEffect.SetActive ( true) ;

			yield return new WaitForSeconds ( 0.05f) ;

		}

        List<GameObject> go_bulletList = new List<GameObject>();
        // Each hit object is first parented to its target at zero local offset. Skill_A_O_221029
        // then moves it under the UI root itself.
        for (int cnt = 0; cnt < attackObjectInfoList.Count; cnt++)
        {
            AttackObjectInfo aoi = attackObjectInfoList[cnt];
            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221029) as GameObject; ;
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            Skill_A_O_221029 sa = go.AddComponent<Skill_A_O_221029>();
            sa.attackObjectInfo = aoi;
            go_bulletList.Add(go);
            yield return new WaitForSeconds (0.1f) ;
        }




        // endCount counts destroyed hit objects and is reset each frame until all are gone.
        int endCount = 0;
        while (true)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }

            for (int cnt2 = 0; cnt2 < go_bulletList.Count; cnt2++)
            {
                GameObject goBullet = go_bulletList[cnt2];

                if (null == goBullet)
                {
                    endCount++;
                }
            }

            if (endCount == go_bulletList.Count)
            {
                break;
            }
            endCount = 0;
            yield return null;
        }

        Destroy(this.gameObject);
	}
    #endregion
    #region SUB
    #endregion


}
