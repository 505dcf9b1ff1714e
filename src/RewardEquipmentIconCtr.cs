using UnityEngine;
using System.Linq;
using Model;

/// <summary>
/// Equipment shown as a reward (battle box, attendance, mine, station) on a PF_EquipmentNeoIcon.
/// The icon is drawn by the prefab's own EquipmentNeoIconCtr from the equipment's reference row;
/// rewards without a row (secret boxes, some station items) show the sprite named by their id.
/// </summary>
public class RewardEquipmentIconCtr : MonoBehaviour
{
	private EquipmentNeoIconCtr iconCtr;

	void Awake()
	{
		iconCtr = GetComponent<EquipmentNeoIconCtr>();
		if (iconCtr == null)
		{
			iconCtr = gameObject.AddComponent<EquipmentNeoIconCtr>();
		}
	}

	/// <summary>
	/// Reward by equipment id; an id with no reference row is drawn by id.
	/// </summary>
	public void UpdateEquipment(int equipmentId)
	{
		ref_equipmentNeo refEquipment = InitGameManager.Ins.data_ref_equipmentNeo_list.FirstOrDefault(r => r.equipment_id == equipmentId);
		if (refEquipment == null)
		{
			UpdateEquipmentFromStationByRewardId(equipmentId);
			return;
		}
		iconCtr.Init_RefEquNeoIcon(refEquipment);
	}

	/// <summary>
	/// The box of the battle result's secret box slot (1 to 3): its contents are unknown until
	/// opened, so the box itself is shown.
	/// </summary>
	public void UpdateEquipmentFromSecretBox(int secretBoxId, int boxOrder)
	{
		ShowBySprite(secretBoxId.ToString());
		gameObject.name = "SecretBox" + boxOrder;
	}

	public void UpdateEquipmentFromStation(ref_equipmentNeo equipment)
	{
		iconCtr.Init_RefEquNeoIcon(equipment);
	}

	/// <summary>
	/// Station rewards without a reference row: the sprite named by the reward id.
	/// </summary>
	public void UpdateEquipmentFromStationByRewardId(int rewardId)
	{
		ShowBySprite(rewardId.ToString());
	}

	private void ShowBySprite(string spriteName)
	{
		transform.FindChild("EquNeoSpr").GetComponent<UISprite>().spriteName = spriteName;
		transform.FindChild("GradeSpr").GetComponent<UISprite>().spriteName = "grade_none";
		transform.FindChild("AttributeSprite").GetComponent<UISprite>().spriteName = null;
		transform.FindChild("EnhanceLevel_Label").GetComponent<UILabel>().text = string.Empty;
		transform.FindChild("MainLv_Label").GetComponent<UILabel>().text = string.Empty;
		transform.FindChild("rare").gameObject.SetActive(false);
		if (collider != null)
		{
			collider.enabled = false;
		}
	}
}
