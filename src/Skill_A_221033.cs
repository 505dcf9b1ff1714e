/*
 * Plays a five-sword skill. Awake caches and hides a bottom effect and five sword objects and
 * fixes five destinations in a row 750 units up. Once attackObjectInfoList is set and the attacker
 * is alive, Start aims each sword and its particle rotation at its destination, launches the
 * swords one by one toward those points, then spawns one Skill_A_O_221033 on every target. It
 * destroys itself after all of them are gone or the battle leaves GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Model;

public class Skill_A_221033 : MonoBehaviour
{
    private GameObject goBottomEffect;
    /// <summary>
    /// The three arrays share an index: sword i, its "Sub" particle system and its destination.
    /// </summary>
    private GameObject[] goSwordEffect = new GameObject[5];
    private ParticleSystem[] parSwordEffect = new ParticleSystem[5];
    private Vector3[] movingPos = new Vector3[5];

    public List<AttackObjectInfo> attackObjectInfoList { get; set; }

	// Use this for initialization
	void Awake ()
    {
        this.goBottomEffect = this.transform.FindChild("BottomEffect").gameObject;

        this.goSwordEffect[0] = this.transform.FindChild("Sword1").gameObject;
        this.goSwordEffect[1] = this.transform.FindChild("Sword2").gameObject;
        this.goSwordEffect[2] = this.transform.FindChild("Sword3").gameObject;
        this.goSwordEffect[3] = this.transform.FindChild("Sword4").gameObject;
        this.goSwordEffect[4] = this.transform.FindChild("Sword5").gameObject;

        for (int i = 0; i < this.goSwordEffect.Length; i++)
        {
            this.parSwordEffect[i] = this.goSwordEffect[i].transform.FindChild("Sub").GetComponent<ParticleSystem>();
        }

        this.goBottomEffect.SetActive(false);

        for (int i = 0; i < this.goSwordEffect.Length; i++)
        {
            this.goSwordEffect[i].SetActive(false);
        }

        // Destinations run from x = -500 to 500 in steps of 250, all at y = 750, and are later
        // tweened to as local positions.
        this.movingPos[0] = Vector3.left * 500 + Vector3.up * 750;
        this.movingPos[1] = Vector3.left * 250 + Vector3.up * 750;
        this.movingPos[2] = Vector3.up * 750;
        this.movingPos[3] = Vector3.right * 250 + Vector3.up * 750;
        this.movingPos[4] = Vector3.right * 500 + Vector3.up * 750;
	}

    IEnumerator Start()
    {
        // Here a non-null list is the ready signal, so the spawner must assign it last; leaving
        // GAMEPLAY first destroys the object.
        while (this.attackObjectInfoList == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(this.gameObject);
                yield break;
            }
            yield return null;
        }

        // Same attacker check as the other skills; it needs at least one entry in the list.
        if (this.attackObjectInfoList[0].go_Attacker == null)
        {
            Destroy(this.gameObject);
            yield break;
        }
        else if (this.attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
        {
            Destroy(this.gameObject);
            yield break;
        }

        this.goBottomEffect.SetActive(true);

        for (int i = 0; i < this.goSwordEffect.Length; i++)
        {
            // Angle from the sword's current world position to its destination; the same angle,
            // negated and in radians, becomes the particle start rotation.
            float angle = Common.ContAngle2(this.goSwordEffect[i].transform.position,
                this.movingPos[i]);
            this.goSwordEffect[i].transform.localRotation = Quaternion.Euler(0, 0, angle);

            ParticleSystem ps = this.goSwordEffect[i].transform.FindChild("Sub").GetComponent<ParticleSystem>();

            // For swords 2 to 4 the start rotation is first set just short of -360°, so the 0.01 s
            // tween below starts from that value.
            if (i > 1)
            {
                ps.startRotation = -(359.99f * Mathf.Deg2Rad);
            }
            ps.enableEmission = true;
            HOTween.To(ps, 0.01f, new TweenParms().Prop("startRotation", -(angle * Mathf.Deg2Rad)).Ease(EaseType.Linear));

            // From with Vector3.zero makes each sword jump from the group's origin back to its own
            // local position.
            HOTween.From(this.goSwordEffect[i].transform, 0.01f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.Linear));
        }

        // Keys are sword indices, added centre first (2), then 1 and 3, then 0 and 4; the foreach
        // launches in the dictionary's enumeration order and uses the key to pick the destination.
        Dictionary<int, GameObject> goShootOrderDic = new Dictionary<int, GameObject>();
        goShootOrderDic.Add(2, this.goSwordEffect[2]);
        goShootOrderDic.Add(1, this.goSwordEffect[1]);
        goShootOrderDic.Add(3, this.goSwordEffect[3]);
        goShootOrderDic.Add(0, this.goSwordEffect[0]);
        goShootOrderDic.Add(4, this.goSwordEffect[4]);

        foreach (KeyValuePair<int, GameObject> shootSword in goShootOrderDic)
        {
            shootSword.Value.SetActive(true);
            // Each sword flies 0.4 s to movingPos[key]; launches are 0.15 s apart, so the fifth
            // leaves 0.6 s after the first and lands at 1.0 s.
            HOTween.To(shootSword.Value.transform, 0.4f, new TweenParms().Prop("localPosition", this.movingPos[shootSword.Key]).Ease(EaseType.Linear));
            yield return new WaitForSeconds(0.15f);
        }
        
        List<GameObject> goAttackList = new List<GameObject>();

        // Adding the five 0.15 s waits, the hits are spawned 0.75 + 0.8 = 1.55 s after the first
        // launch, after every sword has landed.
        yield return new WaitForSeconds(0.8f);

        // One attack object per entry, placed at the centre of its target; its info is assigned
        // right after AddComponent.
        for (int i = 0; i < this.attackObjectInfoList.Count; i++)
        {
            AttackObjectInfo aoi = this.attackObjectInfoList[i];
            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_221033) as GameObject;
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.AddComponent<Skill_A_O_221033>().attackObjectInfo = aoi;
            goAttackList.Add(go);
        }

        // Ends when every attack object is destroyed or the battle leaves GAMEPLAY, whichever
        // comes first.
        while (true)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }

            int cnt = 0;
            for (int i = 0; i < goAttackList.Count; i++)
            {
                GameObject goAttack = goAttackList[i];
                if (goAttack == null)
                {
                    cnt++;
                }
            }

            if (goAttackList.Count == cnt)
            {
                break;
            }

            yield return null;
        }

        Destroy(this.gameObject);
    }
}
