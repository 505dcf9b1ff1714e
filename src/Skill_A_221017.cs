/*
 * Fires a three-lane volley skill. After the spawner sets isReady, Start picks the three enemy
 * slot positions facing the targeted line and launches four waves of three bullets, one bullet per
 * slot, 0.15 s apart. Each bullet gets a Skill_A_O_221017 component. That component carries either
 * the attack info of the unit standing in its slot or, when the slot is empty, the slot's world
 * position to fly to. The controller then polls until every bullet object is gone or the battle
 * leaves GAMEPLAY, and destroys itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;

public class Skill_A_221017 : MonoBehaviour
{
    #region Declaration, Property
    /// <summary>
    /// Set by the spawner after attackObjectInfoList and goAttacker are filled in; Start reads
    /// neither until this turns true.
    /// </summary>
    public bool isReady { get; set; }
    public List<Model.AttackObjectInfo> attackObjectInfoList { get; set; }
    public GameObject goAttacker { get; set; }

    /// <summary>
    /// UI root of the battle background, cached in Awake; every bullet is parented under it.
    /// </summary>
    Transform tranUIRoot;
    /// <summary>
    /// World positions of the three slots of the targeted line on the opposing side, filled once in
    /// Start and used only by bullets whose slot holds no unit.
    /// </summary>
    Vector3[] shootPoint = new Vector3[3];
	#endregion

	#region Unity Functions
	void Awake()
    {
        tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
        isReady = false;
    }

	IEnumerator Start()
    {
        // If the battle leaves GAMEPLAY before the spawner is ready, the skill is dropped without
        // firing anything.
        while (isReady == false)
        {
	        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
	        {
		        Destroy(gameObject);
		        yield break;
	        }
	        yield return null;
        }
        // The line of the first entry's target decides, for the whole volley, whether the L1 slots
        // or the L2 slots are shot.
        State.UNIT_POSITION targetLine = attackObjectInfoList[0].go_Target.GetComponent<BattleUnitCtr>().unitPosition;
        if(attackObjectInfoList[0].go_Attacker == null)
        {
        	Destroy(gameObject);
	        yield break;
        }
        if(attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
        {
        	Destroy(gameObject);
	        yield break;
        }
        // 발사 위치 세팅
        if (goAttacker.GetComponent<BattleUnitCtr>().unitTeam == State.UNIT_TEAM.P1)
        {
        	// A P1 attacker aims at p2_Position and any other team aims at p1_Position. Indices
        	// 0-2 hold the L1 slots and 3-5 the L2 slots, so a P1 attacker whose first target
        	// stands in L2_2 gets p2_Position[3], [4] and [5].
        	if(targetLine == State.UNIT_POSITION.L1_1 || targetLine == State.UNIT_POSITION.L1_2 || targetLine == State.UNIT_POSITION.L1_3)
            {
            	shootPoint[0] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[0].transform.position;
                shootPoint[1] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[1].transform.position;
                shootPoint[2] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[2].transform.position;
            }
            else
            {
            	shootPoint[0] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[3].transform.position;
                shootPoint[1] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[4].transform.position;
                shootPoint[2] = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[5].transform.position;
            }
        }
        else
        {
        	if(targetLine == State.UNIT_POSITION.L1_1 || targetLine == State.UNIT_POSITION.L1_2 || targetLine == State.UNIT_POSITION.L1_3)
            {
            	shootPoint[0] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[0].transform.position;
                shootPoint[1] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[1].transform.position;
                shootPoint[2] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[2].transform.position;
            }
            else
            {
            	shootPoint[0] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[3].transform.position;
                shootPoint[1] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[4].transform.position;
                shootPoint[2] = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[5].transform.position;
            }
        }

        List<GameObject> go_bulletList = new List<GameObject>();
        // Four waves of three bullets make twelve bullets in all, with a 0.15 s pause after each
        // wave.
        for (int a = 0; a < 4; a++)
        {
            for (int b = 0; b < shootPoint.Length; b++)
            {
	        	GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221017) as GameObject;
	        	go.transform.parent = tranUIRoot;
				// Bullets start at the attacker and are flown by their own component; scale is
				// reset after reparenting under the UI root.
				go.transform.position = goAttacker.transform.position;
				go.transform.localScale = Vector3.one;

				State.UNIT_POSITION targetPos; 
				// Bullet b aims at slot b+1 of the targeted line: b = 0 is L1_1 or L2_1, b = 1 is
				// L1_2 or L2_2, and b = 2 is L1_3 or L2_3.
				if(b == 0)
				{
					if(targetLine == State.UNIT_POSITION.L1_1 || targetLine == State.UNIT_POSITION.L1_2 || targetLine == State.UNIT_POSITION.L1_3)
		            {
		            	targetPos = State.UNIT_POSITION.L1_1;
		            }
		            else
		            {
		            	targetPos = State.UNIT_POSITION.L2_1;
		            }
				}
				else if(b == 1)
				{
					if(targetLine == State.UNIT_POSITION.L1_1 || targetLine == State.UNIT_POSITION.L1_2 || targetLine == State.UNIT_POSITION.L1_3)
		            {
		            	targetPos = State.UNIT_POSITION.L1_2;
		            }
		            else
		            {
		            	targetPos = State.UNIT_POSITION.L2_2;
		            }
				}
				else
				{
					if(targetLine == State.UNIT_POSITION.L1_1 || targetLine == State.UNIT_POSITION.L1_2 || targetLine == State.UNIT_POSITION.L1_3)
		            {
		            	targetPos = State.UNIT_POSITION.L1_3;
		            }
		            else
		            {
		            	targetPos = State.UNIT_POSITION.L2_3;
		            }
				}
				Model.AttackObjectInfo aoi = new Model.AttackObjectInfo();
				
				if(attackObjectInfoList.Count != 0)
				{
					// Looks for the entry whose target stands in this bullet's slot.
					// SingleOrDefault returns null when none does and throws if two entries share
					// the slot, so at most one entry per slot is expected.
					aoi = attackObjectInfoList.SingleOrDefault(x => x.go_Target.GetComponent<BattleUnitCtr>().unitPosition == targetPos);
					if (aoi != null)
					{
		        		Skill_A_O_221017 ao = go.AddComponent<Skill_A_O_221017>();
						ao.attackObjectInfo = aoi;
						go_bulletList.Add(go);
						// isReady is set last so the bullet's Start already sees attackObjectInfo
						// assigned.
						ao.isReady = true;
		        	}
					else
					{
						// No unit in this slot, so the bullet flies to the slot's world position
						// from shootPoint and delivers no hit.
						Skill_A_O_221017 ao = go.AddComponent<Skill_A_O_221017>();
						ao.voidTargetPos = shootPoint[b];
						ao.isReady = true;
					}
				}
				else
				{
					print("________________________________타겟 없슴!!!!");
					Skill_A_O_221017 ao = go.AddComponent<Skill_A_O_221017>();
					ao.voidTargetPos = shootPoint[b];
					ao.isReady = true;
				}

				go_bulletList.Add(go);
	        }

	        yield return new WaitForSeconds(0.15f);
        }

		int cnt = 0;
    	// Destroyed GameObjects compare equal to null under Unity's overloaded operator, so cnt
    	// reaches the list count once every bullet has removed itself.
    	while(true)
    	{
	        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
	        {
		        break;
	        }
	        for (int a = 0; a < go_bulletList.Count; a++)
            {
                GameObject goBullet = go_bulletList[a];
                if (goBullet == null)
                    cnt++;
            }

            if (cnt == go_bulletList.Count)
            {
                break;
            }
            // cnt is cleared each frame so one frame's count does not add onto the next.
            cnt = 0;
	        yield return null;
    	}

        Destroy(gameObject);
    }
	#endregion
}
