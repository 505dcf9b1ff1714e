using UnityEngine;
using System.Linq;
using Model;

/// <summary>
/// Icon of memory pieces toward one card, used wherever pieces are given or sold: the card the
/// pieces summon, drawn small under the piece frame, and how many pieces there are.
/// </summary>
public class SummongachaMemoryPiece : MonoBehaviour
{
	GameObject goCardMini;
	UILabel labelAmount;

	void Awake()
	{
		goCardMini = transform.FindChild("pf_CardMini").gameObject;
		labelAmount = transform.FindChild("AmountLabel").GetComponent<UILabel>();
	}

	/// <summary>
	/// A piece whose card is missing from the card table shows its amount only.
	/// </summary>
	public void Init(ref_summongacha_memory aPieceInfo, int aAmount)
	{
		ref_card targetCard = InitGameManager.Ins.data_ref_card_list.FirstOrDefault(x => x.card_id == aPieceInfo.card_id);

		if (targetCard != null)
		{
			CardMiniInfoCtr cardCtr = goCardMini.GetComponent<CardMiniInfoCtr>();
			if (cardCtr == null)
			{
				cardCtr = goCardMini.AddComponent<CardMiniInfoCtr>();
			}
			cardCtr.UpdateCardInfoforRefCard(targetCard, 1);
		}

		labelAmount.text = "x" + aAmount.ToString("N0");
	}
}
