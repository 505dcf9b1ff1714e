/*
 * Keeps the equipment sort popup, the shared sort state in EquipmentDataManager and a saved
 * PlayerPrefs value in step. Start reads the saved sort and selects the matching popup item.
 * OnPopupValueChange maps the selected item back to a sort type and writes it to
 * EquipmentDataManager.Ins and to the label. From its second call on, it also saves the sort and
 * asks the EquipmentNeoUIManager three parents up to rebuild the list. The popup items must follow
 * the order the enum cases below expect, with at least 15 entries.
 */
using UnityEngine;
using JsonFx.Json;

/*
////////////////////
장비네오 정렬 팝업 제어
*/
////////////////////

public class EquipmentNeoListSortCtr : MonoBehaviour {
	/// <summary>
	/// Popup whose items are matched by position: 0 to 8 are the rarity, grade and slot sorts, 9 is
	/// pendant and 10 to 14 are the set sorts. Its value is compared to these items by equality.
	/// </summary>
	public UIPopupList equipmentNeoSortType;
	/// <summary>
	/// Taken from the child named "Label" in Awake, so that child must exist before any value
	/// change runs.
	/// </summary>
	UILabel sortLabel;
	
	bool firstOpen;
	
	/// <summary>
	/// Stays true until the first OnPopupValueChange call ends. That first call only updates the
	/// state and the label, without saving or refreshing.
	/// </summary>
	bool isfirst = true;

	void Awake(){
	
		sortLabel = transform.FindChild("Label").GetComponent<UILabel>();
		
	}
	
	// Use this for initialization
	void Start () {
		firstOpen = true;
		
		// GetInt returns 0 when the key is absent, so the sort used on first run is whichever enum
		// member has value 0. Saved set sorts map to items 10 to 14.
		switch((State.EQUIPMENTNEO_SORT_TYPE)(PlayerPrefs.GetInt("EquipNeoSort"))){
			case State.EQUIPMENTNEO_SORT_TYPE.RARE_DESCENDING:
				equipmentNeoSortType.value = equipmentNeoSortType.items[0];
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.RARE_ASCENDING:
				equipmentNeoSortType.value = equipmentNeoSortType.items[1];
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.GRADE_DESCENDING:
				equipmentNeoSortType.value = equipmentNeoSortType.items[2];
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.GRADE_ASCENDING:
				equipmentNeoSortType.value = equipmentNeoSortType.items[3];
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.WEAPON:
				equipmentNeoSortType.value = equipmentNeoSortType.items[4];
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.DEFENSE:
				equipmentNeoSortType.value = equipmentNeoSortType.items[5];
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.HELMET:
				equipmentNeoSortType.value = equipmentNeoSortType.items[6];
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.GLOVES:
				equipmentNeoSortType.value = equipmentNeoSortType.items[7];
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.RING:
				equipmentNeoSortType.value = equipmentNeoSortType.items[8];
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.SET_767001:
				equipmentNeoSortType.value = equipmentNeoSortType.items[10];
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.SET_767002:
				equipmentNeoSortType.value = equipmentNeoSortType.items[11];
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.SET_767003:
				equipmentNeoSortType.value = equipmentNeoSortType.items[12];
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.SET_767004:
				equipmentNeoSortType.value = equipmentNeoSortType.items[13];
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.SET_767005:
				equipmentNeoSortType.value = equipmentNeoSortType.items[14];
				break;
			// Pendant is item 9. It comes after the sets in this switch but before them in the
			// popup. A saved value that matches none of these cases leaves the popup value as it
			// is.
			case State.EQUIPMENTNEO_SORT_TYPE.PENDANT:
				equipmentNeoSortType.value = equipmentNeoSortType.items[9];
				break;	
		}
	}
	
