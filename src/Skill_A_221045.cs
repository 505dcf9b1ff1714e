/*
 * Shows three shooter sprites on the attacker's side and fades their white overlays out. It then
 * fires attackCount volleys of three Skill_A_O_221045 bullets, one per lane, 0.15 seconds apart.
 * Each bullet gets its lane's two enemy-side explosion positions and only the entries whose target
 * stands in that lane. Start waits until the caller sets both attackObjectInfoList and goAttacker.
 * Once every bullet has destroyed itself, it fades the shooters out and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Model;

public class Skill_A_221045 : MonoBehaviour
{
	public List<AttackObjectInfo> attackObjectInfoList { get; set; }

	public GameObject goAttacker { get; set; }
	public int attackCount { get; set; }

	/// <summary>
	/// These three arrays are indexed by lane 0 to 2 and are filled in Awake from the children Sub1
	/// to Sub3.
	/// </summary>
	GameObject[] goShooterArray = new GameObject[3];

	UISprite[] sprShooter = new UISprite[3];
	UISprite[] sprWhiteShooter = new UISprite[3];
	
	void Awake()
	{
		goShooterArray[0] = transform.FindChild("Sub1").gameObject;
		goShooterArray[1] = transform.FindChild("Sub2").gameObject;
		goShooterArray[2] = transform.FindChild("Sub3").gameObject;
		
		for(int i = 0; i < 3; i ++ ) {
			sprShooter[i] = goShooterArray[i].transform.FindChild( "Shooter" ).GetComponent<UISprite>();
			sprWhiteShooter[i] = goShooterArray[i].transform.FindChild( "WhiteShooter" ).GetComponent<UISprite>();
			
			// Hidden and transparent until Start knows which team's positions to use.
			goShooterArray[i].SetActive( false );
			sprShooter[i].alpha = 0f;
			sprWhiteShooter[i].alpha = 0f;
		}
	}
	
	IEnumerator Start ()
	{
		while( attackObjectInfoList == null || goAttacker == null ) { // 초기화 될때 까지 기다림
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
				Destroy( gameObject );
				yield break;
			}
			yield return null;
		}

		BattleUnitCtr attackerBuc = goAttacker.GetComponent<BattleUnitCtr>();
		if( attackerBuc.unitLife == State.UNIT_LIFE.DEAD ) { // 죽었을 경우 삭제함
			Destroy( gameObject );
			yield break;
		}

		BattleBgManager bbm = BattleDataManager.Ins.battleManager.battleBgManager;
		
		for(int i = 0; i < 3; i ++ ) {
			if(attackerBuc.unitTeam == State.UNIT_TEAM.P1) {
				goShooterArray[i].transform.position = bbm.p1_Position[i].transform.position;
			} else {
				goShooterArray[i].transform.position = bbm.p2_Position[i].transform.position;
				// P2 shooters stand on the other side, so their sprite is flipped to face the
				// opposite way.
				sprShooter[i].flip = UISprite.Flip.Both;
			}
			
			goShooterArray[i].SetActive( true );
			sprShooter[i].alpha = 1f;
			sprWhiteShooter[i].alpha = 1f;
		}
		
		TweenParms parm = new TweenParms();
		parm.Prop( "alpha", 0f );
		parm.Ease( EaseType.Linear );
		
		// Only the first tween is kept; all three share the same duration and params, so waiting
		// on it covers all three.
		Tweener tweener = HOTween.To( sprWhiteShooter[0], 0.3f, parm );
		HOTween.To( sprWhiteShooter[1], 0.3f, parm );
		HOTween.To( sprWhiteShooter[2], 0.3f, parm );
		
		while( !tweener.isComplete ) yield return null;
		
		Vector3 bulletDirection;
		
		// One direction serves every bullet: from the own side's position 1 toward the enemy's
		// position 4, normalized. As a result the three lanes fly parallel.
		if(attackerBuc.unitTeam == State.UNIT_TEAM.P1) {
			bulletDirection = ( bbm.p2_Position[4].transform.position - bbm.p1_Position[1].transform.position ).normalized;
		} else {
			bulletDirection = ( bbm.p1_Position[4].transform.position - bbm.p2_Position[1].transform.position ).normalized;
		}
		
		List< GameObject > bulletList = new List<GameObject>();
		for( int cnt = 0; cnt < attackCount; cnt ++ ) {
			for(int i = 0; i < 3; i ++ ) {
				GameObject go = Instantiate( PrefabManager.Ins.PF_Skill_A_O_221045 ) as GameObject;
				go.transform.parent = goAttacker.transform;
				go.transform.localScale = Vector3.one;
				go.transform.position = goShooterArray[i].transform.position;

				Skill_A_O_221045 sao = go.AddComponent< Skill_A_O_221045 >();
				// Each bullet stops 2.5 world units from its shooter along that direction.
				sao.posTarget = goShooterArray[i].transform.position + bulletDirection * 2.5f;
				sao.posExplotion = new Vector3[2];

				List< AttackObjectInfo > tmpAoi = new List<AttackObjectInfo>();
				// Lane i uses enemy positions i and i+3 for explosions and keeps targets at
				// L1_(i+1) or L2_(i+1). For example, lane 1 uses positions 1 and 4 and units at
				// L1_2 or L2_2. Every volley hands the same entries again, so each target is hit
				// once per volley.
				switch(i) {
				case 0 :
					if(attackerBuc.unitTeam == State.UNIT_TEAM.P1) {
						sao.posExplotion[0] = bbm.p2_Position[0].transform.position;
						sao.posExplotion[1] = bbm.p2_Position[3].transform.position;
					} else {
						sao.posExplotion[0] = bbm.p1_Position[0].transform.position;
						sao.posExplotion[1] = bbm.p1_Position[3].transform.position;
					}
					
					for(int j = 0; j < attackObjectInfoList.Count; j ++ ) { // 전체 공격 리스트에서 해당라인만 추촐
						AttackObjectInfo aoi = attackObjectInfoList[j];
						BattleUnitCtr buc = aoi.go_Target.GetComponent<BattleUnitCtr>();
						if( buc.unitPosition == State.UNIT_POSITION.L1_1 || buc.unitPosition == State.UNIT_POSITION.L2_1 ) {
							tmpAoi.Add( aoi );
						}
					}
					
					sao.attackObjectInfoList = tmpAoi;
					break;
				case 1 :
					if(attackerBuc.unitTeam == State.UNIT_TEAM.P1) {
						sao.posExplotion[0] = bbm.p2_Position[1].transform.position;
						sao.posExplotion[1] = bbm.p2_Position[4].transform.position;
					} else {
						sao.posExplotion[0] = bbm.p1_Position[1].transform.position;
						sao.posExplotion[1] = bbm.p1_Position[4].transform.position;
					}
					
					for(int j = 0; j < attackObjectInfoList.Count; j ++ ) { // 전체 공격 리스트에서 해당라인만 추촐
						AttackObjectInfo aoi = attackObjectInfoList[j];
						BattleUnitCtr buc = aoi.go_Target.GetComponent<BattleUnitCtr>();
						if( buc.unitPosition == State.UNIT_POSITION.L1_2 || buc.unitPosition == State.UNIT_POSITION.L2_2 ) {
							tmpAoi.Add( aoi );
						}
					}
					sao.attackObjectInfoList = tmpAoi;
					break;
					
				case 2 :
					if(attackerBuc.unitTeam == State.UNIT_TEAM.P1) {
						sao.posExplotion[0] = bbm.p2_Position[2].transform.position;
						sao.posExplotion[1] = bbm.p2_Position[5].transform.position;
					} else {
						sao.posExplotion[0] = bbm.p1_Position[2].transform.position;
						sao.posExplotion[1] = bbm.p1_Position[5].transform.position;
					}
					
					for(int j = 0; j < attackObjectInfoList.Count; j ++ ) { // 전체 공격 리스트에서 해당라인만 추촐
						AttackObjectInfo aoi = attackObjectInfoList[j];
						BattleUnitCtr buc = aoi.go_Target.GetComponent<BattleUnitCtr>();
						if( buc.unitPosition == State.UNIT_POSITION.L1_3 || buc.unitPosition == State.UNIT_POSITION.L2_3 ) {
							tmpAoi.Add( aoi );
						}
					}
					sao.attackObjectInfoList = tmpAoi;
					break;
				}
				
				// isInit is set only after this wait, so each bullet's Start holds until its slot
				// in the stagger. With attackCount 2, the six bullets are released over about 0.9
				// seconds.
				yield return new WaitForSeconds( 0.15f );
				sao.isInit = true;
				bulletList.Add( go );
			}
		}
		
		// This is the same all-destroyed check as before; each bullet destroys itself after its
		// explosion.
		while(true) {
			int cnt = 0;
			for( int i = 0; i < bulletList.Count; i ++ ) {
				GameObject go = bulletList[i];
				if( go == null ) {
					cnt ++ ;
				}
			}
			if( cnt == bulletList.Count ) {
				break;
			}
			
			yield return null;
		}

		TweenParms parms = new TweenParms();
		parms.NewProp( "alpha", 0f );
		tweener = HOTween.To( sprShooter[0], 0.3f, parms );
		HOTween.To( sprShooter[1], 0.3f, parms );
		HOTween.To( sprShooter[2], 0.3f, parms );
		
		// If gameplay ends mid-fade, the shooters are hidden at once and the tween is killed so
		// the object is still destroyed.
		while( !tweener.isComplete ) {
			if(BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
				sprShooter[0].alpha = 0f;
				sprShooter[1].alpha = 0f;
				sprShooter[2].alpha = 0f;
				tweener.Kill();
				break;
			}
			yield return null;
		}
		
		Destroy( gameObject );
	}
}
