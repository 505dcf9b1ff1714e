using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

/// <summary>
/// First operator choice of the operator scene: one slot per operator in its first costume, with
/// the operator's icon and name. Tapping a slot opens that operator's first info page.
/// </summary>
public class OperatorFirstSelectCtr : MonoBehaviour
{
	public OperatorManager operatorManager { get; set; }

	Transform tranOperatorList;

	void Awake()
	{
		tranOperatorList = transform.FindChild("OperatorList");
	}

	/// <summary>
	/// The manager sets itself on this controller before showing the panel, so the slots are filled
	/// in Start.
	/// </summary>
	void Start()
	{
		UpdateOperatorList();
	}

	/// <summary>
	/// An operator's first costume is the one whose id is its origin id.
	/// </summary>
	void UpdateOperatorList()
	{
		List<ref_operator_info> firstOperatorList = OperatorDataManager.Ins.refOperatorInfo
			.Where(x => x.operator_id == x.origin_id)
			.OrderBy(x => x.operator_id)
			.ToList();

		for (int i = 0; i < firstOperatorList.Count; i++)
		{
			ref_operator_info operatorInfo = firstOperatorList[i];
			Transform tranSlot = tranOperatorList.FindChild("Operator" + (i + 1));

			UISprite iconSprite = tranSlot.FindChild("Sprite").GetComponent<UISprite>();
			iconSprite.spriteName = operatorInfo.operator_id + "_icon";
			iconSprite.MakePixelPerfect();
			tranSlot.FindChild("NameLabel").GetComponent<UILabel>().text = operatorInfo.operator_name;

			int operatorId = operatorInfo.operator_id;
			UIEventListener.Get(tranSlot.gameObject).onClick = delegate(GameObject go) { ClickOperator(go, operatorId); };
		}
	}

	void ClickOperator(GameObject go, int aOperatorId)
	{
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		operatorManager.OpenFirstOperatorInfo(aOperatorId);
	}
}