	/// <summary>
	/// Checks the items in order and takes the first one equal to the current value. For example,
	/// selecting items[9] sets PENDANT and shows that item's text. If no item matches, the shared
	/// state and the label keep their previous values, and a later call still saves and refreshes
	/// with that unchanged state.
	/// </summary>
	public void OnPopupValueChange()
	{

		if(equipmentNeoSortType.value == equipmentNeoSortType.items[0]){
			EquipmentDataManager.Ins.equipmentNeoListSortState = State.EQUIPMENTNEO_SORT_TYPE.RARE_DESCENDING;
			sortLabel.text = equipmentNeoSortType.items[0].ToString();
		}
		else if(equipmentNeoSortType.value == equipmentNeoSortType.items[1]){
			EquipmentDataManager.Ins.equipmentNeoListSortState = State.EQUIPMENTNEO_SORT_TYPE.RARE_ASCENDING;
			sortLabel.text = equipmentNeoSortType.items[1].ToString();
		}
		else if(equipmentNeoSortType.value == equipmentNeoSortType.items[2]){
			EquipmentDataManager.Ins.equipmentNeoListSortState = State.EQUIPMENTNEO_SORT_TYPE.GRADE_DESCENDING;
			sortLabel.text = equipmentNeoSortType.items[2].ToString();
		}
		else if(equipmentNeoSortType.value == equipmentNeoSortType.items[3]){
			EquipmentDataManager.Ins.equipmentNeoListSortState = State.EQUIPMENTNEO_SORT_TYPE.GRADE_ASCENDING;
			sortLabel.text = equipmentNeoSortType.items[3].ToString();
		}
		else if(equipmentNeoSortType.value == equipmentNeoSortType.items[4]){
			EquipmentDataManager.Ins.equipmentNeoListSortState = State.EQUIPMENTNEO_SORT_TYPE.WEAPON;
			sortLabel.text = equipmentNeoSortType.items[4].ToString();
		}
		else if(equipmentNeoSortType.value == equipmentNeoSortType.items[5]){
			EquipmentDataManager.Ins.equipmentNeoListSortState = State.EQUIPMENTNEO_SORT_TYPE.DEFENSE;
			sortLabel.text = equipmentNeoSortType.items[5].ToString();
		}
		else if(equipmentNeoSortType.value == equipmentNeoSortType.items[6]){
			EquipmentDataManager.Ins.equipmentNeoListSortState = State.EQUIPMENTNEO_SORT_TYPE.HELMET;
			sortLabel.text = equipmentNeoSortType.items[6].ToString();
		}
		else if(equipmentNeoSortType.value == equipmentNeoSortType.items[7]){
			EquipmentDataManager.Ins.equipmentNeoListSortState = State.EQUIPMENTNEO_SORT_TYPE.GLOVES;
			sortLabel.text = equipmentNeoSortType.items[7].ToString();
		}
		else if(equipmentNeoSortType.value == equipmentNeoSortType.items[8]){
			EquipmentDataManager.Ins.equipmentNeoListSortState = State.EQUIPMENTNEO_SORT_TYPE.RING;
			sortLabel.text = equipmentNeoSortType.items[8].ToString();
		}
		else if(equipmentNeoSortType.value == equipmentNeoSortType.items[9]){
			EquipmentDataManager.Ins.equipmentNeoListSortState = State.EQUIPMENTNEO_SORT_TYPE.PENDANT;
			sortLabel.text = equipmentNeoSortType.items[9].ToString();
		}
		else if(equipmentNeoSortType.value == equipmentNeoSortType.items[10]){
			EquipmentDataManager.Ins.equipmentNeoListSortState = State.EQUIPMENTNEO_SORT_TYPE.SET_767001;
			sortLabel.text = equipmentNeoSortType.items[10].ToString();
		}
		else if(equipmentNeoSortType.value == equipmentNeoSortType.items[11]){
			EquipmentDataManager.Ins.equipmentNeoListSortState = State.EQUIPMENTNEO_SORT_TYPE.SET_767002;
			sortLabel.text = equipmentNeoSortType.items[11].ToString();
		}
		else if(equipmentNeoSortType.value == equipmentNeoSortType.items[12]){
			EquipmentDataManager.Ins.equipmentNeoListSortState = State.EQUIPMENTNEO_SORT_TYPE.SET_767003;
			sortLabel.text = equipmentNeoSortType.items[12].ToString();
		}
		else if(equipmentNeoSortType.value == equipmentNeoSortType.items[13]){
			EquipmentDataManager.Ins.equipmentNeoListSortState = State.EQUIPMENTNEO_SORT_TYPE.SET_767004;
			sortLabel.text = equipmentNeoSortType.items[13].ToString();
		}
		else if(equipmentNeoSortType.value == equipmentNeoSortType.items[14]){
			EquipmentDataManager.Ins.equipmentNeoListSortState = State.EQUIPMENTNEO_SORT_TYPE.SET_767005;
			sortLabel.text = equipmentNeoSortType.items[14].ToString();
		}
		
		// Only the first call returns here, so the first selection neither saves nor triggers a
		// refresh; only later changes do.
		if(isfirst)
		{
			isfirst = false;
			return;
		}
		
		// Stored as the enum's integer, which Start casts back on the next run.
		PlayerPrefs.SetInt("EquipNeoSort",(int)EquipmentDataManager.Ins.equipmentNeoListSortState);
		PlayerPrefs.SetInt("EquipNeoSort",(int)EquipmentDataManager.Ins.equipmentNeoListSortState);
		
		// Needs an EquipmentNeoUIManager on the great-grandparent object. If this popup moves in
		// the hierarchy, GetComponent returns null and this call throws.
		gameObject.transform.parent.parent.parent.gameObject.GetComponent<EquipmentNeoUIManager>().Init_AfterSortClick();
    }
}
