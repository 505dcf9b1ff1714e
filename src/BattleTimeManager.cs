/*
 * Measures battle play time and writes the result to BattleDataManager.clearTime. Time accumulates
 * only in GAMEPLAY while the time state is not PAUSE. A WIN state copies the total out, and a LOSE
 * state sets clearTime to zero.
 */
using UnityEngine;
using State;

public class BattleTimeManager : MonoBehaviour {
	
	private float playTime = 0.0f;
	
	private string min = string.Empty;
	private string sec = string.Empty;
	private string dec = string.Empty;
	
	void Awake(){
		
		BattleDataManager.Ins.clearTime = 0.0f;
		playTime = 0.0f;
	}

	public float GetGameTime
	{
		get { return playTime; }
	}
	
	void Update ()
	{
		switch(BattleDataManager.Ins.battleState)
		{
		case State.BATTLE_STATE.READY:
			break;
		case BATTLE_STATE.GAMEPLAY:
			if (BattleDataManager.Ins.battleTimeState != State.BATTLE_TIME_STATE.PAUSE)
			{
				float deltatime = Time.deltaTime;
			
				// Time.deltaTime is scaled, so changing Time.timeScale speeds up or slows down
				// this count.
				playTime += deltatime;
				
				print(playTime);	
				
			}			
			break;
		case BATTLE_STATE.NEXTFIELD:
			break;
		case BATTLE_STATE.PAUSE:
			break;
		case BATTLE_STATE.WIN:
			BattleDataManager.Ins.clearTime = playTime;
			break;
		case BATTLE_STATE.LOSE:
			BattleDataManager.Ins.clearTime = 0.0f;
			break;
		}

	}

	/// <summary>
	/// Does the same WIN/LOSE write as Update without adding any time, so clearTime can be set
	/// outside the frame loop.
	/// </summary>
	public void UpdateTime()
	{
		switch(BattleDataManager.Ins.battleState)
		{
		case State.BATTLE_STATE.READY:
			break;
		case BATTLE_STATE.GAMEPLAY:
			break;
		case BATTLE_STATE.NEXTFIELD:
			break;
		case BATTLE_STATE.PAUSE:
			break;
		case BATTLE_STATE.WIN:
			BattleDataManager.Ins.clearTime = playTime;
			break;
		case BATTLE_STATE.LOSE:
			BattleDataManager.Ins.clearTime = 0.0f;
			break;
		}
	}
}
