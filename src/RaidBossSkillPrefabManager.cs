/*
 * Keeps one scene-wide set of raid boss skill prefabs and picks the skill records that belong to a
 * given raid boss. LoadRaidBossSkill fetches the prefabs from three asset bundles, found by number
 * and name in LoadAssetManager's list, and stores them in the properties below. It has to run
 * before any of those properties are read, since each stays null until then. GetRaidBossSkillList
 * does not touch the prefabs: it maps a boss UID to a fixed set of skill ids and looks those up in
 * InitGameManager's skill table.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Model;

/// <summary>
/// Skill prefab manager.
/// </summary>
public class RaidBossSkillPrefabManager : MonoBehaviour {
		/// <summary>
		/// Cached by Ins and stays null until Ins is first read.
		/// </summary>
		static RaidBossSkillPrefabManager instance;
		/// <summary>
		/// Lazy accessor: the first read reuses a manager already in the scene, or else builds a
		/// new GameObject carrying one, so callers always get an instance. If the cached object has
		/// been destroyed, Unity's overloaded == null check is true and the lookup runs again.
		/// </summary>
		public static RaidBossSkillPrefabManager Ins {
				get {
						if(instance == null) {
								instance = FindObjectOfType<RaidBossSkillPrefabManager>();

								if(instance == null) {
										GameObject container = new GameObject("RaidBossSkillPrefabManager");
										instance = container.AddComponent<RaidBossSkillPrefabManager>();
								}
						}
						return instance;
				}
		}

		/// <summary>
		/// Each pair holds the plain and the O prefab for the skill id in the property name. The
		/// asset loaded into a property does not always carry that id: PF_Skill_A_224001, for
		/// example, gets PF_Skill_A_221064.
		/// </summary>
		public GameObject PF_Skill_A_224001 { get; set; }
		public GameObject PF_Skill_A_O_224001 { get; set; }

		public GameObject PF_Skill_A_224002 { get; set; }
		public GameObject PF_Skill_A_O_224002 { get; set; }

		public GameObject PF_Skill_A_224003 { get; set; }
		public GameObject PF_Skill_A_O_224003 { get; set; }

		public GameObject PF_Skill_A_224004 { get; set; }
		public GameObject PF_Skill_A_O_224004 { get; set; }

		public GameObject PF_Skill_A_224005 { get; set; }
		public GameObject PF_Skill_A_O_224005 { get; set; }

		public GameObject PF_Skill_A_224006 { get; set; }
		public GameObject PF_Skill_A_O_224006 { get; set; }

		public GameObject PF_Skill_A_224007 { get; set; }
		public GameObject PF_Skill_A_O_224007 { get; set; }

		public GameObject PF_Skill_A_224008 { get; set; }
		public GameObject PF_Skill_A_O_224008 { get; set; }

		public GameObject PF_Skill_A_224009 { get; set; }
		public GameObject PF_Skill_A_O_224009 { get; set; }
		/// <summary>
		/// 224010 has only an O prefab, as does 224013 below.
		/// </summary>
		public GameObject PF_Skill_A_O_224010 { get; set; }

		public GameObject PF_Skill_A_224011 { get; set; }
		public GameObject PF_Skill_A_O_224011 { get; set; }

		public GameObject PF_Skill_A_224012 { get; set; }
		public GameObject PF_Skill_A_O_224012 { get; set; }

		public GameObject PF_Skill_A_O_224013 { get; set; }

		/// <summary>
		/// Fills the prefab properties, grouped by source bundle. The Skill bundle (number 10)
		/// supplies eight ids, Skill_Raid_Add_01 (number 22) supplies 224005 to 224007, and
		/// Skill_Add_01 (number 18) supplies 224011 and 224012.
		/// </summary>
		public void LoadRaidBossSkill()
		{
				//Skill
				bl_assetbundle skillAssetInfo = LoadAssetManager.Ins.assetInfoList
						.Where(r => r.assetbundle_no == 10)
						.Where(r => r.assetbundle_name == "Skill")
						.SingleOrDefault()
						;
				// SingleOrDefault above yields null when no record matches both the number and the
				// name, and throws when two or more do. The two later bundle lookups behave the
				// same way.
				PF_Skill_A_224001 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAssetInfo, "PF_Skill_A_221064");
				PF_Skill_A_O_224001 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAssetInfo, "PF_Skill_A_O_221064");

				PF_Skill_A_224002 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAssetInfo, "PF_Skill_A_223024");
				PF_Skill_A_O_224002 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAssetInfo, "PF_Skill_A_O_223024");

				PF_Skill_A_224003 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAssetInfo, "PF_Skill_A_223022");
				PF_Skill_A_O_224003 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAssetInfo, "PF_Skill_A_O_223022");

				PF_Skill_A_224004 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAssetInfo, "PF_Skill_A_223023");
				PF_Skill_A_O_224004 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAssetInfo, "PF_Skill_A_O_223023");

				PF_Skill_A_224008 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAssetInfo, "PF_Skill_A_222008");
				PF_Skill_A_O_224008 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAssetInfo, "PF_Skill_A_O_222008");

				PF_Skill_A_224009 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAssetInfo, "PF_Skill_A_222007");
				PF_Skill_A_O_224009 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAssetInfo, "PF_Skill_A_O_222007");

				PF_Skill_A_O_224010 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAssetInfo, "PF_Skill_A_O_222002");

				PF_Skill_A_O_224013 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAssetInfo, "PF_Skill_A_O_221068");

				//Skill_Raid_Add_01
				bl_assetbundle skillRaidAddAssetInfo = LoadAssetManager.Ins.assetInfoList
						.Where(r => r.assetbundle_no == 22)
						.Where(r => r.assetbundle_name == "Skill_Raid_Add_01")
						.SingleOrDefault()
						;
				// In this bundle and in Skill_Add_01, the asset names carry the same id as the
				// property they are stored in.
				PF_Skill_A_224005 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillRaidAddAssetInfo, "PF_Skill_A_224005");
				PF_Skill_A_O_224005 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillRaidAddAssetInfo, "PF_Skill_A_O_224005");

				PF_Skill_A_224006 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillRaidAddAssetInfo, "PF_Skill_A_224006");
				PF_Skill_A_O_224006 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillRaidAddAssetInfo, "PF_Skill_A_O_224006");

				PF_Skill_A_224007 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillRaidAddAssetInfo, "PF_Skill_A_224007");
				PF_Skill_A_O_224007 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillRaidAddAssetInfo, "PF_Skill_A_O_224007");

				//Skill_Add_01
				bl_assetbundle skillAddAssetInfo = LoadAssetManager.Ins.assetInfoList
						.Where(r => r.assetbundle_no == 18)
						.Where(r => r.assetbundle_name == "Skill_Add_01")
						.SingleOrDefault()
						;
				PF_Skill_A_224011 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAddAssetInfo, "PF_Skill_A_224011");
				PF_Skill_A_O_224011 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAddAssetInfo, "PF_Skill_A_O_224011");

				PF_Skill_A_224012 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAddAssetInfo, "PF_Skill_A_224012");
				PF_Skill_A_O_224012 = LoadAssetManager.Ins.GetSkillFromAssetBundle(skillAddAssetInfo, "PF_Skill_A_O_224012");

		}

		/// <summary>
		/// Builds a new list of skill records for a raid boss UID and leaves the shared table
		/// unchanged. UIDs listed under one case get the same skills. Any UID that is not listed
		/// falls to the default branch, which returns all thirteen ids from 224001 to 224013 in
		/// ascending order.
		/// </summary>
		public List<ref_skill> GetRaidBossSkillList(int aRaidBossUID)
		{
				// Only read here; nothing is added to or removed from this table.
				List<ref_skill> aSkillList = InitGameManager.Ins.data_ref_skill;
				List<ref_skill> outSkillList = new List<ref_skill>();

				switch (aRaidBossUID)
				{
						case 174001:
						case 175001:
						case 173001:
								// Single throws if the table holds no record with this id, or more
								// than one, so every id used in this method must appear exactly
								// once in data_ref_skill.
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224002));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224009));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224006));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224010));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224007));
								// Sorts ascending by value4 of each skill's first level entry, so
								// every skillLevelInfo here needs at least one entry. OrderBy is
								// stable and the second call sorts on the same key, so ties keep
								// the order they were added in. For example, if 224002 and 224007
								// both have value4 3 and the rest are higher, 224002 comes first,
								// then 224007.
								outSkillList = outSkillList
									.OrderBy(x => x.skillLevelInfo[0].value4)
									.OrderBy(x => x.skillLevelInfo[0].value4)
									.ToList();
								break;
						case 174002:
						case 175002:
						case 176002:
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224008));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224003));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224005));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224010));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224007));
								// Same stable sort on value4 as the first case.
								outSkillList = outSkillList
									.OrderBy(x => x.skillLevelInfo[0].value4)
									.OrderBy(x => x.skillLevelInfo[0].value4)
									.ToList();
								break;
						// This case and the two after it skip the sort and return the skills in
						// the order they are added.
						case 173011:
						case 173031:
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224003));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224009));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224012));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224008));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224011));
								break;
						case 174021:
						case 174041:
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224004));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224010));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224006));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224013));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224011));
								break;
						case 174071:
						case 174081:
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224003));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224010));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224006));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224013));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224007));
								break;
						// Skill ids 224001 to 224013 are added in ascending order, with no sort.
						default:
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224001));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224002));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224003));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224004));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224005));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224006));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224007));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224008));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224009));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224010));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224011));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224012));
								outSkillList.Add(aSkillList.Single(sk => sk.skill_id == 224013));
								break;
				}

				// The list is never empty: every branch either adds at least five records or
				// throws.
				return outSkillList;
		}
		
}
