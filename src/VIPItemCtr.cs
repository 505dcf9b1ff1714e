/*
 * Shows one VIP shop row. Awake finds the sprite and labels, and Start fills them from refShop,
 * which the creator assigns right after AddComponent so it is set before Start runs.
 */
using UnityEngine;

public class VIPItemCtr : MonoBehaviour 
{
	UISprite			spriteItem;
	UILabel				labelVIP;
	UILabel 			labelCount;
	UILabel				labelTitle;
	
	public Model.ref_shop refShop;
	
	void Awake()
	{
		spriteItem 		  = transform.FindChild("spriteItem").GetComponent<UISprite>();
		labelTitle 		  = transform.FindChild("spriteTitleBG").FindChild("labelTitle").GetComponent<UILabel>();
		labelVIP 	   	= transform.FindChild("labelVIP").GetComponent<UILabel>();
		labelCount 	  	= transform.FindChild("labelCount").GetComponent<UILabel>();
	}
	
	void Start()
	{
		//아이템과 라벨 정보 입력
		spriteItem.spriteName = refShop.image_id.ToString();
		spriteItem.MakePixelPerfect();
		// MakePixelPerfect sizes the sprite to its image, and this 0.7 scale then shrinks it.
		spriteItem.gameObject.transform.localScale = new Vector3(0.7f,0.7f,1);
		labelTitle.text = refShop.item_name;
		labelVIP.text = "VIP" + refShop.vip_type + " :" ;
		labelCount.text = refShop.vip_buy_count + "개 구입 가능";
	}
}
