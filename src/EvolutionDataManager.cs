/*
 * Keeps one persistent instance that loads the player's recipe rows from the server. Ins finds an
 * existing component or creates a GameObject to hold one, and Awake keeps it across scene loads.
 * GetRecipeData posts an encrypted timestamp and player uid, then swaps myRecipeList for a newly
 * built list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Model;

/// <summary>
/// The evolution materials (recipes) the player holds, from the server.
/// </summary>
public class EvolutionDataManager : MonoBehaviour
{
	private static EvolutionDataManager instance = null;

	public static EvolutionDataManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(EvolutionDataManager)) as EvolutionDataManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_EvolutionDataManager");
				instance = go.AddComponent(typeof(EvolutionDataManager)) as EvolutionDataManager;
			}

			return instance;
		}
	}

	void OnApplicationQuit()
	{
		// Dropping the static reference on quit makes a later Ins call search or create again
		// instead of returning this instance.
		instance = null;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// One row per material the player holds (recipe_id, recipe_count).
	/// </summary>
	public List<player_recipe> myRecipeList = new List<player_recipe>();

	/// <summary>
	/// Loads the materials the player holds. On a network error the list keeps its rows.
	/// </summary>
	public IEnumerator GetRecipeData()
	{
		// The timestamp is read once and used for both fields, so "ax" and the uid's encryption
		// carry the same moment.
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Evolution/getPlayerRecipe.aspx";
		WWWForm form = new WWWForm();
		form.AddField("ax", encryptTime);
		form.AddField("pi", encrypt_player_uid);

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		// Rows go into a local list first, so if a row fails to convert, the coroutine stops
		// before myRecipeList changes.
		List<player_recipe> recipeList = new List<player_recipe>();
		foreach (IDictionary data in (IList)reader["data1"])
		{
			player_recipe pr = new player_recipe();
			pr.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			pr.recipe_id = Convert.ToInt32(data["recipe_id"].ToString());
			pr.recipe_count = Convert.ToInt32(data["recipe_count"].ToString());
			recipeList.Add(pr);
		}

		myRecipeList = recipeList;
	}
}
