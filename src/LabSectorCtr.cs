/*
 * Shows progress through the five sectors of the active lab: every sector is reset to locked, then
 * sectors with player area records are marked cleared and the next one is opened. Opening a sector
 * stores its reference area in LabDataManager.Ins.sectorArea, fills the capsule label and enables
 * the start button on the sibling reward panel. Awake must run before UpdateSector because it
 * caches the sector children.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LabSectorCtr : MonoBehaviour {
	
	/// <summary>
	/// Filled in Awake from children named sector1 to sector5; index i holds sector i+1.
	/// </summary>
	GameObject[] sector = new GameObject[5];
	
	GameObject spriteOpen;
	GameObject spriteClear;
	GameObject spriteLock;
	GameObject spriteLabelClear;
	GameObject spriteLockKey;
	
	public Model.ref_lab refLab;
	
	
	bool clickFlag;
	int clickNumber;
	
	
	UILabel _labelPowerCapsule;
	
	/// <summary>
	/// Reference areas of the active lab sorted by area_id; index n is the area for sector n, so
	/// the list needs more entries than the number of cleared records.
	/// </summary>
	List<Model.ref_area> refAreaList;
	
	void Awake()
	{

		for (int i = 0; i < 5; i++)
		{
			sector[i] = transform.FindChild("sector"+(i+1)).gameObject;
		}
	}

	
	public void UpdateSectorFromScene( UILabel labelPowerCapsule )
	{
		_labelPowerCapsule = labelPowerCapsule;
		
		UpdateSector();
	}
	

	
	public void UpdateSector()
	{
		refAreaList = InitGameManager.Ins.data_ref_area_list
			.Where(r=>r.quest_id == LabDataManager.Ins.labInfo.lab_id)
			.OrderBy(r=>r.area_id).ToList();
		
		
		for (int i = 0; i < 5; i++)
		{
			sector[i].transform.FindChild("spriteOpen").gameObject.SetActive(false);
			sector[i].transform.FindChild("spriteClear").gameObject.SetActive(false);
			sector[i].transform.FindChild("spriteLock").gameObject.SetActive(true);
			sector[i].transform.FindChild("spriteLabelClear").gameObject.SetActive(false);
			sector[i].transform.FindChild("spriteLockKey").gameObject.SetActive(true);
			
			sector[i].GetComponent<BoxCollider>().enabled = false;
			
			// The start button is disabled on every reset and only re-enabled when a sector is
			// opened below.
			UpdateButtonStart(false);
		}
		
		
		
		List<Model.player_lab_area> listLabArea = LabDataManager.Ins.playerLabAreaInfo
			.Where(r=>r.lab_id == LabDataManager.Ins.labInfo.lab_id)
			.ToList();
		
		List<Model.player_lab_area> listLastLabArea = LabDataManager.Ins.playerLabAreaInfo
			.Where(r=>r.lab_id == LabDataManager.Ins.labInfo.lab_id -1 )
			.ToList();
		
		// With n records for this lab, n = 0 opens the first sector only for the first reference
		// lab, or when the lab with id one lower has at least five records.
		if( listLabArea.Count.Equals(0) )
		{
			
			if( LabDataManager.Ins.labInfo.lab_id.Equals(InitGameManager.Ins.data_ref_lab_list.First().lab_id) )
			{
				sector[0].transform.FindChild("spriteOpen").gameObject.SetActive(true);
				sector[0].transform.FindChild("spriteLock").gameObject.SetActive(false);
				sector[0].transform.FindChild("spriteLockKey").gameObject.SetActive(false);

				LabDataManager.Ins.sectorArea = refAreaList[0];
				
				UpdateButtonStart(true);
				_labelPowerCapsule.text = refAreaList[0].area_capsule.ToString();

			}
			else
			{

				if(listLastLabArea.Count == 0)
				{
					//아무것도 안함
				}
				else if(listLastLabArea.Count >= 5) 
				{
					
					sector[0].transform.FindChild("spriteOpen").gameObject.SetActive(true);
					sector[0].transform.FindChild("spriteLock").gameObject.SetActive(false);
					sector[0].transform.FindChild("spriteLockKey").gameObject.SetActive(false);
					
					LabDataManager.Ins.sectorArea = refAreaList[0];
					
					UpdateButtonStart(true);
					_labelPowerCapsule.text = refAreaList[0].area_capsule.ToString();
					
				}
			}
		}
		else
		{
			
			// The first n sectors show as cleared; with n = 2, sectors 0 and 1 are cleared and
			// sector 2 opens below.
			for (int i = 0; i < listLabArea.Count; i++)
			{
				sector[i].transform.FindChild("spriteOpen").gameObject.SetActive(false);
				sector[i].transform.FindChild("spriteClear").gameObject.SetActive(true);
				sector[i].transform.FindChild("spriteLabelClear").gameObject.SetActive(true);
				
				sector[i].transform.FindChild("spriteLock").gameObject.SetActive(false);
				sector[i].transform.FindChild("spriteLockKey").gameObject.SetActive(false);
			}
			
			// At five or more records nothing is opened, so the start button stays disabled.
			if( listLabArea.Count > 0 && listLabArea.Count < 5)
			{
				
				sector[listLabArea.Count].transform.FindChild("spriteOpen").gameObject.SetActive(true);
				sector[listLabArea.Count].transform.FindChild("spriteClear").gameObject.SetActive(false);
				sector[listLabArea.Count].transform.FindChild("spriteLock").gameObject.SetActive(false);
				sector[listLabArea.Count].transform.FindChild("spriteLabelClear").gameObject.SetActive(false);
				sector[listLabArea.Count].transform.FindChild("spriteLockKey").gameObject.SetActive(false);
				
				
				LabDataManager.Ins.sectorArea = refAreaList[listLabArea.Count];
				UpdateButtonStart(true);
				_labelPowerCapsule.text = refAreaList[listLabArea.Count].area_capsule.ToString();
			}
			
		}
	}
	
	
	

	/// <summary>
	/// SpriteBlackBG is shown exactly when the button is disabled; both branches set it to !enable.
	/// </summary>
	void UpdateButtonStart(bool isEnable)
	{
		bool enable = isEnable;

		transform.parent.transform.FindChild("GameObjectForReward").FindChild("buttonStart").GetComponent<BoxCollider>().enabled = enable;

		
		if(enable)
		{
			transform.parent.transform.FindChild("GameObjectForReward").FindChild("buttonStart").FindChild("SpriteBlackBG").gameObject.SetActive(!enable);
		}
		else 
		{
			transform.parent.transform.FindChild("GameObjectForReward").FindChild("buttonStart").FindChild("SpriteBlackBG").gameObject.SetActive(!enable);
		}
	}
	
	
	
}
