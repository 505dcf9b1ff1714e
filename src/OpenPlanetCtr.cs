/*
 * A popup that shows the name of the planet in the player's last area, read from
 * MissionDataManager in Start, and removes itself when confirm is clicked.
 */
using UnityEngine;
using Model;

public class OpenPlanetCtr : MonoBehaviour
{
	private UILabel labelPlanetName;
	private GameObject buttonConfirm;

	private ref_area _refArea;
	
	void Awake ()
	{
		labelPlanetName = transform.FindChild("labelPlanetName").GetComponent<UILabel>();
		buttonConfirm = transform.FindChild("buttonConfirm").gameObject;
		
		UIEventListener.Get(buttonConfirm).onClick = ClickConfirm;
	}
	
	void Start ()
	{
		// Each of the six listed planet_id values maps to one fixed name; any other id leaves the
		// label's existing text unchanged.
		if (MissionDataManager.Ins.lastPlayerArea.planet_id == 130101)
		{
			labelPlanetName.text = "머큐리아";
		}
		else if (MissionDataManager.Ins.lastPlayerArea.planet_id == 130102)
		{
			labelPlanetName.text = "아프로디테";
		}
		else if (MissionDataManager.Ins.lastPlayerArea.planet_id == 130103)
		{
			labelPlanetName.text = "크로노스";
		}
		else if (MissionDataManager.Ins.lastPlayerArea.planet_id == 130104)
		{
			labelPlanetName.text = "쥬피터";
		}
		else if (MissionDataManager.Ins.lastPlayerArea.planet_id == 130105)
		{
			labelPlanetName.text = "가이아";
		}
		else if (MissionDataManager.Ins.lastPlayerArea.planet_id == 130106)
		{
			labelPlanetName.text = "하데스";
		}
	}
	
	private void ClickConfirm(GameObject go)
	{
		// Disabling the collider first keeps a second click from firing before the object is
		// destroyed.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		Destroy(this.gameObject);
	}
}
