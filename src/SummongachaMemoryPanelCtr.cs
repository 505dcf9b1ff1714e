using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

/// <summary>
/// Memory summon panel of the summon gacha: one entry per kind of memory piece the player holds,
/// with the pieces held against the pieces its card needs. An entry with enough pieces opens the
/// confirmation popup that spends them.
/// </summary>
public class SummongachaMemoryPanelCtr : MonoBehaviour
{
	bool isReady = false;

	UIScrollView memoryScrollView;
	UIGrid memoryGrid;
	GameObject goEmptyLabel;

	List<GameObject> goPieceList = new List<GameObject>();

	void Awake()
	{
		memoryScrollView = transform.FindChild("MemoryList").FindChild("ScrollView").GetComponent<UIScrollView>();
		memoryGrid = memoryScrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
		goEmptyLabel = transform.FindChild("MemoryList").FindChild("EmptyLabel").gameObject;
	}

	/// <summary>
	/// Waits for InitPanel, which is called once the summon data has loaded.
	/// </summary>
	IEnumerator Start()
	{
		while (!isReady)
		{
			yield return null;
		}

		UpdatePanel();
	}

	public void InitPanel()
	{
		isReady = true;
	}

	public void UpdatePanel()
	{
		foreach (GameObject go in goPieceList)
		{
			Destroy(go);
		}
		goPieceList.Clear();

		List<player_summongachar_memory> memoryPieceList = SummongachaDataManager.Ins.summongachaPlayerMemoriPieceList;

		foreach (player_summongachar_memory piece in memoryPieceList.Where(x => x.piece_amount > 0))
		{
			ref_summongacha_memory memoryRef = InitGameManager.Ins.ref_summongacha_memory.FirstOrDefault(x => x.piece_id == piece.piece_id);
			if (memoryRef == null)
			{
				continue;
			}

			GameObject goPiece = NGUITools.AddChild(memoryGrid.gameObject, PrefabManager.Ins.PF_Memory_Piece);
			goPiece.transform.localPosition = Vector3.zero;
			goPiece.transform.localScale = Vector3.one;
			goPiece.AddComponent<SummongachaMemoryPiece>().Init(memoryRef, piece.piece_amount);

			UILabel needLabel = goPiece.transform.FindChild("NeedLabel").GetComponent<UILabel>();
			needLabel.text = piece.piece_amount.ToString("N0") + "/" + memoryRef.need_piece.ToString("N0");
			// Entries that can be summoned are shown in yellow, as on the side menu.
			needLabel.color = (piece.piece_amount >= memoryRef.need_piece) ? Color.yellow : Color.gray;

			player_summongachar_memory targetPiece = piece;
			UIEventListener.Get(goPiece).onClick = delegate(GameObject goButton) { ClickMemoryPiece(goButton, targetPiece, memoryRef); };

			goPieceList.Add(goPiece);
		}

		goEmptyLabel.SetActive(goPieceList.Count == 0);

		memoryGrid.repositionNow = true;
		memoryGrid.onReposition = memoryScrollView.ResetPosition;
	}

	void ClickMemoryPiece(GameObject goButton, player_summongachar_memory aPiece, ref_summongacha_memory aMemoryRef)
	{
		goButton.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(goButton));

		if (aPiece.piece_amount < aMemoryRef.need_piece)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.SUMMONGACHA_NORMAL_FAIL_NOT_ENOUGH_PIECE, null);
			goButton.collider.enabled = true;
			return;
		}

		GameObject goTryPopup = (GameObject)GameObject.Instantiate(PrefabManager.Ins.PF_SummongachaTryPopup);
		goTryPopup.transform.parent = SceneManager.Ins.topPanel.transform;
		goTryPopup.transform.localPosition = Vector3.zero;
		goTryPopup.transform.localScale = Vector3.one;
		goTryPopup.AddComponent<SummongachaMemoryTryPopup>().InitPanel(aPiece, goButton);

		goButton.collider.enabled = true;
	}
}
