/*
 * Awake caches the scroll view, grid and close button, and Start fills the grid once from the
 * InviteManager in the scene, laying the rows out only after all are added.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Model;

/// <summary>
/// Panel listing the players the user has invited (InviteManager's list): leader card, name and
/// rank per row. The request and message dialogs opened over it raise its isNow flags while they
/// run. Close destroys it.
/// </summary>
public class InviteListControl : MonoBehaviour {

	private const string ITEM_PREFAB_PATH = "Prefabs/Invite/PF_Item_InviteUser";

	public bool isNowRequestFriend { get; set; }
	public bool isNowSendMessage { get; set; }

	UIScrollView scrollView;
	GameObject grid;
	GameObject buttonClose;

	void Awake()
	{
		scrollView = transform.FindChild("ScrollView").GetComponent<UIScrollView>();
		grid = scrollView.transform.FindChild("Grid").gameObject;
		buttonClose = transform.FindChild("buttonClose").gameObject;
		UIEventListener.Get(buttonClose).onClick = ClickClose;
	}

	void Start()
	{
		InviteManager inviteManager = FindObjectOfType(typeof(InviteManager)) as InviteManager;
		// With no InviteManager in the scene, the list stays empty.
		if (inviteManager == null)
		{
			return;
		}

		// The row prefab is loaded once and cloned for each invited user.
		GameObject itemPrefab = Resources.Load(ITEM_PREFAB_PATH) as GameObject;
		foreach (Data_invite_userList user in inviteManager.dataInviteUserList)
		{
			GameObject go = Instantiate(itemPrefab) as GameObject;
			go.transform.parent = grid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;

			// SingleOrDefault gives null when no card has the user's delegatecard id, and throws
			// if two cards share it.
			Model.ref_card refCard = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == user.delegatecard).SingleOrDefault();
			go.transform.FindChild("IdentificationCard").FindChild("pf_CardMini").gameObject.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(refCard, user.card_level);
			go.transform.FindChild("RankAndNickName").FindChild("NickNameLabel").GetComponent<UILabel>().text = user.nick_name;
			go.transform.FindChild("RankAndNickName").FindChild("RankLabel").FindChild("Count").GetComponent<UILabel>().text = user.player_level.ToString();
		}

		// Runs after every row is parented, so the grid lays out the full list and the scroll view
		// starts at its top.
		grid.GetComponent<UIGrid>().Reposition();
		scrollView.ResetPosition();
	}

	void ClickClose(GameObject go)
	{
		// Closing is refused while either dialog runs, so the panel is not destroyed beneath it.
		if (isNowRequestFriend || isNowSendMessage)
		{
			return;
		}
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		Destroy(gameObject);
	}
}
