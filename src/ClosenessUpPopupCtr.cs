/*
 * A caller creates the popup, fills friendInfoFromFriendScene and isFriendTap, then sets isReady;
 * Start checks once a frame until then, so everything set after Awake is in place before the card,
 * nickname, player level and step are drawn. Without isFriendTap or the friend data, only the
 * sound plays and the labels stay as the prefab left them.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// Popup shown when a friend's closeness reaches a new friendship step (10, 40, 70, 100): the
/// friend's leader card, name, rank and the step reached. It waits until the caller has set the
/// friend (isReady), and a tap closes it.
/// </summary>
public class ClosenessUpPopupCtr : MonoBehaviour
{
	public bool isFriendTap { get; set; }
	public bool isReady { get; set; }
	public Model.Data_friendList friendInfoFromFriendScene { get; set; }

	private GameObject goIdentificationCard;
	private UILabel nameLabel;
	private UILabel levelLabel;
	private UISprite closenessSprite;
	private UILabel closenessLabel;

	void Awake()
	{
		goIdentificationCard = transform.FindChild("IdentificationCard").FindChild("pf_CardMini").gameObject;
		nameLabel = transform.FindChild("RankAndNickName").FindChild("NickNameLabel").GetComponent<UILabel>();
		levelLabel = transform.FindChild("RankAndNickName").FindChild("RankLabel").FindChild("Count").GetComponent<UILabel>();
		closenessSprite = transform.FindChild("Closeness").FindChild("ClosenessSprite").GetComponent<UISprite>();
		closenessLabel = transform.FindChild("Closeness").FindChild("Label").GetComponent<UILabel>();
		UIEventListener.Get(gameObject).onClick = ClickClose;
	}

	IEnumerator Start()
	{
		while (!isReady)
		{
			yield return null;
		}

		if (isFriendTap && friendInfoFromFriendScene != null)
		{
			// SingleOrDefault gives null when no reference card has the friend's delegatecard id,
			// and throws if two cards share that id; a null card is passed on to
			// UpdateCardInfoforRefCard unchanged.
			Model.ref_card refCard = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == friendInfoFromFriendScene.delegatecard).SingleOrDefault();
			goIdentificationCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(refCard, friendInfoFromFriendScene.card_level);
			nameLabel.text = friendInfoFromFriendScene.nick_name;
			levelLabel.text = friendInfoFromFriendScene.player_level.ToString();
			SetStep(friendInfoFromFriendScene.closeness);
		}

		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
	}

	private void SetStep(int closeness)
	{
		// The checks run from the highest threshold down, so each closeness falls in exactly one
		// band: 70 gives step 4, 69 gives step 3, and anything below 10, negative values included,
		// gives step 1.
		if (closeness >= 100)
		{
			closenessSprite.spriteName = "friendship_step_5";
			closenessLabel.text = "영혼의 친구";
		}
		else if (closeness >= 70)
		{
			closenessSprite.spriteName = "friendship_step_4";
			closenessLabel.text = "믿는 사이";
		}
		else if (closeness >= 40)
		{
			closenessSprite.spriteName = "friendship_step_3";
			closenessLabel.text = "좋은 사이";
		}
		else if (closeness >= 10)
		{
			closenessSprite.spriteName = "friendship_step_2";
			closenessLabel.text = "괜찮은 사이";
		}
		else
		{
			closenessSprite.spriteName = "friendship_step_1";
			closenessLabel.text = "처음 만남";
		}
	}

	void ClickClose(GameObject go)
	{
		// Disabling the collider stops a second tap from reaching ClickClose before the destroy
		// takes effect at the end of the frame.
		go.GetComponent<BoxCollider>().enabled = false;
		Destroy(gameObject);
	}
}
