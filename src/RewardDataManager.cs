using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;

/// <summary>
/// Rewards: the battle's reward boxes (which boxes were won, their rewards and where they stand),
/// the equipment won in the battle, the drawing of a reward's icon (card, recipe, equipment or
/// item) and the granting of a reward on the server.
/// </summary>
public class RewardDataManager : MonoBehaviour
{
	private static RewardDataManager instance = null;

	public static RewardDataManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(RewardDataManager)) as RewardDataManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_RewardDataManager");
				instance = go.AddComponent(typeof(RewardDataManager)) as RewardDataManager;
			}

			return instance;
		}
	}

	void OnApplicationQuit()
	{
		instance = null;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	#region 전투 보상 상자

	// Boxes won (isBox*) and boxes dropped on the field (beingBox*), their count and order.
	public bool isBox1;
	public bool isBox2;
	public bool isBox3;
	public bool isBox4;
	public bool beingBox1;
	public bool beingBox2;
	public bool beingBox3;
	public bool beingBox4;
	public int boxCount;
	public int boxOrder;

	// Where the three boxes stand on the battle field.
	public Vector3 slot1;
	public Vector3 slot2;
	public Vector3 slot3;

	// The area's rewards won, by slot, and the final reward.
	public int reward1_type;
	public int reward1_count;
	public int reward2_type;
	public int reward2_count;
	public int reward3_type;
	public int reward3_count;
	public int reward4_type;
	public int reward4_count;
	public int final_reward_type;
	public int final_reward_count;

	// The reward in each of the three boxes.
	public int[] battleResultRewardType = new int[3];
	public int[] battleResultRewardCount = new int[3];

	// Cards won, shown one by one after the battle: showCardID[1] to showCardID[showCardCount].
	public int showCardCount;
	public int[] showCardID = new int[10];

	#endregion

	#region 전투 보상 장비

	public int countOfEquipmentRewarded;
	public int indexOfEquipmentRewardInBattleResult;
	public int firstEquipmentID;
	public int secondEquipmentID;
	public int mainEffectFirst;
	public int mainEffectSecond;
	public int gradeOfFirstRewardEquipment;
	public int gradeOfSecondRewardEquipment;
	public string[] subEffectForFirstEquipment = new string[5];
	public string[] subEffectForSecondEquipment = new string[5];

	#endregion

	/// <summary>
	/// Set when a reward has been granted (SetReward, or a gacha given as a reward); the station
	/// waits on it, then clears it.
	/// </summary>
	public bool isDoneRewardGet;

	#region 보상 아이콘

	private static string GetTypePrefix(int aRewardType)
	{
		string typeText = aRewardType.ToString();
		return typeText.Length >= 2 ? typeText.Substring(0, 2) : typeText;
	}

	private static bool IsCardReward(int aRewardType)
	{
		string prefix = GetTypePrefix(aRewardType);
		return prefix == "11" || prefix == "12" || prefix == "18";
	}

	private static bool IsRecipeReward(int aRewardType)
	{
		return GetTypePrefix(aRewardType) == "74";
	}

	private static bool IsEquipmentReward(int aRewardType)
	{
		return GetTypePrefix(aRewardType) == "75";
	}

	/// <summary>
	/// Whether a reward is counted (items, recipes): a card or a piece of equipment is one thing
	/// and shows no count, nor does an empty reward (0).
	/// </summary>
	public bool CheckRewardType(int aRewardType)
	{
		if (aRewardType == 0)
		{
			return false;
		}
		return !IsCardReward(aRewardType) && !IsEquipmentReward(aRewardType);
	}

	/// <summary>
	/// Draws a reward's icon on aSprite: a small card for a card, the recipe or equipment icon, or
	/// else the item's sprite (named after its id); aLabel gets the count of a counted reward.
	/// </summary>
	public IEnumerator ShowRewardIcon(int aRewardType, UISprite aSprite, UILabel aLabel, int aRewardCount)
	{
		ClearRewardIcon(aSprite);
		CreateRewardIcon(aRewardType, aSprite);
		SetRewardLabel(aRewardType, aLabel, aRewardCount);
		yield return null;
	}

	/// <summary>
	/// Like ShowRewardIcon, with the icon growing in.
	/// </summary>
	public IEnumerator ShowRewardIconWithAnimation(int aRewardType, UISprite aSprite, UILabel aLabel, int aRewardCount)
	{
		ClearRewardIcon(aSprite);
		GameObject icon = CreateRewardIcon(aRewardType, aSprite);
		SetRewardLabel(aRewardType, aLabel, aRewardCount);

		GameObject target = icon != null ? icon : aSprite.gameObject;
		Vector3 targetScale = target.transform.localScale;
		target.transform.localScale = Vector3.zero;
		TweenScale tween = TweenScale.Begin(target, 0.3f, targetScale);
		while (tween != null && tween.enabled)
		{
			yield return null;
		}
		target.transform.localScale = targetScale;
	}

	private void ClearRewardIcon(UISprite aSprite)
	{
		for (int i = aSprite.transform.childCount - 1; i >= 0; i--)
		{
			Transform child = aSprite.transform.GetChild(i);
			if (child.GetComponent<CardMiniInfoCtr>() != null || child.GetComponent<RewardRecipeIconCtr>() != null
				|| child.GetComponent<RewardEquipmentIconCtr>() != null)
			{
				Destroy(child.gameObject);
			}
		}
	}

	private GameObject CreateRewardIcon(int aRewardType, UISprite aSprite)
	{
		GameObject go = null;
		if (IsCardReward(aRewardType))
		{
			ref_card refCard = InitGameManager.Ins.data_ref_card_list.SingleOrDefault(r => r.card_id == aRewardType);
			if (refCard != null)
			{
				go = Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;
				go.transform.parent = aSprite.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = new Vector3(0.49f, 0.44f, 1f);
				go.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(refCard);
				aSprite.spriteName = string.Empty;
			}
		}
		else if (IsRecipeReward(aRewardType))
		{
			go = Instantiate(PrefabManager.Ins.PF_RecipeIcon) as GameObject;
			go.transform.parent = aSprite.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = new Vector3(0.37f, 0.37f, 1f);
			go.AddComponent<RewardRecipeIconCtr>().rewardType = aRewardType;
			aSprite.spriteName = string.Empty;
		}
		else if (IsEquipmentReward(aRewardType))
		{
			go = Instantiate(PrefabManager.Ins.PF_EquipmentNeoIcon) as GameObject;
			go.transform.parent = aSprite.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
			go.AddComponent<RewardEquipmentIconCtr>().UpdateEquipment(aRewardType);
			aSprite.spriteName = string.Empty;
		}
		else
		{
			aSprite.spriteName = aRewardType.ToString();
		}
		return go;
	}

	private void SetRewardLabel(int aRewardType, UILabel aLabel, int aRewardCount)
	{
		if (aLabel == null)
		{
			return;
		}

		if (IsCardReward(aRewardType))
		{
			ref_card refCard = InitGameManager.Ins.data_ref_card_list.SingleOrDefault(r => r.card_id == aRewardType);
			aLabel.text = refCard != null ? refCard.name : string.Empty;
		}
		else if (CheckRewardType(aRewardType))
		{
			aLabel.text = "x " + aRewardCount.ToString("N0");
		}
		else
		{
			aLabel.text = string.Empty;
		}
	}

	#endregion

	/// <summary>
	/// Grants a reward on the server (aRewardId, aRewardAmount): the cards it gives join the
	/// player's cards and the player's data is loaded again. isDoneRewardGet is set at the end,
	/// also when the grant failed, so that no one waits forever.
	/// </summary>
	public IEnumerator SetReward(int aRewardId, int aRewardAmount)
	{
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_reward_id = Common.EncryptString_AES(aRewardId.ToString(), sendTime);
		string encrypt_reward_amount = Common.EncryptString_AES(aRewardAmount.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Reward/setReward.aspx";
		WWWForm form = new WWWForm();
		form.AddField("ha", encryptTime);
		form.AddField("pi", encrypt_player_uid);
		form.AddField("ri", encrypt_reward_id);
		form.AddField("ra", encrypt_reward_amount);

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			isDoneRewardGet = true;
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		Return_status returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);

		if (returnStatus.rt_type == 1)
		{
			if (reader.ContainsKey("data2"))
			{
				foreach (player_card card in FromWeb.GetPlCardInfoFromIlist((IList)reader["data2"]))
				{
					CardDataManager.Ins.AddCardInfoData(card);
				}
			}

			yield return StartCoroutine(UserDataManager.Ins.UpdateData());
		}
		else
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(returnStatus.rt_desc, null);
		}

		isDoneRewardGet = true;
	}
}
