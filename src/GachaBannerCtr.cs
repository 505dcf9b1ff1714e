/*
 * Drives the order indicators of a gacha banner strip. Releasing a press on this banner raises
 * GachaSceneManager's autoScrollIndex by one, capped at 2. 0.7 seconds later it lights one of
 * three indicators according to the strip's horizontal position. The strip is this object's
 * grandparent, and the indicators sit under a BannerOrder child of the strip's grandparent; Awake
 * resolves both once.
 */
using UnityEngine;
using System.Collections;

public class GachaBannerCtr : MonoBehaviour {

	
	private GameObject mainBanner;
	private GameObject bannerOrder;
	
	// Use this for initialization
	void Awake() {

		mainBanner = transform.parent.parent.gameObject;
		bannerOrder = mainBanner.transform.parent.parent.transform.FindChild("BannerOrder").gameObject; 
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	void OnPress(bool pressed)
	{
		if (!pressed)
		{
			if(GameObject.Find("GachaSceneManager").gameObject.GetComponent<GachaSceneManager>().autoScrollIndex < 2)	GameObject.Find("GachaSceneManager").gameObject.GetComponent<GachaSceneManager>().autoScrollIndex += 1;
			StartCoroutine(BannerOrder());
		}
	}
	
	/// <summary>
	/// Exactly one indicator is enabled. An x above -356 picks the first, -356 down to just above
	/// -1068 picks the second, and -1068 or below picks the third; for example, x = -700 enables
	/// BannerOrder2.
	/// </summary>
	IEnumerator BannerOrder(){
		yield return new WaitForSeconds(0.7f);
		
		
		if(mainBanner.transform.localPosition.x > -356){
			bannerOrder.transform.FindChild("BannerOrder1").FindChild("enable").gameObject.SetActive(true);
			bannerOrder.transform.FindChild("BannerOrder2").FindChild("enable").gameObject.SetActive(false);
			bannerOrder.transform.FindChild("BannerOrder3").FindChild("enable").gameObject.SetActive(false);
		}
		else if(mainBanner.transform.localPosition.x <= -356 && mainBanner.transform.localPosition.x > -1068){
			bannerOrder.transform.FindChild("BannerOrder1").FindChild("enable").gameObject.SetActive(false);
			bannerOrder.transform.FindChild("BannerOrder2").FindChild("enable").gameObject.SetActive(true);
			bannerOrder.transform.FindChild("BannerOrder3").FindChild("enable").gameObject.SetActive(false);
		}
		else if(mainBanner.transform.localPosition.x <= -1068){
			bannerOrder.transform.FindChild("BannerOrder1").FindChild("enable").gameObject.SetActive(false);
			bannerOrder.transform.FindChild("BannerOrder2").FindChild("enable").gameObject.SetActive(false);
			bannerOrder.transform.FindChild("BannerOrder3").FindChild("enable").gameObject.SetActive(true);
		}
	}
						
						
}
