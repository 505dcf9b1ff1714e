/*
 * Loads read-only game data from an SQLite file kept in Application.persistentDataPath and hands
 * it to other managers as lists. InstallDB runs first: it makes sure that file exists, is at least
 * 278528 bytes long, and has the release version passed in, and downloads it from
 * Define.Ins.cdnPath otherwise. The other coroutines then read that same file. Most of them open a
 * connection, run SELECT * on one or two tables, convert each row's columns from strings, and
 * store a new list on a singleton manager. The connection, command and reader live in shared
 * fields, and CloseDB closes whichever objects those fields hold last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Mono.Data.SqliteClient;

// 정적 데이터를 읽기 위한 로컬 DB에 접근하는 class입니다.
// Program 구동 시 Release Server에 들어있는 .sqlite파일을 업데이트하게 되며, 그 외의 정적 데이터 들을 읽어오는데 사용합니다.
public class LocalDatabaseAccess : MonoBehaviour {

	/// <summary>
	/// The same name is used both to build the download URL and to build the local path, so the
	/// local copy always replaces the file of that name.
	/// </summary>
	private const string DB_NAME="GAIA5_LocalDB.sqlite";
	/// <summary>
	/// This is filled on first access through Ins and then reused, so every caller shares one
	/// component.
	/// </summary>
	private static LocalDatabaseAccess instance;
	/// <summary>
	/// Every coroutine rebuilds this as "URI=file:" plus the full path before it opens a
	/// connection.
	/// </summary>
	private string connection;
	/// <summary>
	/// dbCon, dbCmd and reader are overwritten by every coroutine and closed by CloseDB. No
	/// coroutine yields between opening them and calling CloseDB, so two coroutines can't
	/// interleave on them. Keep every yield outside that span.
	/// </summary>
	private IDbConnection dbCon;
	private IDbCommand dbCmd;
	private IDataReader reader;
	
	/// <summary>
	/// GetDummyCard rebuilds this list on each call, so it holds only the rows from the latest
	/// query.
	/// </summary>
	public List<Model.Data_DummyFriendListForReadyToBattle> dataDummyFriendList;
	
	public static LocalDatabaseAccess Ins {
		get {
			// Lookup happens only while the cache is empty. A component already in the scene is
			// reused before a new one is created.
			if( instance == null ) {
				instance=FindObjectOfType(typeof(LocalDatabaseAccess)) as LocalDatabaseAccess;
				if( instance == null ) {
					// When the scene has no instance, a GameObject named "LocalDB" is created to
					// host one, so Ins never returns null.
					GameObject status=new GameObject("LocalDB");
					instance=status.AddComponent<LocalDatabaseAccess>();
				}
			}
			return instance;
		}
	}
	
	// Local db 구축 
	public IEnumerator InstallDB(int currentReleaseVer){
		// Yields one frame before touching the file system, so the caller's StartCoroutine returns
		// before any work is done.
		yield return null;
		string filePath = Application.persistentDataPath + "/" + DB_NAME;
		
		// An existing file counts as usable only if it is at least 278528 bytes long. A shorter
		// file is deleted at once, so it is handled like a missing file and downloaded again.
		bool isCurrentFileisValid = System.IO.File.Exists(filePath);
		if (isCurrentFileisValid) {
			System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath);
			if (fileInfo.Length < 278528) {
				System.IO.File.Delete(filePath);
				isCurrentFileisValid = false;
			}
		}

		// With no usable file there is no local version to compare, so the download runs without
		// opening the database.
		if (!isCurrentFileisValid) {
			string loadPath = Define.Ins.cdnPath + "DownloadContents/" + DB_NAME;
			bool isLoadFinished = false;
			// There is no limit on attempts. The loop keeps downloading until the written file
			// reaches the size threshold.
			while (!isLoadFinished) {
				WWW loadDB = new WWW(loadPath);
				// The request is polled once per frame, so the download never blocks the main
				// thread.
				while (!loadDB.isDone) {
					yield return null;
				}
				
				// The response is written over the target path before its size is checked. A file
				// that is too short is removed right away, so it is never left behind for the read
				// coroutines.
				System.IO.File.WriteAllBytes(filePath, loadDB.bytes);
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath);
				// For example, an empty response writes 0 bytes, fails the 278528 check, is
				// deleted, and the loop starts a new request.
				if (fileInfo.Length < 278528) {
					System.IO.File.Delete(filePath);
				} else {
					isLoadFinished = true;
				}
				
				// Yields one frame after each attempt, so a failing server is retried at most once
				// per frame plus the download time.
				yield return null;
			}
		} else {
			filePath = Application.persistentDataPath + "/" + DB_NAME;
			
			// This stays 0 if the read below does not assign it, and 0 then counts as a mismatch
			// unless currentReleaseVer is also 0.
			int ver = 0;
			
			connection = "URI=file:" + filePath;
			using (dbCon = new SqliteConnection(connection)) {
				dbCon.Open();
				
				// Only the first row of this table is read. Its sqlite_ver column is the local
				// file's version.
				string query = "SELECT * FROM bl_sqlite_ver";
				dbCmd = dbCon.CreateCommand();
				dbCmd.CommandText = query;
				
				using (reader = dbCmd.ExecuteReader()) {
					reader.Read();
					ver = System.Convert.ToInt32(reader["sqlite_ver"].ToString());
					// The first line logs the version passed in by the caller, and the second logs
					// the version stored in the local file.
					print("version Of sqlite on Server : " + currentReleaseVer);
					print("version Of sqlite in Sqlite : " + ver);
				}
			}
			
			// The version read is finished before any download, so the file is no longer being
			// read when it is overwritten below.
			CloseDB();
			
			// For example, a server version of 12 and a local version of 11 re-download the file,
			// while equal versions keep it. After a new download only the file size is checked;
			// the version is not read again.
			if (ver != currentReleaseVer) {
				bool isLoadFinished = false;
				while (!isLoadFinished) {
					string loadPath = Define.Ins.cdnPath + "DownloadContents/" + DB_NAME;
					WWW loadDB = new WWW(loadPath);
					while (!loadDB.isDone) {
						yield return null;
					}
				
					System.IO.File.WriteAllBytes(filePath, loadDB.bytes);
					System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath);
					if (fileInfo.Length < 278528) {
						System.IO.File.Delete(filePath);
					} else {
						isLoadFinished = true;
					}

					yield return null;
				}
			}
		}
	}	
	
	// ref_dummy_card 내에 자신의 랭킹과 같은 Row를 가져온다.
	public IEnumerator GetDummyCard() {
		// The first frame only yields. The query and all row reads then run in one step, with no
		// further yield.
		yield return null;
	
		string filePath = Application.persistentDataPath + "/" + DB_NAME;
		
		connection = "URI=file:" + filePath;
		using (dbCon = new SqliteConnection(connection)) {
			dbCon.Open();
				
			// The query is bound through the :rank parameter rather than pasted into the SQL text.
			// The value supplied is UserDataManager's player_level, so only rows whose rank equals
			// that level are returned.
			string query = "SELECT * FROM ref_dummy_card WHERE rank = :rank";
			dbCmd = dbCon.CreateCommand();
			dbCmd.CommandText = query;
			IDbDataParameter rankParam = dbCmd.CreateParameter();
			rankParam.ParameterName = ":rank";
			rankParam.Value = UserDataManager.Ins.userData.player_level;
			dbCmd.Parameters.Add(rankParam);
			
			// A new list is assigned before reading, so a level with no matching rows leaves an
			// empty list, not the rows from an earlier call.
			dataDummyFriendList = new List<Model.Data_DummyFriendListForReadyToBattle>();
			
			using (reader = dbCmd.ExecuteReader()) {
				while (reader.Read()) {
					Model.Data_DummyFriendListForReadyToBattle dummy = new Model.Data_DummyFriendListForReadyToBattle();
					// Each column is turned into a string and then converted. A NULL column
					// becomes an empty string, and Convert.ToInt32 throws on that, so every
					// numeric column must hold a number.
					dummy.rank = System.Convert.ToInt32(reader["rank"].ToString());
					dummy.nick_name = reader["name"].ToString();
					dummy.dummyCard = new Model.player_card();
					dummy.dummyCard.card_uid = System.Convert.ToInt32(reader["card_uid"].ToString());			// 카드 uid
					dummy.dummyCard.player_uid = System.Convert.ToInt32(reader["player_uid"].ToString());			// 유저 uid
					dummy.dummyCard.card_id = System.Convert.ToInt32(reader["card_id"].ToString());					// 카드 id
					dummy.dummyCard.origin_id = System.Convert.ToInt32(reader["origin_id"].ToString());				// 오리진 id
					dummy.dummyCard.rare_type = System.Convert.ToInt32(reader["rare_type"].ToString());				// 레어 type
					dummy.dummyCard.attribute = System.Convert.ToInt32(reader["attribute"].ToString());				// 속성 Type
					dummy.dummyCard.card_level = System.Convert.ToInt32(reader["card_level"].ToString());				// 카드 레벨
					dummy.dummyCard.state_type = System.Convert.ToInt32(reader["state_type"].ToString());				// 카드 상태
					dummy.dummyCard.enhance_cnt = System.Convert.ToInt32(reader["enhance_cnt"].ToString());			// 강화 횟수
					dummy.dummyCard.enhance_bpoint = System.Convert.ToInt32(reader["enhance_bpoint"].ToString());		// 전위 포인트
					dummy.dummyCard.cur_exp = System.Convert.ToInt32(reader["cur_exp"].ToString());					// 경험치
					dummy.dummyCard.atk = System.Convert.ToInt32(reader["atk"].ToString());							// 공격력
					dummy.dummyCard.def = System.Convert.ToInt32(reader["def"].ToString());							// 방어력
					dummy.dummyCard.hp = System.Convert.ToInt32(reader["hp"].ToString());								// HP
					dummy.dummyCard.speed = System.Convert.ToInt32(reader["speed"].ToString());						// 스피드(행동 게이지 증감 수치)
					dummy.dummyCard.cri = System.Convert.ToInt32(reader["cri"].ToString());							// 치명타 확률(치명타 확률 증감 수치)
					// Date columns are parsed from their text with Convert.ToDateTime, so the
					// stored format must be one the current culture can parse.
					dummy.dummyCard.awake_point_date = System.Convert.ToDateTime(reader["awake_point_date"].ToString());	// 각성 포인트 사용 날짜
					dummy.dummyCard.awake_point = System.Convert.ToInt32(reader["awake_point"].ToString());			// 각성 포인트
					dummy.dummyCard.skill1_id = System.Convert.ToInt32(reader["skill1_id"].ToString());				// 스킬 1 id
					dummy.dummyCard.skill1_level = System.Convert.ToInt32(reader["skill1_level"].ToString());			// 스킬 1 level
					dummy.dummyCard.skill2_id = System.Convert.ToInt32(reader["skill2_id"].ToString());				// 스킬 2 id
					dummy.dummyCard.skill2_level = System.Convert.ToInt32(reader["skill2_level"].ToString());			// 스킬 2 level
					dummy.dummyCard.support_card = System.Convert.ToInt32(reader["support_card"].ToString());			// 서폿 카드
					dummy.dummyCard.passive_skill_id = System.Convert.ToInt32(reader["passive_skill_id"].ToString());	// 패시브 스킬 id
					dummy.dummyCard.equipment_weapon = System.Convert.ToInt32(reader["equipment_weapon"].ToString());	// 무기 장비 슬롯
					dummy.dummyCard.equipment_defense = System.Convert.ToInt32(reader["equipment_defense"].ToString());	// 방어구 장비 슬롯
					dummy.dummyCard.equipment_accessory1 = System.Convert.ToInt32(reader["equipment_accessory1"].ToString()); // 액세서리1 장비 슬롯
					dummy.dummyCard.equipment_accessory2 = System.Convert.ToInt32(reader["equipment_accessory2"].ToString()); // 액세서리2 장비 슬롯
					dummy.dummyCard.getTime = System.Convert.ToDateTime(reader["getTime"].ToString());				// 발급 시간
					dummy.dummyCard.checkCard = System.Convert.ToInt32(reader["checkCard"].ToString());				// NEW 카드 체크
					// leader_skill is not read from the table and is always 0 for these rows.
					dummy.dummyCard.leader_skill = 0;
					
					dataDummyFriendList.Add(dummy);
				}
			}
		}
	}
	
	// ref_field 정보를 가져온다.
	public IEnumerator GetRefFieldInfo() {
		// Unlike the other readers, this one does not yield first. The whole read runs on the
		// first step, and the trailing yield only ends the coroutine one frame later.
		string filePath = Application.persistentDataPath + "/" + DB_NAME;
		
		connection = "URI=file:" + filePath;
		using (dbCon = new SqliteConnection(connection)) {
			dbCon.Open();
				
			string query = "SELECT * FROM ref_field";
			dbCmd = dbCon.CreateCommand();
			dbCmd.CommandText = query;
			
			using (reader = dbCmd.ExecuteReader()) {
				// The list on InitGameManager is replaced before rows are added. Code reading it
				// during this step sees a partly filled list.
				InitGameManager.Ins.data_ref_field_list = new List<Model.ref_field>();
				while (reader.Read()) {
					Model.ref_field refFieldFromSqlite = new Model.ref_field();
					refFieldFromSqlite.field_id = System.Convert.ToInt32(reader["field_id"].ToString());
					// Columns field_npc1 to field_npc6 and their levels go into slots 0 to 5.
					// ref_field must therefore create field_npc and field_npc_level with at least
					// six slots, or these writes throw.
					refFieldFromSqlite.field_npc[0] = System.Convert.ToInt32(reader["field_npc1"].ToString());
					refFieldFromSqlite.field_npc_level[0] = System.Convert.ToInt32(reader["field_npc1_level"].ToString());
					refFieldFromSqlite.field_npc[1] = System.Convert.ToInt32(reader["field_npc2"].ToString());
					refFieldFromSqlite.field_npc_level[1] = System.Convert.ToInt32(reader["field_npc2_level"].ToString());
					refFieldFromSqlite.field_npc[2] = System.Convert.ToInt32(reader["field_npc3"].ToString());
					refFieldFromSqlite.field_npc_level[2] = System.Convert.ToInt32(reader["field_npc3_level"].ToString());
					refFieldFromSqlite.field_npc[3] = System.Convert.ToInt32(reader["field_npc4"].ToString());
					refFieldFromSqlite.field_npc_level[3] = System.Convert.ToInt32(reader["field_npc4_level"].ToString());
					refFieldFromSqlite.field_npc[4] = System.Convert.ToInt32(reader["field_npc5"].ToString());
					refFieldFromSqlite.field_npc_level[4] = System.Convert.ToInt32(reader["field_npc5_level"].ToString());
					refFieldFromSqlite.field_npc[5] = System.Convert.ToInt32(reader["field_npc6"].ToString());
					refFieldFromSqlite.field_npc_level[5] = System.Convert.ToInt32(reader["field_npc6_level"].ToString());
					refFieldFromSqlite.reward_box_id = System.Convert.ToInt32(reader["reward_box_id"].ToString());
					refFieldFromSqlite.reward_box_probability = System.Convert.ToInt32(reader["reward_box_probability"].ToString());
					refFieldFromSqlite.area_id = System.Convert.ToInt32(reader["area_id"].ToString());
					refFieldFromSqlite.planet_id = System.Convert.ToInt32(reader["planet_id"].ToString());
					refFieldFromSqlite.stage_id = System.Convert.ToInt32(reader["stage_id"].ToString());
					InitGameManager.Ins.data_ref_field_list.Add(refFieldFromSqlite);
				}
			}
		}
		// CloseDB runs after the using block, so it sees the last reader, command and connection
		// assigned in this method.
		CloseDB();
		yield return null;
	}	
	
	// ref_dialogue & ref_dialogueContent Table의 정보를 가져온다.
	public IEnumerator GetDialogueInfo() {
		yield return null;
		
		string filePath = Application.persistentDataPath + "/" + DB_NAME;
		
		connection = "URI=file:" + filePath;
		using (dbCon = new SqliteConnection(connection)) {
			dbCon.Open();
				
			// ref_dialogue and ref_dialogueContent are read over the same open connection, one
			// after the other.
			string query = "SELECT * FROM ref_dialogue";
			dbCmd = dbCon.CreateCommand();
			dbCmd.CommandText = query;
			
			using (reader = dbCmd.ExecuteReader()) {
				InitGameManager.Ins.data_ref_dialogue_list = new List<Model.ref_dialogue>();
				while (reader.Read()) {
					Model.ref_dialogue refDialogueFromSqlite = new Model.ref_dialogue();
					refDialogueFromSqlite.dialogue_id = System.Convert.ToInt32(reader["dialogue_id"].ToString());
					refDialogueFromSqlite.dialogue_chapter = reader["dialogue_chapter"].ToString();
					refDialogueFromSqlite.dialogue_title = reader["dialogue_title"].ToString();
					refDialogueFromSqlite.dialogue_background = System.Convert.ToInt32(reader["dialogue_background"].ToString());
					refDialogueFromSqlite.area_id = System.Convert.ToInt32(reader["area_id"].ToString());
					refDialogueFromSqlite.planet_id = System.Convert.ToInt32(reader["planet_id"].ToString());
					refDialogueFromSqlite.stage_id = System.Convert.ToInt32(reader["stage_id"].ToString());
					InitGameManager.Ins.data_ref_dialogue_list.Add(refDialogueFromSqlite);
				}
			}
			
			// A new command is created for the second query and stored in the shared field, so
			// CloseDB afterwards disposes only this second command.
			query = "SELECT * FROM ref_dialogueContent";
			dbCmd = dbCon.CreateCommand();
			dbCmd.CommandText = query;
			
			using (reader = dbCmd.ExecuteReader()) {
				// Content rows are kept in their own list and linked to dialogue rows only by the
				// dialogue_id value they hold.
				InitGameManager.Ins.data_ref_dialogueContent_list = new List<Model.ref_dialogueContent>();
				while (reader.Read()) {
					Model.ref_dialogueContent refDialogueContentFromSqlite = new Model.ref_dialogueContent();
					refDialogueContentFromSqlite.dialogueContent_id = System.Convert.ToInt32(reader["dialogueContent_id"].ToString());
					refDialogueContentFromSqlite.dialogue_id = System.Convert.ToInt32(reader["dialogue_id"].ToString());
					refDialogueContentFromSqlite.background_id = System.Convert.ToInt32(reader["background_id"].ToString());
					refDialogueContentFromSqlite.bgm_id = System.Convert.ToInt32(reader["bgm_id"].ToString());
					refDialogueContentFromSqlite.effect_id = System.Convert.ToInt32(reader["effect_id"].ToString());
					refDialogueContentFromSqlite.sfx_id = System.Convert.ToInt32(reader["sfx_id"].ToString());
					refDialogueContentFromSqlite.dialogue_teller = reader["dialogue_teller"].ToString();
					refDialogueContentFromSqlite.character1_id = System.Convert.ToInt32(reader["character1_id"].ToString());
					refDialogueContentFromSqlite.character1_state = System.Convert.ToInt32(reader["character1_state"].ToString());
					refDialogueContentFromSqlite.character2_id = System.Convert.ToInt32(reader["character2_id"].ToString());
					refDialogueContentFromSqlite.character2_state = System.Convert.ToInt32(reader["character2_state"].ToString());
					refDialogueContentFromSqlite.character3_id = System.Convert.ToInt32(reader["character3_id"].ToString());
					refDialogueContentFromSqlite.character3_state = System.Convert.ToInt32(reader["character3_state"].ToString());
					refDialogueContentFromSqlite.dialogue_content = reader["dialogue_content"].ToString();
					InitGameManager.Ins.data_ref_dialogueContent_list.Add(refDialogueContentFromSqlite);
				}
			}
		}
		// Both lists are complete before CloseDB, and this coroutine yields nothing after its
		// first frame.
		CloseDB();
	}
	
	/// <summary>
	/// Loads every ref_card_profile row into InitGameManager. Name, balloon comment and profile
	/// text stay strings, and age and height must be numeric.
	/// </summary>
	public IEnumerator GetCardProfile() {
		yield return null;
		
		string filePath = Application.persistentDataPath + "/" + DB_NAME;
		
		connection = "URI=file:" + filePath;
		using (dbCon = new SqliteConnection(connection)) {
			dbCon.Open();
			// Here the command sits in its own using block, so it is disposed when the block ends.
			// CloseDB then acts on the same objects still held by the fields.
			using (dbCmd = dbCon.CreateCommand()) {
				string query = "SELECT * FROM ref_card_profile";
				dbCmd.CommandText = query;
				
				using (reader = dbCmd.ExecuteReader()) {
					// The list is replaced only once the reader is open, so a failed query leaves
					// the previous list in place.
					InitGameManager.Ins.data_ref_card_profile_list = new List<Model.ref_card_profile>();
					while (reader.Read()) {
						Model.ref_card_profile refCardProfile = new Model.ref_card_profile();
						refCardProfile.origin_id = System.Convert.ToInt32(reader["origin_id"].ToString());
						refCardProfile.name = reader["name"].ToString();
						refCardProfile.age = System.Convert.ToInt32(reader["age"].ToString());
						refCardProfile.height = System.Convert.ToInt32(reader["height"].ToString());
						refCardProfile.balloon_comment = reader["balloon_comment"].ToString();
						refCardProfile.card_profile = reader["card_profile"].ToString();
						InitGameManager.Ins.data_ref_card_profile_list.Add(refCardProfile);
					}
				}
			}
		}
		CloseDB();
	}
	
	// Tutorial 정보를 가져옴
	public IEnumerator GetTutorial() {
		// Fills two InitGameManager lists: tutorial headers first, then the dialogue lines that
		// point back to them through tutorial_id.
		yield return null;
		
		string filePath = Application.persistentDataPath + "/" + DB_NAME;
		
		connection = "URI=file:" + filePath;
		using (dbCon = new SqliteConnection(connection)) {
			dbCon.Open();
			
			string query = "SELECT * FROM ref_tutorial";
			dbCmd = dbCon.CreateCommand();
			dbCmd.CommandText = query;
			
			using (reader = dbCmd.ExecuteReader()) {
				InitGameManager.Ins.data_ref_tutorial_list = new List<Model.ref_tutorial>();
				while (reader.Read()) {
					Model.ref_tutorial refTutorial = new Model.ref_tutorial();
					refTutorial.tutorial_id = System.Convert.ToInt32(reader["tutorial_id"].ToString());
					refTutorial.tutorial_chapter = reader["tutorial_chapter"].ToString();
					refTutorial.tutorial_title = reader["tutorial_title"].ToString();
					InitGameManager.Ins.data_ref_tutorial_list.Add(refTutorial);
				}
			}
			
			// A second command on the same connection reads the dialogue lines after the header
			// reader has been closed by its using block.
			query = "SELECT * FROM ref_tutorial_dialogue";
			dbCmd = dbCon.CreateCommand();
			dbCmd.CommandText = query;
			
			using (reader = dbCmd.ExecuteReader()) {
				InitGameManager.Ins.data_ref_tutorial_dialogue_list = new List<Model.ref_tutorial_dialogue>();
				while (reader.Read()) {
					Model.ref_tutorial_dialogue refTutorialDialogue = new Model.ref_tutorial_dialogue();
					refTutorialDialogue.dialogue_id = System.Convert.ToInt32(reader["dialogue_id"].ToString());
					refTutorialDialogue.tutorial_id = System.Convert.ToInt32(reader["tutorial_id"].ToString());
					refTutorialDialogue.background_id = System.Convert.ToInt32(reader["background_id"].ToString());
					refTutorialDialogue.bgm_id = System.Convert.ToInt32(reader["bgm_id"].ToString());
					refTutorialDialogue.effect_id = System.Convert.ToInt32(reader["effect_id"].ToString());
					refTutorialDialogue.sfx_id = System.Convert.ToInt32(reader["sfx_id"].ToString());
					refTutorialDialogue.teller = reader["teller"].ToString();
					refTutorialDialogue.character1_id = System.Convert.ToInt32(reader["character1_id"].ToString());
					refTutorialDialogue.character1_state = System.Convert.ToInt32(reader["character1_state"].ToString());
					refTutorialDialogue.character2_id = System.Convert.ToInt32(reader["character2_id"].ToString());
					refTutorialDialogue.character2_state = System.Convert.ToInt32(reader["character2_state"].ToString());
					refTutorialDialogue.character3_id = System.Convert.ToInt32(reader["character3_id"].ToString());
					refTutorialDialogue.character3_state = System.Convert.ToInt32(reader["character3_state"].ToString());
					// content and teller are kept as raw text. Only the id and state columns are
					// converted.
					refTutorialDialogue.content = reader["content"].ToString();
					InitGameManager.Ins.data_ref_tutorial_dialogue_list.Add(refTutorialDialogue);
				}
			}
		}
		CloseDB();
	}

	// Raid Boss Main Dialogue
	public IEnumerator GetRaidBossDialogue() {
		// Fills RaidBossDataManager's raidBossDialogue list from ref_raidboss_dialogue, one entry
		// per row.
		yield return null;
		
		string filePath = Application.persistentDataPath + "/" + DB_NAME;
		
		connection = "URI=file:" + filePath;
		using (dbCon = new SqliteConnection(connection)) {
			dbCon.Open();
			using (dbCmd = dbCon.CreateCommand()) {
				string query = "SELECT * FROM ref_raidboss_dialogue";
				dbCmd.CommandText = query;
				
				using (reader = dbCmd.ExecuteReader()) {
					RaidBossDataManager.Ins.raidBossDialogue = new List<Model.Data_RefRaidBossDialogue>();
					while (reader.Read()) {
						Model.Data_RefRaidBossDialogue rbd = new Model.Data_RefRaidBossDialogue();
						rbd.raidboss_id = System.Convert.ToInt32(reader["raidboss_id"].ToString());
						// The integer is cast straight to State.RAID_DIALOGUE_TYPE. The cast does
						// no range check, so a number with no matching enum member is stored
						// unchanged.
						rbd.dialogueType = (State.RAID_DIALOGUE_TYPE)System.Convert.ToInt32(reader["dialogue_type"].ToString());
						rbd.dialogueText = reader["dialogue_text"].ToString();
						RaidBossDataManager.Ins.raidBossDialogue.Add(rbd);
					}
				}
			}
		}
		CloseDB();
	}

	// 스킬 Prefab
	// Local DB Refresh를 대비하여 ref_skill_amination이 아니라 ref_skill_prefab에서 가져옴
	public IEnumerator GetSkillPrefabNameInfo() {
		// The skill prefab list on BattleDataManager is rebuilt from ref_skill_prefab, one entry
		// per row, on each call.
		yield return null;
		
		string filePath = Application.persistentDataPath + "/" + DB_NAME;
		
		connection = "URI=file:" + filePath;
		using (dbCon = new SqliteConnection(connection)) {
			dbCon.Open();
			using (dbCmd = dbCon.CreateCommand()) {
				string query = "SELECT * FROM ref_skill_prefab";
				dbCmd.CommandText = query;
				
				using (reader = dbCmd.ExecuteReader()) {
					BattleDataManager.Ins.refSkillPrefab = new List<Model.ref_skill_prefab>();
					while (reader.Read()) {
						Model.ref_skill_prefab rsp = new Model.ref_skill_prefab();
						rsp.skill_id = System.Convert.ToInt32(reader["skill_id"].ToString());
						// The column is resource_name, but it is stored in the prefab_name field.
						rsp.prefab_name = reader["resource_name"].ToString();
						BattleDataManager.Ins.refSkillPrefab.Add(rsp);
					}
				}
			}
		}
		CloseDB();
	}
	
	// ref_no_gootd_word 정보를 가져옴
	public IEnumerator GetNogoodWordInfo() {
		// Each row's ng_word text is copied as is into InitGameManager.data_ref_no_good_word, in
		// the order the query returns it.
		yield return null;
		
		string filePath = Application.persistentDataPath + "/" + DB_NAME;
		
		connection = "URI=file:" + filePath;
		using (dbCon = new SqliteConnection(connection)) {
			dbCon.Open();
			using (dbCmd = dbCon.CreateCommand()) {
				string query = "SELECT * FROM ref_no_good_word";
				dbCmd.CommandText = query;
				
				using (reader = dbCmd.ExecuteReader()) {
					InitGameManager.Ins.data_ref_no_good_word = new List<Model.ref_no_good_word>();
					while (reader.Read()) {
						Model.ref_no_good_word ngw = new Model.ref_no_good_word();
						ngw.ng_word = reader["ng_word"].ToString();
						InitGameManager.Ins.data_ref_no_good_word.Add(ngw);
					}
				}
			}
		}
		CloseDB();
	}
	
	// Operator Comment & Dialogue
	public IEnumerator GetOperatorComment() {
		// Reads two operator tables over one connection and command and stores each on
		// OperatorDataManager.
		yield return null;
		
		string filePath = Application.persistentDataPath + "/" + DB_NAME;
		
		connection = "URI=file:" + filePath;
		using (dbCon = new SqliteConnection(connection)) {
			dbCon.Open();
			using (dbCmd = dbCon.CreateCommand()) {
				string query = "SELECT * FROM ref_operator_comment";
				dbCmd.CommandText = query;
				
				using (reader = dbCmd.ExecuteReader()) {
					// The rows are collected in a local list and assigned only after the loop.
					// OperatorDataManager therefore never sees a half-filled list, unlike the
					// InitGameManager lists built in place.
					List<Model.ref_operator_comment> refOperatorCommentList = new List<Model.ref_operator_comment>();
					while (reader.Read()) {
						Model.ref_operator_comment roc = new Model.ref_operator_comment();
						roc.operator_comment_id = System.Convert.ToInt32(reader["operator_comment_id"].ToString());
						roc.comment_type = System.Convert.ToInt32(reader["comment_type"].ToString());
						roc.operator_id = System.Convert.ToInt32(reader["operator_id"].ToString());
						roc.origin_id = System.Convert.ToInt32(reader["origin_id"].ToString());
						roc.image_id = System.Convert.ToInt32(reader["image_id"].ToString());
						roc.operator_name = reader["operator_name"].ToString();
						roc.sound_id = System.Convert.ToInt32(reader["sound_id"].ToString());
						roc.likability_up = System.Convert.ToInt32(reader["likability_up"].ToString());
						roc.comment = reader["comment"].ToString();
						refOperatorCommentList.Add(roc);
					}
					OperatorDataManager.Ins.initRefOperatorComment = refOperatorCommentList;
				}
				
				
				// The same command object is reused with new text. This works because the first
				// reader was closed when its using block ended.
				query = "SELECT * FROM ref_operator_main_dialogue";
				dbCmd.CommandText = query;
				
				using (reader = dbCmd.ExecuteReader()) {
					List<Model.ref_operator_main_dialogue> refOperatorMainDialogue = new List<Model.ref_operator_main_dialogue>();
					while (reader.Read()) {
						Model.ref_operator_main_dialogue omd = new Model.ref_operator_main_dialogue();
						omd.operator_dialogue_id = System.Convert.ToInt32(reader["operator_dialogue_id"].ToString());
						omd.dialogue_type = System.Convert.ToInt32(reader["dialogue_type"].ToString());
						omd.operator_id = System.Convert.ToInt32(reader["operator_id"].ToString());
						omd.origin_id = System.Convert.ToInt32(reader["origin_id"].ToString());
						omd.likability_type = System.Convert.ToInt32(reader["likability_type"].ToString());
						omd.sound_id = System.Convert.ToInt32(reader["sound_id"].ToString());
						omd.operator_image_id = System.Convert.ToInt32(reader["operator_image_id"].ToString());
						omd.comment = reader["comment"].ToString();
						refOperatorMainDialogue.Add(omd);
					}
					OperatorDataManager.Ins.initRefOperatorMainDialogue = refOperatorMainDialogue;
				}
			}
		}
		CloseDB();
	}
	
	// Operator Messenger Dialogue
	public IEnumerator GetOperatorMessengerDialogueInfo() {
		// Fills OperatorDataManager with messenger dialogue lines and with each operator's id per
		// expression state, read from two tables in turn.
		yield return null;
		
		string filePath = Application.persistentDataPath + "/" + DB_NAME;
		
		connection = "URI=file:" + filePath;
		using (dbCon = new SqliteConnection(connection)) {
			dbCon.Open();
			using (dbCmd = dbCon.CreateCommand()) {
				string query = "SELECT * FROM ref_operator_messenger_dialogue";
				dbCmd.CommandText = query;
				
				using (reader = dbCmd.ExecuteReader()) {
					List<Model.ref_operator_messenger_dialogue> messengerDialogueList = new List<Model.ref_operator_messenger_dialogue>();
					while (reader.Read()) {
						Model.ref_operator_messenger_dialogue dc = new Model.ref_operator_messenger_dialogue();
						dc.dialogueContent_id = System.Convert.ToInt32(reader["dialogueContent_id"].ToString());
						dc.dialogue_id = System.Convert.ToInt32(reader["dialogue_id"].ToString());
						dc.background_id = System.Convert.ToInt32(reader["background_id"].ToString());
						dc.bgm_id = System.Convert.ToInt32(reader["bgm_id"].ToString());
						dc.effect_id = System.Convert.ToInt32(reader["effect_id"].ToString());
						dc.sfx_id = System.Convert.ToInt32(reader["sfx_id"].ToString());
						dc.dialogue_teller = reader["dialogue_teller"].ToString();
						dc.operator_id = System.Convert.ToInt32(reader["operator_id"].ToString());
						dc.character1_id = System.Convert.ToInt32(reader["character1_id"].ToString());
						dc.character1_state = System.Convert.ToInt32(reader["character1_state"].ToString());
						dc.character2_id = System.Convert.ToInt32(reader["character2_id"].ToString());
						dc.character2_state = System.Convert.ToInt32(reader["character2_state"].ToString());
						dc.character3_id = System.Convert.ToInt32(reader["character3_id"].ToString());
						dc.character3_state = System.Convert.ToInt32(reader["character3_state"].ToString());
						dc.dialogue_content = reader["dialogue_content"].ToString();
						messengerDialogueList.Add(dc);
					}
					OperatorDataManager.Ins.initRefOperatorMessengerDialogue = messengerDialogueList;
				}
				
				// Each ref_operator_dialogue_state row maps one operator_id to an integer for
				// every named expression. All sixteen of its columns are read below, and every one
				// except name must hold a number.
				query = "SELECT * FROM ref_operator_dialogue_state";
				dbCmd.CommandText = query;
				
				using (reader = dbCmd.ExecuteReader()) {
					List<Model.ref_operator_dialogue_state> operatorDialogueState = new List<Model.ref_operator_dialogue_state>();
					while (reader.Read()) {
						Model.ref_operator_dialogue_state ods = new Model.ref_operator_dialogue_state();
						ods.operator_id = System.Convert.ToInt32(reader["operator_id"].ToString());
						ods.name = reader["name"].ToString();
						ods.normal = System.Convert.ToInt32(reader["normal"].ToString());
						ods.smile = System.Convert.ToInt32(reader["smile"].ToString());
						ods.serious = System.Convert.ToInt32(reader["serious"].ToString());
						ods.embarrassment = System.Convert.ToInt32(reader["embarrassment"].ToString());
						ods.anger = System.Convert.ToInt32(reader["anger"].ToString());
						ods.sadness = System.Convert.ToInt32(reader["sadness"].ToString());
						ods.contempt = System.Convert.ToInt32(reader["contempt"].ToString());
						ods.shyness = System.Convert.ToInt32(reader["shyness"].ToString());
						ods.scare = System.Convert.ToInt32(reader["scare"].ToString());
						ods.disappointment = System.Convert.ToInt32(reader["disappointment"].ToString());
						ods.weariness = System.Convert.ToInt32(reader["weariness"].ToString());
						ods.annoyingness = System.Convert.ToInt32(reader["annoyingness"].ToString());
						ods.seduction_1 = System.Convert.ToInt32(reader["seduction_1"].ToString());
						ods.seduction_2 = System.Convert.ToInt32(reader["seduction_2"].ToString());
						operatorDialogueState.Add(ods);
					}
					OperatorDataManager.Ins.initRefOperatorDialogueState = operatorDialogueState;
				}
			}
		}
		CloseDB();
	}
	
	// bl_loading_imag 정보를 가져옴
	public IEnumerator GetLoadingImageInfo() {
		// Builds SceneManager's loading image list, each entry carrying the name of its target
		// scene.
		yield return null;
		
		string filePath = Application.persistentDataPath + "/" + DB_NAME;
		
		connection = "URI=file:" + filePath;
		using (dbCon = new SqliteConnection(connection)) {
			dbCon.Open();
			using (dbCmd = dbCon.CreateCommand()) {
				// The WHERE clause joins the two tables. A loading image whose scene_id has no row
				// in ref_scene_info is left out, and one that matches several rows appears once
				// per match.
				string query = "SELECT A.*, B.scene_name FROM bl_loading_image A, ref_scene_info B WHERE A.scene_id = B.scene_id";
				dbCmd.CommandText = query;
				
				using (reader = dbCmd.ExecuteReader()) {
					List<Model.bl_loading_image> loadingImageList = new List<Model.bl_loading_image>();
					while (reader.Read()) {
						Model.bl_loading_image li = new Model.bl_loading_image();
						li.image_id = System.Convert.ToInt32(reader["image_id"].ToString());
						li.assetbundle_name = reader["assetbundle_name"].ToString();
						li.assetbundle_no = System.Convert.ToInt32(reader["assetbundle_no"].ToString());
						li.scene_id = System.Convert.ToInt32(reader["scene_id"].ToString());
						li.scene_name = reader["scene_name"].ToString();
						loadingImageList.Add(li);
					}
					// This replaces SceneManager.Ins.loadingImageInfo in one assignment, after
					// every row has been read.
					SceneManager.Ins.loadingImageInfo = loadingImageList;
				}
			}
		}
		CloseDB();
	}
	
	
	// bl_ts_data & ref_init_data Table로부터 프로그램 기동시 init 데이터를 불러옴	
	public IEnumerator LoadRefInitData() {
		// Reads the single encrypted init record and starts InitGameManager's parser on the
		// decrypted text.
		yield return null;
		
		string filePath = Application.persistentDataPath + "/" + DB_NAME;
		
		connection = "URI=file:" + filePath;
		using (dbCon = new SqliteConnection(connection)) {
			dbCon.Open();
			using (dbCmd = dbCon.CreateCommand()) {
				string query = "SELECT * FROM ref_init_data";
				dbCmd.CommandText = query;
				
				using (reader = dbCmd.ExecuteReader()) {
					// Only the first row of ref_init_data is used, and any later rows are ignored.
					reader.Read();
					int core_ver = System.Convert.ToInt32(reader["ref_ver"].ToString());
					// ref_data is taken as raw bytes. The as cast yields null if the column does
					// not come back as a byte array.
					byte[] coreData = reader["ref_data"] as byte[];

					string tsData = reader["ts_data"].ToString();
					string ts = Common.DecryptString_AES(tsData);
					// The decrypted ts_data must hold at least three '|'-separated integers, used
					// in order as hour, minute and second. For example, a value shaped like
					// 9|30|15 gives 09:30:15.
					string[] tsArray = ts.Split('|');
					int hour = System.Convert.ToInt32(tsArray[0]);
					int minute = System.Convert.ToInt32(tsArray[1]);
					int second = System.Convert.ToInt32(tsArray[2]);
					
					// The date part is fixed at year 1, month 1, day 1. Only the time of day
					// varies, and it is handed to the decrypt call below.
					System.DateTime targetTs = new System.DateTime(1, 1, 1, hour, minute, second);
					
					// The bytes are turned into text with the platform default encoding, and the
					// result is decrypted with the time built above.
					string targetString = System.Text.Encoding.Default.GetString(coreData);
					string serializeString = Common.DecryptString_AES(targetString, targetTs);
					// The parser coroutine is started on this component and not awaited, so
					// LoadRefInitData can end before the parsing is done.
					StartCoroutine(InitGameManager.Ins.GetInitRefData(serializeString));
				}
			}
		}
		CloseDB();
	}
	
	/**********************************************************************************************
	 * DBAccess Method
	 *********************************************************************************************/
	public void CloseDB() {
		// Closes, disposes and then nulls the reader, command and connection currently held in the
		// shared fields. All three must be non-null, so a second call in a row throws
		// NullReferenceException on the reader.
		reader.Close();
		reader=null;
		
		dbCmd.Dispose();
		dbCmd=null;
		
		dbCon.Close();
		dbCon=null;
	}
}
