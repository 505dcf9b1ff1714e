/*
 * Shows the result of a successful enhance. The caller passes the card before and after through
 * UpdateCardInfo, which fills the card and stat labels, stores the new card in CardDataManager and
 * fades out the white cover; meanwhile Start spins the card in and then shows the confirm button.
 * Confirm rereads the card from CardDataManager, gives it to the enhance panel with every material
 * slot emptied, refreshes the card list and destroys this panel.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using Holoville.HOTween;

/// <summary>
/// Success panel of the card enhancement: the enhanced card spins in, with its enhance count and
/// attack, defence and HP before and after. Confirm puts the enhanced card back on the enhance
/// screen as its base card with empty material slots.
/// </summary>
public class EnhanceSuccessCtr : MonoBehaviour
{
	private GameObject go_Card;
	private GameObject go_ConfirmButton;
	private GameObject go_WhiteBack;
	private UILabel label_Enhance;
	private UILabel label_Atk;
	private UILabel label_Def;
	private UILabel label_Hp;

	private Model.player_card _afterCardInfo;

	void Awake()
	{
		Transform tf = transform.FindChild("EnhanceSuccess");
		go_Card = tf.FindChild("_BaseCard").FindChild("pf_Card").gameObject;
		go_ConfirmButton = tf.FindChild("Bottom").FindChild("ConfirmButton").gameObject;
		UIEventListener.Get(go_ConfirmButton).onClick = ClickConfirmButton;
		go_WhiteBack = transform.FindChild("WhiteBack").gameObject;

		Transform stat = tf.FindChild("Bottom").FindChild("Stat");
		label_Enhance = stat.FindChild("Label_Enhance").GetComponent<UILabel>();
		label_Atk = stat.FindChild("Label_Atk").GetComponent<UILabel>();
		label_Def = stat.FindChild("Label_Def").GetComponent<UILabel>();
		label_Hp = stat.FindChild("Label_Hp").GetComponent<UILabel>();

		// The button stays hidden until Start scales it up, so it cannot be pressed while the card
		// is still spinning in.
		go_ConfirmButton.transform.localScale = Vector3.zero;
	}

	IEnumerator Start()
	{
		// These From tweens start the card at three full turns and zero size, and bring it to its
		// set pose over one second, the same length as the wait below.
		HOTween.From(go_Card.transform, 1, new TweenParms().Prop("localEulerAngles", Vector3.up * 1080).Ease(EaseType.Linear));
		HOTween.From(go_Card.transform, 1, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.Linear));

		yield return new WaitForSeconds(1);

		HOTween.To(go_ConfirmButton.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one));
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_ITEM_GET_960103));
	}

	public void UpdateCardInfo(Model.player_card beforeCardInfo, Model.player_card afterCardInfo)
	{
		_afterCardInfo = afterCardInfo;

		go_Card.AddComponent<CardFrontInfoCtr>().UpdateCardInfo(_afterCardInfo);
		CardDataManager.Ins.UpdateCardInfoData(_afterCardInfo);

		label_Enhance.text = "+" + beforeCardInfo.enhance_cnt + " > +" + afterCardInfo.enhance_cnt;
		label_Atk.text = beforeCardInfo.atk.ToString("N0") + " > [FFFE00]" + afterCardInfo.atk.ToString("N0");
		label_Def.text = beforeCardInfo.def.ToString("N0") + " > [FFFE00]" + afterCardInfo.def.ToString("N0");
		label_Hp.text = beforeCardInfo.hp.ToString("N0") + " > [FFFE00]" + afterCardInfo.hp.ToString("N0");

		// Five is the cap that EnhanceManager checks before enhancing, so this popup marks the
		// last possible enhance.
		if (afterCardInfo.enhance_cnt == 5)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.ENHANCE_FIVE_ENHANCE, null);
		}

		TweenAlpha.Begin(go_WhiteBack, 1, 0f);
	}

	private void ClickConfirmButton(GameObject go)
	{
		// The collider is turned off first so that a second tap cannot run the confirm again
		// before the panel is destroyed.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		// Single needs exactly one card with this uid in the list and throws otherwise. The row
		// from the list is what goes back to the enhance panel.
		Model.player_card enhancedBaseCardInfo = CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == _afterCardInfo.card_uid).Single();
		CardDeckDataManager.Ins.cardDeckManager.enhanceManager.UpdateBaseCardInfo(enhancedBaseCardInfo);
		CardDeckDataManager.Ins.cardDeckManager.enhanceManager.UpdateMaterialCardInfo(null, 0);

		CardDeckDataManager.Ins.cardDeckManager.cardDeckListManager.baseCardFromEnhance = enhancedBaseCardInfo;
		CardDeckDataManager.Ins.cardDeckManager.cardDeckListManager.UpdateCardList();

		OperatorDataManager.Ins.OperatorNoticePopup(null);

		Destroy(gameObject);
	}
}
