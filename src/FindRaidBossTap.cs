/*
 * Lists the raid bosses the player can join. Each time the object is enabled, it destroys the old
 * rows and waits for RaidMapDataManager to fetch boss data. It then creates one
 * FindRaidBossScrollViewItem for each boss that is discovered, still has health and was found less
 * than 90 minutes ago.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class FindRaidBossTap : MonoBehaviour
{
	UIScrollView findRaidBossScrollView;
	UIGrid grid;
	List<GameObject> goFindRaidBossItemList = new List<GameObject>();

	void Awake()
	{
		findRaidBossScrollView = transform.FindChild( "FindRaidBossScrollView" ).FindChild( "ScrollView" ).GetComponent<UIScrollView>();
		grid = findRaidBossScrollView.transform.FindChild( "Grid" ).GetComponent<UIGrid>();
	}

	void OnEnable()
	{
		StartCoroutine( LoadScrollViewData() );
	}

	IEnumerator LoadScrollViewData()
	{
		foreach( var go in goFindRaidBossItemList )
		{
			Destroy( go );
		}

		// Waits for the fetch to finish before reading allRaidBossDataWithFriend.
		yield return StartCoroutine( RaidMapDataManager.Ins.GetRaidBossData() );


		UpdateFindRaidBossScrollView();
	}

	void UpdateFindRaidBossScrollView()
	{
		// With no bosses at all, it returns early and neither repositions the grid nor resets the
		// scroll view.
		if( RaidMapDataManager.Ins.allRaidBossDataWithFriend.Count == 0 )
			return;

		foreach( var item in RaidMapDataManager.Ins.allRaidBossDataWithFriend )
		{
			// Uses the same local clock as the row's countdown; a boss found 80 minutes ago is
			// kept, one found 95 minutes ago is dropped.
			TimeSpan CalcTime = DateTime.Now - item.discoveredTime;

			// Keeps only discovered bosses with health left that were found under 90 minutes ago;
			// an awakened boss's health is its wake_boss_hp.
			if( item.isDiscovered && (item.is_wake ? item.wake_boss_hp : item.bossHp) != 0 && CalcTime.TotalMinutes < 90 )
			{
			
				print( "메인인가?" + item.isMain );
				GameObject go = Instantiate( PrefabManager.Ins.PF_Item_FindRaidBoss ) as GameObject;
				go.transform.parent = grid.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;
			


				FindRaidBossScrollViewItem ctr = go.AddComponent<FindRaidBossScrollViewItem>();
				ctr.findRaidBossTap = this;
				// Assigned after AddComponent; the row's Start waits for this value, so the order
				// is safe.
				ctr.raidBossData = item;

				goFindRaidBossItemList.Add( go );
			}
		}
		

		grid.Reposition();
		findRaidBossScrollView.ResetPosition();
	}
}
