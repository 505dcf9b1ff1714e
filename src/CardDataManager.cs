using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Mono.Data.SqliteClient;
using Model;

/// <summary>
/// The player's cards (from the server) and the card stat rules. A card's stats are worked out from
/// its reference card: the base stats grow with the level (ref_growth_rate of the local database,
/// by rarity), enhancing and a support card add a share of them (enhanceAtk/Def/Hp), the equipment
/// worn adds its effects, and in battle a stat-up leader skill raises the whole. atk, def, hp,
/// speed and cri end up holding the totals; basic* and enhance* keep the parts.
/// </summary>
public class CardDataManager : MonoBehaviour
{
	/// <summary>
	/// Share of the base atk, def and hp each enhance count adds (+5: half again).
	/// </summary>
	private const float ENHANCE_RATE_PER_COUNT = 0.1f;

	private const string DB_NAME = "GAIA5_LocalDB.sqlite";

	private static CardDataManager instance = null;

	public static CardDataManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(CardDataManager)) as CardDataManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_CardDataManager");
				instance = go.AddComponent(typeof(CardDataManager)) as CardDataManager;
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

	/// <summary>
	/// Every card the player owns.
	/// </summary>
	public List<player_card> cardInfoList = new List<player_card>();

	/// <summary>
	/// The set effects (set_effect_id, 0 for none) that the equipment of the card last passed to
	/// CalCulateEquNeoStat brings, up to three.
	/// </summary>
	public int[] Apply_setEffect_id = new int[3];

	/// <summary>
	/// Per-level growth of the five stats by rarity (growth_id is the card's rare_type), read once
	/// from the local database.
	/// </summary>
	private List<ref_growth_rate> growthRateList;

	#region 카드 목록

	/// <summary>
	/// Loads the player's equipment and cards from the server and works out every card's stats.
	/// A card keeps the deck state it had.
	/// </summary>
	public IEnumerator UpdateCardInfoDataList()
	{
		yield return StartCoroutine(EquipmentDataManager.Ins.GetPlayerEquipmentNeoData());

		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/CardDeck/getPlayerCardList.aspx";
		WWWForm form = new WWWForm();
		form.AddField("ax", encryptTime);
		form.AddField("pi", encrypt_player_uid);

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			SceneManager.Ins.FailToLoadData();
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		List<player_card> cardList = FromWeb.GetPlCardInfoFromIlist((IList)reader["data1"]);
		foreach (player_card card in cardList)
		{
			player_card oldCard = cardInfoList.FirstOrDefault(r => r.card_uid == card.card_uid);
			if (oldCard != null)
			{
				card.cardDeckInState = oldCard.cardDeckInState;
			}
			CalCulateCardStat(card);
		}

		cardInfoList = cardList;
	}

	/// <summary>
	/// Adds a card the player just got, with its stats worked out.
	/// </summary>
	public void AddCardInfoData(player_card aCard)
	{
		if (aCard == null)
		{
			return;
		}

		CalCulateCardStat(aCard);
		cardInfoList.RemoveAll(r => r.card_uid == aCard.card_uid);
		cardInfoList.Add(aCard);
	}

	/// <summary>
	/// Puts the server's new state of a card (after enhancing, awakening, equipping...) in place of
	/// the card of the same card_uid, keeping its deck state, and works out its stats.
	/// </summary>
	public void UpdateCardInfoData(player_card aCard)
	{
		if (aCard == null)
		{
			return;
		}

		int index = cardInfoList.FindIndex(r => r.card_uid == aCard.card_uid);
		if (index >= 0)
		{
			if (!ReferenceEquals(cardInfoList[index], aCard))
			{
				aCard.cardDeckInState = cardInfoList[index].cardDeckInState;
			}
			cardInfoList[index] = aCard;
		}
		else
		{
			cardInfoList.Add(aCard);
		}

		CalCulateCardStat(aCard);
	}

	/// <summary>
	/// Drops a card the player no longer has (sold, or used as material).
	/// </summary>
	public void RemoveCardInfo(int aCardUid)
	{
		cardInfoList.RemoveAll(r => r.card_uid == aCardUid);
	}

	/// <summary>
	/// A level 1 card made from a reference card (for NPCs, demo and friend decks, displays).
	/// </summary>
	public player_card ConvertRefCardToPlCard(ref_card aRefCard)
	{
		player_card card = new player_card();
		card.card_id = aRefCard.card_id;
		card.origin_id = aRefCard.origin_id;
		card.rare_type = aRefCard.rare_type;
		card.attribute = aRefCard.attribute;
		card.card_level = 1;
		card.enhance_cnt = 0;
		card.skill1_id = aRefCard.skill1_id;
		card.skill1_level = aRefCard.skill1_id != 0 ? 1 : 0;
		card.skill2_id = aRefCard.skill2_id;
		card.skill2_level = aRefCard.skill2_id != 0 ? 1 : 0;
		card.leader_skill = aRefCard.leader_skill;

		card.basicAtk = aRefCard.atk;
		card.basicDef = aRefCard.def;
		card.basicHp = aRefCard.hp;
		card.basicSpeed = aRefCard.speed;
		card.basicCri = aRefCard.cri;

		card.atk = aRefCard.atk;
		card.def = aRefCard.def;
		card.hp = aRefCard.hp;
		card.speed = aRefCard.speed;
		card.cri = aRefCard.cri;
		card.curhp = aRefCard.hp;

		return card;
	}

	#endregion

	#region 스탯 계산

	/// <summary>
	/// Works out a card's stats with the player's equipment and no leader skill.
	/// </summary>
	public void CalCulateCardStat(player_card aCard)
	{
		CalculateStat(aCard, null, null);
	}

	/// <summary>
	/// Works out a card's stats for a battle: the player's equipment and the deck leader's skill
	/// (none when null).
	/// </summary>
	public void CalCulateCardStatForBattle(player_card aCard, ref_leaderskill aLeaderSkill)
	{
		CalculateStat(aCard, null, aLeaderSkill);
	}

	/// <summary>
	/// Works out the stats of a card of someone else's deck (a reinforcement or a friend), with the
	/// equipment of that deck and that deck leader's skill.
	/// </summary>
	public void CalculateCardStatForReinforce(player_card aCard, List<player_equipmentNeo> aEquipmentList, ref_leaderskill aLeaderSkill)
	{
		CalculateStat(aCard, aEquipmentList ?? new List<player_equipmentNeo>(), aLeaderSkill);
	}

	/// <summary>
	/// aEquipmentList null: the player's equipment.
	/// </summary>
	private void CalculateStat(player_card aCard, List<player_equipmentNeo> aEquipmentList, ref_leaderskill aLeaderSkill)
	{
		if (aCard == null)
		{
			return;
		}

		ref_card refCard = null;
		if (InitGameManager.Ins.data_ref_card_list != null)
		{
			refCard = InitGameManager.Ins.data_ref_card_list.FirstOrDefault(r => r.card_id == aCard.card_id);
		}

		if (refCard != null)
		{
			int levelUp = Math.Max(aCard.card_level - 1, 0);
			ref_growth_rate growth = GetGrowthRate(refCard.rare_type);

			aCard.basicAtk = refCard.atk + (growth != null ? growth.atk * levelUp : 0f);
			aCard.basicDef = refCard.def + (growth != null ? growth.def * levelUp : 0f);
			aCard.basicHp = refCard.hp + (growth != null ? growth.hp * levelUp : 0f);
			aCard.basicSpeed = refCard.speed + (growth != null ? growth.speed * levelUp : 0f);
			aCard.basicCri = refCard.cri + (growth != null ? growth.cri * levelUp : 0f);
		}
		else if (aCard.basicAtk == 0f && aCard.basicDef == 0f && aCard.basicHp == 0f)
		{
			// No reference row: the stats the card came with are its base.
			aCard.basicAtk = aCard.atk;
			aCard.basicDef = aCard.def;
			aCard.basicHp = aCard.hp;
			aCard.basicSpeed = aCard.speed;
			aCard.basicCri = aCard.cri;
		}

		float enhanceRate = ENHANCE_RATE_PER_COUNT * aCard.enhance_cnt;
		if (aCard.support_card > 0 && InitGameManager.Ins.data_ref_card_list != null)
		{
			ref_card supportCard = InitGameManager.Ins.data_ref_card_list.FirstOrDefault(r => r.card_id == aCard.support_card);
			if (supportCard != null)
			{
				enhanceRate += GetSupportCardAllStat(supportCard.rare_type) * 0.01f;
			}
		}

		aCard.enhanceAtk = aCard.basicAtk * enhanceRate;
		aCard.enhanceDef = aCard.basicDef * enhanceRate;
		aCard.enhanceHp = aCard.basicHp * enhanceRate;

		EquNeo_stat equStat = CalCulateEquNeoStat(aCard, refCard, aEquipmentList);

		float leaderRate = 1f + GetLeaderSkillRate(aLeaderSkill);

		aCard.atk = (aCard.basicAtk + aCard.enhanceAtk + equStat.atk) * leaderRate;
		aCard.def = (aCard.basicDef + aCard.enhanceDef + equStat.def) * leaderRate;
		aCard.hp = (aCard.basicHp + aCard.enhanceHp + equStat.hp) * leaderRate;
		aCard.speed = aCard.basicSpeed + equStat.speed;
		aCard.cri = aCard.basicCri + equStat.cri;
	}

	/// <summary>
	/// A stat-up leader skill (any but the reward, luna, heal and cool time groups 243001 to
	/// 243012 and the power capsule type 250003) raises atk, def and hp by value1 percent.
	/// </summary>
	private float GetLeaderSkillRate(ref_leaderskill aLeaderSkill)
	{
		if (aLeaderSkill == null || aLeaderSkill.skill_type == 250003)
		{
			return 0f;
		}
		if (243001 <= aLeaderSkill.skill_id && aLeaderSkill.skill_id <= 243012)
		{
			return 0f;
		}
		return aLeaderSkill.value1 * 0.01f;
	}

	private ref_growth_rate GetGrowthRate(int aRareType)
	{
		if (growthRateList == null)
		{
			growthRateList = LoadGrowthRate();
		}
		return growthRateList.FirstOrDefault(r => r.growth_id == aRareType);
	}

	/// <summary>
	/// Reads ref_growth_rate from the local database; none when the database or the table is not
	/// there (the stats then stay at the base).
	/// </summary>
	private List<ref_growth_rate> LoadGrowthRate()
	{
		List<ref_growth_rate> rateList = new List<ref_growth_rate>();
		string filePath = Application.persistentDataPath + "/" + DB_NAME;
		if (!System.IO.File.Exists(filePath))
		{
			return rateList;
		}

		try
		{
			using (SqliteConnection dbCon = new SqliteConnection("URI=file:" + filePath))
			{
				dbCon.Open();
				using (System.Data.IDbCommand dbCmd = dbCon.CreateCommand())
				{
					dbCmd.CommandText = "SELECT * FROM ref_growth_rate";
					using (System.Data.IDataReader reader = dbCmd.ExecuteReader())
					{
						while (reader.Read())
						{
							ref_growth_rate rgr = new ref_growth_rate();
							rgr.growth_id = Convert.ToInt32(reader["growth_id"].ToString());
							rgr.atk = Convert.ToSingle(reader["atk"].ToString());
							rgr.def = Convert.ToSingle(reader["def"].ToString());
							rgr.hp = Convert.ToSingle(reader["hp"].ToString());
							rgr.speed = Convert.ToSingle(reader["speed"].ToString());
							rgr.cri = Convert.ToSingle(reader["cri"].ToString());
							rateList.Add(rgr);
						}
					}
				}
			}
		}
		catch (Exception e)
		{
			Debug.Log("ref_growth_rate : " + e.Message);
		}

		return rateList;
	}

	/// <summary>
	/// What the equipment a card wears adds to its stats. aEquipmentList holds the equipment of the
	/// card's owner (null: the player's). Main effects of types 1 to 5 add atk, def, hp, speed and
	/// cri; sub effects of types 1 to 4 add that percent of the card's atk, def, hp, speed (11 to 44:
	/// a flat amount, 5: cri); a set effect counts once its require_count pieces are worn.
	/// Apply_setEffect_id is set to the set effects that count.
	/// </summary>
	public EquNeo_stat CalCulateEquNeoStat(player_card aCard, ref_card aRefCard, List<player_equipmentNeo> aEquipmentList = null)
	{
		EquNeo_stat stat = new EquNeo_stat();
		Apply_setEffect_id = new int[3];

		if (aCard == null)
		{
			return stat;
		}

		List<player_equipmentNeo> equipmentList = aEquipmentList ?? EquipmentDataManager.Ins.playerEquipmentNeoList ?? new List<player_equipmentNeo>();

		int[] slots = new int[] {
			aCard.equipment_weapon, aCard.equipment_defense, aCard.equipment_helmet,
			aCard.equipment_gloves, aCard.equipment_accessory1, aCard.equipment_accessory2 };

		List<player_equipmentNeo> wornList = new List<player_equipmentNeo>();
		foreach (int equipmentUid in slots)
		{
			if (equipmentUid == 0)
			{
				continue;
			}
			player_equipmentNeo worn = equipmentList.FirstOrDefault(r => r.equipment_uid == equipmentUid);
			if (worn != null)
			{
				wornList.Add(worn);
			}
		}

		// Percent effects are shares of the card's own stats (the reference card's when the card's
		// are not worked out yet).
		float baseAtk = aCard.basicAtk + aCard.enhanceAtk;
		float baseDef = aCard.basicDef + aCard.enhanceDef;
		float baseHp = aCard.basicHp + aCard.enhanceHp;
		float baseSpeed = aCard.basicSpeed;
		if (baseAtk == 0f && baseDef == 0f && baseHp == 0f && aRefCard != null)
		{
			baseAtk = aRefCard.atk;
			baseDef = aRefCard.def;
			baseHp = aRefCard.hp;
			baseSpeed = aRefCard.speed;
		}

		foreach (player_equipmentNeo worn in wornList)
		{
			AddMainEffect(stat, worn);

			AddSubEffect(stat, worn.sub_effect1, worn.sub_effect1_level, baseAtk, baseDef, baseHp, baseSpeed);
			AddSubEffect(stat, worn.sub_effect2, worn.sub_effect2_level, baseAtk, baseDef, baseHp, baseSpeed);
			AddSubEffect(stat, worn.sub_effect3, worn.sub_effect3_level, baseAtk, baseDef, baseHp, baseSpeed);
			AddSubEffect(stat, worn.sub_effect4, worn.sub_effect4_level, baseAtk, baseDef, baseHp, baseSpeed);
			AddSubEffect(stat, worn.sub_effect5, worn.sub_effect5_level, baseAtk, baseDef, baseHp, baseSpeed);
		}

		int applyCount = 0;
		if (InitGameManager.Ins.data_ref_equipmentNeo_set_effect != null)
		{
			foreach (IGrouping<int, player_equipmentNeo> setGroup in wornList.Where(r => r.set_effect != 0).GroupBy(r => r.set_effect))
			{
				ref_equipmentNeo_set_effect setEffect = InitGameManager.Ins.data_ref_equipmentNeo_set_effect.FirstOrDefault(r => r.set_effect_id == setGroup.Key);
				if (setEffect == null || setGroup.Count() < setEffect.require_count)
				{
					continue;
				}

				stat.atk += baseAtk * setEffect.atk_per * 0.01f + setEffect.atk_fix;
				stat.def += baseDef * setEffect.def_per * 0.01f + setEffect.def_fix;
				stat.hp += baseHp * setEffect.hp_per * 0.01f + setEffect.hp_fix;
				stat.speed += baseSpeed * setEffect.speed_per * 0.01f + setEffect.speed_fix;
				stat.cri += setEffect.cri;

				if (applyCount < Apply_setEffect_id.Length)
				{
					Apply_setEffect_id[applyCount] = setEffect.set_effect_id;
					applyCount++;
				}
			}
		}

		return stat;
	}

	/// <summary>
	/// The main effect grows by enh_addvalue each enhance level; atk, def and hp are then raised by
	/// the rarity's rate for each main effect level above 1, speed and cri by the rarity's amount.
	/// </summary>
	private void AddMainEffect(EquNeo_stat aStat, player_equipmentNeo aEquipment)
	{
		int enhAddValue = 0;
		if (InitGameManager.Ins.data_ref_equipmentNeo_list != null)
		{
			ref_equipmentNeo refEquipment = InitGameManager.Ins.data_ref_equipmentNeo_list.FirstOrDefault(r => r.equipment_id == aEquipment.equipment_id);
			if (refEquipment != null)
			{
				enhAddValue = refEquipment.enh_addvalue;
			}
		}

		ref_EquNeo_LevelEffect levelEffect = null;
		if (InitGameManager.Ins.data_ref_EquNeo_LevelEffect != null)
		{
			levelEffect = InitGameManager.Ins.data_ref_EquNeo_LevelEffect.FirstOrDefault(r => r.rare_type == aEquipment.rare_type);
		}

		float value = aEquipment.main_effect_value + aEquipment.enhance_level * enhAddValue;
		int levelUp = Math.Max(aEquipment.main_effect_level - 1, 0);

		switch (aEquipment.main_effect_type)
		{
		case 1:
			aStat.atk += value * (1f + (levelEffect != null ? levelEffect.type1_atk : 0f) * levelUp);
			break;
		case 2:
			aStat.def += value * (1f + (levelEffect != null ? levelEffect.type2_def : 0f) * levelUp);
			break;
		case 3:
			aStat.hp += value * (1f + (levelEffect != null ? levelEffect.type3_hp : 0f) * levelUp);
			break;
		case 4:
			aStat.speed += value + (levelEffect != null ? levelEffect.type4_speed : 0) * levelUp;
			break;
		case 5:
			aStat.cri += value + (levelEffect != null ? levelEffect.type5_cri : 0) * levelUp;
			break;
		}
	}

	/// <summary>
	/// A sub effect is worth basic_value plus enh_addvalue per level.
	/// </summary>
	private void AddSubEffect(EquNeo_stat aStat, int aSubEffectId, int aLevel, float aBaseAtk, float aBaseDef, float aBaseHp, float aBaseSpeed)
	{
		if (aSubEffectId == 0 || InitGameManager.Ins.data_ref_equipmentNeo_sub_effect == null)
		{
			return;
		}

		ref_equipmentNeo_sub_effect subEffect = InitGameManager.Ins.data_ref_equipmentNeo_sub_effect.FirstOrDefault(r => r.sub_effect_id == aSubEffectId);
		if (subEffect == null)
		{
			return;
		}

		float value = subEffect.basic_value + aLevel * subEffect.enh_addvalue;
		switch (subEffect.sub_effect_type)
		{
		case 1:
			aStat.atk += aBaseAtk * value * 0.01f;
			break;
		case 11:
			aStat.atk += value;
			break;
		case 2:
			aStat.def += aBaseDef * value * 0.01f;
			break;
		case 22:
			aStat.def += value;
			break;
		case 3:
			aStat.hp += aBaseHp * value * 0.01f;
			break;
		case 33:
			aStat.hp += value;
			break;
		case 4:
			aStat.speed += aBaseSpeed * value * 0.01f;
			break;
		case 44:
			aStat.speed += value;
			break;
		case 5:
			aStat.cri += value;
			break;
		}
	}

	/// <summary>
	/// Percent of atk, def and hp a support card of this rarity adds to the card it supports: one
	/// per star.
	/// </summary>
	public int GetSupportCardAllStat(int aRareType)
	{
		return aRareType;
	}

	#endregion

	#region 스프라이트 이름

	/// <summary>
	/// The attribute icon: sword, gun, cannon, or neutral for any other value.
	/// </summary>
	public string GetAttributeSprName(int aAttribute)
	{
		switch ((State.ATTRIBUTE_TYPE)aAttribute)
		{
		case State.ATTRIBUTE_TYPE.SWORD:
			return "card_knife";
		case State.ATTRIBUTE_TYPE.GUN:
			return "card_gun";
		case State.ATTRIBUTE_TYPE.CANNON:
			return "card_cannon";
		default:
			return "card_neutral";
		}
	}

	/// <summary>
	/// The frame of a full card of this rarity.
	/// </summary>
	public string GetCardFrame(int aRareType)
	{
		return "card_frame_" + aRareType;
	}

	/// <summary>
	/// The frame of a small card of this rarity.
	/// </summary>
	public string GetCardMiniFrame(int aRareType)
	{
		return "card_mini_frame_" + aRareType;
	}

	/// <summary>
	/// The class icon (commando, medic, tanker, multi).
	/// </summary>
	public string GetCardClass(int aClassType)
	{
		switch ((State.CLASS_TYPE)aClassType)
		{
		case State.CLASS_TYPE.COMANDO:
			return "card_class_commando";
		case State.CLASS_TYPE.MEDIC:
			return "card_class_medic";
		case State.CLASS_TYPE.TANKER:
			return "card_class_tanker";
		case State.CLASS_TYPE.MULTY:
			return "card_class_multi";
		default:
			return "card_class_" + aClassType;
		}
	}

	/// <summary>
	/// The clan emblem.
	/// </summary>
	public string GetClanSprName(int aClanId)
	{
		return "card_clan_" + aClanId;
	}

	#endregion
}
