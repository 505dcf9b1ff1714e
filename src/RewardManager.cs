using UnityEngine;
using System.Collections.Generic;
using Model;

/// <summary>
/// Rolls the battle reward boxes for an area and writes them into RewardDataManager slots.
/// </summary>
public class RewardManager : MonoBehaviour 
{

	private ref_area _refArea;

	void Start () 
	{
	}

	//세력 중에서 일단 중복이 없는 3소 세력을 뽑는다.
	//뽑힌 소세력이 카드/에서 각 향상 지급여부 체크해 카드와 지급여부 체크된 강화재료(i)를 보상

	public void CreateRewardBox(ref_area refArea)
	{

		_refArea = refArea;

		//튜토리얼 체크
		//2015.06.23 - 100% 보상이므로 데이터에 해당 상세 보상만 100%로 넣어주면 됨.
		if(UserDataManager.Ins.userData.tutorial2 == 4 && TutorialDataManager.Ins.currentChapter == State.TUTORIAL_CHAPTER.TUTORIAL_4)
		{
			// The tutorial path ignores probabilities and always builds two fixed boxes.
			CreateBoxForTutorial();
		}

		//보상 획득 테이블에 모든 확률을 100으로 해놨기 때문에
		//보상의 개수 만큼 보상을 배정한다.

		//보상1부터 준다.
		//보상이 한개일 경우
		else if(_refArea.reward2_type == 0)
		{
			// The reward count is taken from the first zero type, so reward slots are expected to
			// be filled in order 1 to 4.
			RandomRewardBox(1); 
		}
		//보상이 두개일 경우
		else if(_refArea.reward3_type == 0)
		{
			RandomRewardBox(1); 
			RandomRewardBox(2);
		}
		//보상이 세개일 경우
		else if(_refArea.reward4_type == 0)
		{
			RandomRewardBox(1); 
			RandomRewardBox(2);
			RandomRewardBox(3);
		}
		//보상이 네개일 경우
		else
		{
			//1,2,3,4를 넣는다.
			int[] tmp_RewardArray = new int[] { 1, 2, 3, 4 };	

			//뽑아야 하는 개수는 3개다.
			List<int> tmp_selectIndex = new List<int>();

			// With four rewards, exactly three distinct indices are drawn. A duplicate undoes i++
			// via i--, so the loop runs until three unique picks and then breaks.
			for(int i = 0; i < tmp_RewardArray.Length; i++)
			{	
				//0, 1, 2, 3 중 하나를 선택
				int index = Random.Range (0, 4);

				//현재 숫자가 중복되면
				if(tmp_selectIndex.Contains(tmp_RewardArray[index]))
				{	

					//다시한다.
					i --;
				}
				//제대로 숫자를 뽑았다면
				else
				{	
					//맨앞 인덱스에 차곡차곡 채워넣기 시작한다.
					tmp_selectIndex.Add(tmp_RewardArray[index]);

					// Each pick is rolled immediately, so the draw order decides which box slot a
					// won reward lands in.
					RandomRewardBox(tmp_RewardArray[index]);
					
					//만약 세 번 뽑기를 성공했다면
					if(tmp_selectIndex.Count == 3)
					{
						//랜덤 돌리는 일은 여기서 그만한다.
						break;
					}
				}
			}
		}
	}


	private void CreateBoxForTutorial()
	{
		// boxCount is set directly to 2 instead of going through MakeBox.
		RewardDataManager.Ins.boxCount = 2;

		RewardDataManager.Ins.isBox1 = true;

		RewardDataManager.Ins.battleResultRewardType[0] = _refArea.reward1_type;
		RewardDataManager.Ins.battleResultRewardCount[0] = _refArea.reward1_count;

		RewardDataManager.Ins.isBox2 = true;
		RewardDataManager.Ins.battleResultRewardType[1] = 111152;
		RewardDataManager.Ins.battleResultRewardCount[1] = 1;
		//무조건 카드를 보여줌
		RewardDataManager.Ins.showCardCount ++;
		// showCardCount is incremented before writing, so the first card written by this code goes
		// to index 1 when the count starts at 0.
		RewardDataManager.Ins.showCardID[RewardDataManager.Ins.showCardCount] = 111152;
		
		RewardDataManager.Ins.reward1_type = _refArea.reward1_type;
		RewardDataManager.Ins.reward1_count =	_refArea.reward1_count;
		
		RewardDataManager.Ins.reward2_type = 111152;
		RewardDataManager.Ins.reward2_count = 1;
	}

