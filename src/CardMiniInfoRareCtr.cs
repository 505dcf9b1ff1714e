/*
 * Shows a card's rarity as star sprites beneath a mini card view. The star display is built on the
 * first update, then hidden when the sibling CardMiniInfoCtr has no card, or shows rare_type
 * stars.
 */
using UnityEngine;

[RequireComponent(typeof(CardMiniInfoCtr))]
public class CardMiniInfoRareCtr : MonoBehaviour {

	private GameObject[] goRareList;
	private CardMiniInfoCtr cardMiniInfoCtr;

	private GameObject go_RareShow;

	// Use this for initialization
	void Awake () {
		cardMiniInfoCtr = GetComponent<CardMiniInfoCtr>();
	}

	public void UpdateRareInfo()
	{
		if(go_RareShow == null)
		{
			// Built only once; later calls reuse this object and the six cached stars.
			go_RareShow = Instantiate(PrefabManager.Ins.PF_CardMiniRareShow) as GameObject;
			go_RareShow.transform.parent = transform;
			go_RareShow.transform.localPosition = new Vector3(1,-75,1);
			go_RareShow.transform.localScale = new Vector3(1,1,1);
			go_RareShow.name = "RareShow";

			goRareList = new GameObject[6];
			for(int i=0; i < goRareList.Length; i++)
			{
				//獲取星星
				goRareList[i] = go_RareShow.transform.FindChild("RareRate").FindChild("Spr_Rare"+(i+1).ToString()).gameObject;
			}						
		}
		
		if(cardMiniInfoCtr._cardInfo == null)
		{
			go_RareShow.SetActive(false);
			return;
		}
		else
		{
			go_RareShow.SetActive(true);
		}

		//全數藏起後，再根據級別進行顯示
		for(int i=0; i < goRareList.Length; i++)
		{
			goRareList[i].SetActive(false);
		}
		// rare_type is expected to be from 0 to 6; for 3, stars 1 to 3 show.
		for(int i=0; i < cardMiniInfoCtr._cardInfo.rare_type; i++)
		{
			goRareList[i].SetActive(true);
		}

		
	}
}
