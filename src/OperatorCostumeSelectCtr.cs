using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Model;

/// <summary>
/// Costume list of the operator scene: one OperatorCostumeItem per operator costume the player has,
/// locked or not, and the picture of the main operator. Choosing an unlocked costume asks to make it
/// the main operator and sends the choice; the list is refreshed from the answer.
/// </summary>
public class OperatorCostumeSelectCtr : MonoBehaviour
{
	const string COSTUME_ITEM_PREFAB_PATH = "Prefab/Operator/PF_OperatorCostumeItem";

	public OperatorManager operatorManager { get; set; }

	UIScrollView costumeScrollView;
	UIGrid costumeGrid;
	UISprite showOperatorSprite;
	UILabel showOperatorNameLabel;

	List<OperatorCostumeItem> costumeItemList = new List<OperatorCostumeItem>();
	GameObject goChangingItem;

	void Awake()
	{
		costumeScrollView = transform.FindChild("CostumeList").FindChild("ScrollView").GetComponent<UIScrollView>();
		costumeGrid = costumeScrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
		showOperatorSprite = transform.FindChild("OperatorShow").FindChild("Sprite").GetComponent<UISprite>();
		showOperatorNameLabel = transform.FindChild("OperatorShow").FindChild("NameLabel").GetComponent<UILabel>();
	}

	/// <summary>
	/// The manager sets itself and the detail page before showing this panel, so the list is built
	/// in Start.
	/// </summary>
	void Start()
	{
		GameObject pfCostumeItem = Resources.Load(COSTUME_ITEM_PREFAB_PATH) as GameObject;

		foreach (player_operator operatorInfo in OperatorDataManager.Ins.playerOperator.OrderBy(x => x.operator_id))
		{
			GameObject goItem = NGUITools.AddChild(costumeGrid.gameObject, pfCostumeItem);
			goItem.transform.localPosition = Vector3.zero;
			goItem.transform.localScale = Vector3.one;

			OperatorCostumeItem item = goItem.AddComponent<OperatorCostumeItem>();
			item.InitCostumeItem(operatorInfo, this, operatorManager.operatorDetailInfoCtr);
			costumeItemList.Add(item);
		}

		costumeGrid.repositionNow = true;
		costumeGrid.onReposition = costumeScrollView.ResetPosition;

		ShowMainOperator();
	}

	void ShowMainOperator()
	{
		player_operator mainOperator = OperatorDataManager.Ins.playerOperator.SingleOrDefault(x => x.is_select == 1);
		if (mainOperator == null)
		{
			showOperatorSprite.alpha = 0f;
			showOperatorNameLabel.text = string.Empty;
			return;
		}

		ref_operator_info operatorInfo = OperatorDataManager.Ins.refOperatorInfo.Single(x => x.operator_id == mainOperator.operator_id);

		Model.bl_assetbundle assetbundle = LoadAssetManager.Ins.assetInfoList
			.Where(r => r.assetbundle_no == 26)
			.Where(r => r.assetbundle_name == "Operator")
			.SingleOrDefault();

		showOperatorSprite.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(assetbundle, operatorInfo.image_id + "Atlas");
		showOperatorSprite.spriteName = operatorInfo.image_id.ToString();
		showOperatorSprite.MakePixelPerfect();
		showOperatorSprite.alpha = 1f;
		showOperatorNameLabel.text = operatorInfo.operator_name;
	}

	public void SelectImageOffAllOperatorCostumeItem()
	{
		foreach (OperatorCostumeItem item in costumeItemList)
		{
			item.ClickSpriteOff();
		}
	}

	/// <summary>
	/// Called by a costume item when it is tapped; the item keeps its collider off until the
	/// choice is answered or declined.
	/// </summary>
	public void ChangeOpeatorCostume(player_operator aOperatorInfo, GameObject aCostumeItem)
	{
		goChangingItem = aCostumeItem;

		PopUpManager.Instance.PopUp_YesORNo(Message.Ins.OPERATOR_MAIN_SELECTE,
		                                     delegate(GameObject go) { operatorManager.SelectCostumeUpdate(aOperatorInfo); },
		                                     delegate(GameObject go) { CancelChangeCostume(); });
	}

	void CancelChangeCostume()
	{
		if (goChangingItem != null)
		{
			goChangingItem.collider.enabled = true;
			goChangingItem.GetComponent<OperatorCostumeItem>().ClickSpriteOff();
			goChangingItem = null;
		}
	}

	/// <summary>
	/// Runs when the server has answered the choice: every item takes its fresh row, and the main
	/// operator is shown.
	/// </summary>
	public void SelectCostumeUpdateFinish()
	{
		// A list never shown has not been built yet; its Start builds it from the fresh rows.
		if (costumeGrid == null)
		{
			return;
		}

		List<player_operator> orderedOperatorList = OperatorDataManager.Ins.playerOperator.OrderBy(x => x.operator_id).ToList();
		for (int i = 0; i < costumeItemList.Count && i < orderedOperatorList.Count; i++)
		{
			costumeItemList[i].ChangeInfoCostumeItem(orderedOperatorList[i]);
			costumeItemList[i].gameObject.collider.enabled = true;
		}
		goChangingItem = null;

		ShowMainOperator();
	}
}
