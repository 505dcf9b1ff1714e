using UnityEngine;
using System.Collections;

/// <summary>
/// The friend scene: its tabs (friends, requests received, requests sent, finding friends,
/// messages), one shown at a time, and the panel the tabs' dialogs open in. Registers itself as
/// FriendDataManager.friendManager, through which the tabs and dialogs reach each other.
/// </summary>
public class FriendManager : MonoBehaviour
{
	public GameObject goFriendList;
	public GameObject goReceiveRequest;
	public GameObject goSendRequest;
	public GameObject goFindFriend;
	public GameObject goMessage;
	public GameObject goDialoguePanel;

	private Transform tranUIRoot;
	private GameObject[] goTabs;
	private GameObject[] goTabButtons;

	void Awake()
	{
		tranUIRoot = GameObject.Find("UIRoot").transform;
		Transform anchorCenter = tranUIRoot.FindChild("AnchorCenter");

		// Panels the scene did not hand over are found by name.
		if (goFriendList == null) goFriendList = anchorCenter.FindChild("FriendList").gameObject;
		if (goReceiveRequest == null) goReceiveRequest = anchorCenter.FindChild("ReceiveRequest").gameObject;
		if (goSendRequest == null) goSendRequest = anchorCenter.FindChild("SendRequest").gameObject;
		if (goFindFriend == null) goFindFriend = anchorCenter.FindChild("FindFriend").gameObject;
		if (goMessage == null) goMessage = anchorCenter.FindChild("Message").gameObject;
		if (goDialoguePanel == null) goDialoguePanel = anchorCenter.FindChild("DialoguePanel").gameObject;

		// Registered first, so that the tabs added below find this manager in their Awake.
		FriendDataManager.Ins.friendManager = this;

		goFriendList.AddComponent<FriendListTab>();
		goReceiveRequest.AddComponent<ReceiveRequestTab>();
		goSendRequest.AddComponent<SendRequestTab>();
		goFindFriend.AddComponent<FindfriendTab>();
		goMessage.AddComponent<MessageTab>();

		goTabs = new GameObject[] { goFriendList, goReceiveRequest, goSendRequest, goFindFriend, goMessage };

		Transform tabButtons = anchorCenter.FindChild("TabButtons");
		goTabButtons = new GameObject[] {
			tabButtons.FindChild("FriendListButton").gameObject,
			tabButtons.FindChild("ReceiveRequestButton").gameObject,
			tabButtons.FindChild("SendRequestButton").gameObject,
			tabButtons.FindChild("FindFriendButton").gameObject,
			tabButtons.FindChild("MessageButton").gameObject };

		for (int i = 0; i < goTabButtons.Length; i++)
		{
			UIEventListener.Get(goTabButtons[i]).onClick = ClickTabButton;
		}

		goDialoguePanel.SetActive(false);
		ShowTab(0);
	}

	IEnumerator Start()
	{
		SceneManager.Ins.s_currentScene = "FriendScene";
		CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.FRIEND_SCENE;

		GameObject goTopInfo = Instantiate(PrefabManager.Ins.PF_TopInfo) as GameObject;
		goTopInfo.transform.parent = tranUIRoot.FindChild("AnchorTopLeft");
		goTopInfo.transform.localPosition = Vector3.zero;
		goTopInfo.transform.localScale = Vector3.one;
		goTopInfo.AddComponent<TopInfoCtr>();
		UIEventListener.Get(goTopInfo.transform.FindChild("BackButton").gameObject).onClick = ClickBackButton;

		yield return StartCoroutine(FriendDataManager.Ins.CountNotice());
		UpdateNoticeIcons();

		SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("AnchorCenter").gameObject);
		SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("AnchorTopLeft").gameObject);
		SceneManager.Ins.CompleteToLoadScene();
	}

	/// <summary>
	/// The pending requests and unread messages light the tabs' badges; the tabs call this again as
	/// they are handled.
	/// </summary>
	public void UpdateNoticeIcons()
	{
		SetNoticeIcon(goTabButtons[1], FriendDataManager.Ins.friendRequestCnt > 0);
		SetNoticeIcon(goTabButtons[4], FriendDataManager.Ins.unreadMessageCnt > 0);
	}

	private void SetNoticeIcon(GameObject aButton, bool aOn)
	{
		Transform icon = aButton.transform.FindChild("PF_NoticeIcon");
		if (icon != null)
		{
			icon.gameObject.SetActive(aOn);
		}
	}

	/// <summary>
	/// Shows tab aIndex (0 friends, 1 received, 2 sent, 3 find, 4 messages) and hides the others.
	/// </summary>
	private void ShowTab(int aIndex)
	{
		for (int i = 0; i < goTabs.Length; i++)
		{
			goTabs[i].SetActive(i == aIndex);
		}
	}

	private void ClickTabButton(GameObject go)
	{
		int index = System.Array.IndexOf(goTabButtons, go);
		if (index < 0)
		{
			return;
		}

		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		goDialoguePanel.SetActive(false);
		ShowTab(index);
	}

	private void ClickBackButton(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.FRIEND_SCENE;
		SceneManager.Ins.LoadScene("MainScene");
	}
}
