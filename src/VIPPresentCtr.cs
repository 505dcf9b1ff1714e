/*
 * Controls a VIP level-up gift icon: Awake caches its item sprite and its name and count labels by
 * fixed child paths, while refVIPBenefit and vip_level are public fields set from outside.
 */
using UnityEngine;

//VIP 업 시 나오는 선물 아이콘 컨트롤러
public class VIPPresentCtr : MonoBehaviour {
	private UISprite spriteItem;
	private UILabel labelName;
	private UILabel labelCount;

	public Model.ref_vip_benefit refVIPBenefit;

	public int vip_level;

	private void Awake() {
		
		spriteItem = transform.FindChild("spriteItem").GetComponent<UISprite>();

		labelName = transform.FindChild("spriteLabel").FindChild("labelItemName").GetComponent<UILabel>();
		labelCount = transform.FindChild("spriteLabel").FindChild("labelItemCount").GetComponent<UILabel>();
		
	}

	// Use this for initialization
	void Start () {
	}
}
