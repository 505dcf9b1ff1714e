/*
 * Represents one recipe in the target table: on click it asks the parent CardMixCtr to show this
 * recipe and moves the shared selection box onto its own card.
 */
using JsonFx.Json;
using Mono.Data.SqliteClient;
using Model;
using UnityEngine;

public class CardMixTargetCardCtr : MonoBehaviour 
{
	public Model.ref_card refCard;
	public Model.ref_card_mix refCardMix;
	private CardMixCtr cardMixCtr
	{
		get;
		set;
	}
	
	void Awake()
	{
		cardMixCtr = transform.parent.parent.parent.GetComponent<CardMixCtr>();
	}

	void OnClick () 
	{
		cardMixCtr.UpdateCard(refCard,refCardMix);
		cardMixCtr.selectBox.transform.parent = gameObject.transform; cardMixCtr.selectBox.transform.localPosition = Vector3.zero; cardMixCtr.selectBox.transform.localScale = Vector3.one;
	}
}