	private void RandomRewardBox(int rewardIndex)
	{
		int randomValue;
		
		//보상을 획득 할 수 있는 세력 아이템 하나를 찾는다.	
		//0 ~ 100 중에서 하나의 값을 뽑아옴.
		randomValue = Random.Range(0, 101);

		// The leader skill lowers the roll, making it easier to pass. A roll of 30 with value1 10
		// becomes 20 and wins a reward with probability 25. The result is clamped at 0.
		if(BattleDataManager.Ins.leaderSkillType == State.LEADER_SKILL_TYPE.REWARD_RATIO_UP)
			randomValue -= BattleDataManager.Ins.leaderSkillInfo.value1;

		if(randomValue < 0) randomValue = 0;

		//나온 값이 각 보상의 확률 이하이면 그 보상이 박스가 된다
		switch(rewardIndex)
		{
		case 1:
			if( _refArea.reward1_type != 0 &&
			    randomValue <= _refArea.reward1_probability)
			{
				MakeBox(_refArea.reward1_type, _refArea.reward1_count, rewardIndex);
			}
			break;
		case 2:
			if( _refArea.reward2_type != 0 && 
			    randomValue <= _refArea.reward2_probability)
			{
				MakeBox(_refArea.reward2_type, _refArea.reward2_count, rewardIndex);
			}

			break;
		case 3:
			if( _refArea.reward3_type != 0 &&
			    randomValue <= _refArea.reward3_probability)
			{
				MakeBox(_refArea.reward3_type, _refArea.reward3_count, rewardIndex);
			}
			break;
		case 4:
			if( _refArea.reward4_type != 0 &&
			    randomValue <= _refArea.reward4_probability)
			{
				MakeBox(_refArea.reward4_type, _refArea.reward4_count, rewardIndex);
			}
			
			break;
		}
	}


	private void MakeBox(int rewardType, int rewardCount, int numberOfReward)
	{	

		// Only the first three won rewards fill box slots. Later wins still raise boxCount and set
		// rewardN fields but get no box.
		RewardDataManager.Ins.boxCount ++;
		if(RewardDataManager.Ins.boxCount == 1)
		{
			RewardDataManager.Ins.isBox1 = true;
			RewardDataManager.Ins.battleResultRewardType[0] = rewardType;
			RewardDataManager.Ins.battleResultRewardCount[0] = rewardCount;
			
		}
		else if(RewardDataManager.Ins.boxCount == 2)
		{
			RewardDataManager.Ins.isBox2 = true;
			RewardDataManager.Ins.battleResultRewardType[1] = rewardType;
			RewardDataManager.Ins.battleResultRewardCount[1] = rewardCount;
			
		}
		else if(RewardDataManager.Ins.boxCount == 3)
		{
			RewardDataManager.Ins.isBox3 = true;
			RewardDataManager.Ins.battleResultRewardType[2] = rewardType;
			RewardDataManager.Ins.battleResultRewardCount[2] = rewardCount;
		}
		
		
		
		switch(numberOfReward)
		{
		case 1:
			
			RewardDataManager.Ins.reward1_type = rewardType;
			RewardDataManager.Ins.reward1_count 	=	rewardCount;
			
			break;
		case 2:
			
			RewardDataManager.Ins.reward2_type = rewardType;
			RewardDataManager.Ins.reward2_count 	=	rewardCount;
			
			break;
		case 3:
			
			RewardDataManager.Ins.reward3_type = rewardType;
			RewardDataManager.Ins.reward3_count 	=	rewardCount;
			
			break;
		case 4:
			
			RewardDataManager.Ins.reward4_type = rewardType;
			RewardDataManager.Ins.reward4_count 	=	rewardCount;
			
			break;
		}
		
		
		
		//전투 후 보상으로 카드나 카드 강화 재료를 얻었다면
		//얻은 결과에 그 카드의 Count를 += 1을 한다.
		if (rewardType.ToString().Substring(0,2)=="11" 
		    || rewardType.ToString().Substring(0,2)=="12")
		{
			// Incremented before the write, matching CreateBoxForTutorial, so entries start at
			// index 1 when the count is 0.
			RewardDataManager.Ins.showCardCount ++;
			RewardDataManager.Ins.showCardID[RewardDataManager.Ins.showCardCount] = rewardType;
		}
	}


}
