using UnityEngine;

/// <summary>
/// Lobby popup telling the player an operator can now be chosen or unlocked. Its go button moves
/// to the operator scene; its close button only closes it. The lobby opens it on return with the
/// operator-select scene type.
/// </summary>
public class OperatorMainScenePopup : MonoBehaviour
{
	csLoadMainPage loadMainPage;
	UIEventListener.VoidDelegate onClose;

	UILabel noticeLabel;
	GameObject goMoveButton;
	GameObject goCloseButton;

	void Awake()
	{
		noticeLabel = transform.FindChild("Notice").FindChild("Label").GetComponent<UILabel>();
		goMoveButton = transform.FindChild("Buttons").FindChild("MoveButton").gameObject;
		goCloseButton = transform.FindChild("Buttons").FindChild("CloseButton").gameObject;

		UIEventListener.Get(goMoveButton).onClick = ClickMoveButton;
		UIEventListener.Get(goCloseButton).onClick = ClickCloseButton;
	}

	/// <summary>
	/// aOnClose, when given, runs as the popup closes without moving.
	/// </summary>
	public void InitPanel(csLoadMainPage aLoadMainPage, UIEventListener.VoidDelegate aOnClose)
	{
		loadMainPage = aLoadMainPage;
		onClose = aOnClose;

		// Rank 50 opens the last operators; before that the rank 30 choice is offered.
		if (UserDataManager.Ins.userData.player_level >= 50)
		{
			noticeLabel.text = Message.Ins.OPERATOR_OPEN_NOTICE_LV_50;
		}
		else
		{
			noticeLabel.text = Message.Ins.OPERATOR_OPEN_NOTICE_LV_30;
		}

		// The select state is used once.
		CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.NONE;
	}

	void ClickMoveButton(GameObject go)
	{
		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		SceneManager.Ins.LoadScene("OperatorScene");
		Destroy(gameObject);
	}

	void ClickCloseButton(GameObject go)
	{
		go.collider.enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

		if (onClose != null)
		{
			onClose(go);
		}
		// The lobby greets the player once the popup is gone.
		loadMainPage.operatorMainSceneCtr.OperatorFirstComment();
		Destroy(gameObject);
	}
}
