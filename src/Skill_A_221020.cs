/*
 * Plays a five-sword skill. Five sword effects fan out from this object to fixed offsets above it,
 * launched centre first and then outward. After a pause, a Skill_A_O_221020 hit object is attached
 * to each listed target that still exists. Start treats the assignment of attackObjectInfoList as
 * its ready signal, and the controller destroys itself once all hit objects are gone or the battle
 * leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class Skill_A_221020 : MonoBehaviour
{
    #region Declaration, Property
    public List<Model.AttackObjectInfo> attackObjectInfoList { get; set; }

    GameObject goBottomEffect;
    /// <summary>
    /// Sword1 to Sword5; index a pairs with movingPos[a] and parSwordEffect[a].
    /// </summary>
    GameObject[] goSwordEffect = new GameObject[5];
    ParticleSystem[] parSwordEffect = new ParticleSystem[5];
    Vector3[] movingPos = new Vector3[5];

	#endregion

	#region Unity Functions
	void Awake()
    {
        goBottomEffect = transform.FindChild("BottomEffect").gameObject;
        goSwordEffect[0] = transform.FindChild("Sword1").gameObject;
        goSwordEffect[1] = transform.FindChild("Sword2").gameObject;
        goSwordEffect[2] = transform.FindChild("Sword3").gameObject;
        goSwordEffect[3] = transform.FindChild("Sword4").gameObject;
        goSwordEffect[4] = transform.FindChild("Sword5").gameObject;

        for (int a = 0; a < goSwordEffect.Length; a++)
        {
        	parSwordEffect[a] = goSwordEffect[a].transform.FindChild("Sub").GetComponent<ParticleSystem>();
        }

        goBottomEffect.SetActive(false);
        for (int a = 0; a < goSwordEffect.Length; a++)
        {
        	goSwordEffect[a].SetActive(false);
        }
        // Local end points of the swords: 750 units up, spread 250 units apart from x = -500 to x
        // = 500, with index 2 straight above.
        movingPos[0] = Vector3.left * 500f + Vector3.up * 750;
        movingPos[1] = Vector3.left * 250f + Vector3.up * 750;
        movingPos[2] = Vector3.up * 750;
        movingPos[3] = Vector3.right * 250f + Vector3.up * 750;
        movingPos[4] = Vector3.right * 500f + Vector3.up * 750;
    }

    IEnumerator Start()
    {
        // There is no separate ready flag; a non-null list is the signal that the spawner has
        // finished setting up.
        while (attackObjectInfoList == null)
        {
	        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
	        {
		        Destroy(gameObject);
		        yield break;
	        }
	        yield return null;
        }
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
        goBottomEffect.SetActive(true);

        for (int a = 0; a < goSwordEffect.Length; a++)
        {
        	// Each sword is turned toward its end point. The particle start rotation is tweened to
        	// the same angle, negated and in radians, so the particles match the blade.
        	float angle = Common.ContAngle2(goSwordEffect[a].transform.position, movingPos[a]);
        	goSwordEffect[a].transform.localRotation = Quaternion.Euler(0, 0, angle);

        	ParticleSystem ps = goSwordEffect[a].transform.FindChild("Sub").GetComponent<ParticleSystem>(); 
        	// Only swords 2, 3 and 4 get this preset start rotation before the tween.
        	if(a > 1)
        	{
        		ps.startRotation = -6.2830105f;
        	}
	        ps.enableEmission = true;

	        HOTween.To(ps, 0.01f, new TweenParms().Prop("startRotation", (-angle) * Mathf.Deg2Rad).Ease(EaseType.Linear));
	        // HOTween.From places the sword at local zero and tweens it back to its placed
	        // position in 0.01 s.
	        HOTween.From(goSwordEffect[a].transform, 0.01f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
        }

        Dictionary<int, GameObject> goShootOrderDic = new Dictionary<int, GameObject>();
        // Keys are added as 2, 1, 3, 0, 4, so the centre sword flies first and the others follow,
        // alternating left and right. The key picks the matching movingPos.
        goShootOrderDic.Add(2, goSwordEffect[2]);
        goShootOrderDic.Add(1, goSwordEffect[1]);
        goShootOrderDic.Add(3, goSwordEffect[3]);
        goShootOrderDic.Add(0, goSwordEffect[0]);
        goShootOrderDic.Add(4, goSwordEffect[4]);

        foreach(KeyValuePair<int, GameObject> shootSword in goShootOrderDic)
        {
        	shootSword.Value.gameObject.SetActive(true);
        	HOTween.To(shootSword.Value.transform, 0.4f, new TweenParms().Prop("localPosition", movingPos[shootSword.Key]).Ease(EaseType.Linear));
        	// Each sword gets a 0.4 s flight and the next starts 0.15 s later. With five waits of
        	// 0.15 s plus the 0.8 s wait below, the hits appear about 1.55 s after the first
        	// sword.
        	yield return new WaitForSeconds(0.15f);
        }

        List<GameObject> goAttackList = new List<GameObject>();
        yield return new WaitForSeconds(0.8f);

        for (int a = 0; a < attackObjectInfoList.Count; a++)
        {
	        Model.AttackObjectInfo aoi = attackObjectInfoList[a];

	        // Entries whose target was destroyed are skipped, so no hit object is made for them.
	        if (aoi.go_Target == null)
                continue;

            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221020) as GameObject;
            // The hit object is parented to the target at local zero, so it follows the target and
            // goes away with it.
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            Skill_A_O_221020 ao = go.AddComponent<Skill_A_O_221020>();
            ao.attackObjectInfo = aoi;
            goAttackList.Add(go);
        }

	    while(true)
	    {
	        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
	        {
		        break;
	        }

	        int cnt = 0;
	        for (int a = 0; a < goAttackList.Count; a++)
            {
                GameObject goAttack =goAttackList[a];
                if (goAttack == null)
                    cnt++;
            }

            // If no entry had a live target the list is empty, both counts are zero, and the loop
            // ends on the first frame.
            if (goAttackList.Count == cnt)
            {
                break;
            }

	        yield return null;
	    }

        Destroy(gameObject);
    }
	#endregion
}
