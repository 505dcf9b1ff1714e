using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using State;

/// <summary>
/// The battle scene's background and board: the UIRoot, the six places of each team
/// (p1_Position and p2_Position, indexed by UNIT_POSITION: front line L1_1..L1_3, then back line
/// L2_1..L2_3), the helper's label, the skill tooltip, and the background effects (normal, raid
/// boss, and the scroll between fields). A place missing from the scene is made at its default
/// spot.
/// </summary>
public class BattleBgManager : MonoBehaviour
{
	private const int UNIT_COUNT = 6;
	private const float FRONT_LINE_X = 330f;
	private const float BACK_LINE_X = 190f;
	private const float LANE_Y = 150f;

	public GameObject uiRoot { get; set; }
	public GameObject[] p1_Position { get; set; }
	public GameObject[] p2_Position { get; set; }

	/// <summary>Label over the helper's card, moved onto it when the team is placed.</summary>
	public UILabel friendLabel { get; set; }

	public GameObject normalBackgroundEffect { get; set; }
	public GameObject goBattleTooltip { get; set; }

	private GameObject raidBossBackgroundEffect;
	private GameObject moveFieldEffect;
	private Transform background;
	private Vector3 backgroundOrigin;

	private void Awake()
	{
		Transform root = transform.parent != null ? transform.parent.FindChild("UIRoot") : null;
		uiRoot = root != null ? root.gameObject : GameObject.Find("UIRoot");

		Transform anchorLeft = FindOrCreate(uiRoot.transform, "AnchorLeft");
		Transform anchorRight = FindOrCreate(uiRoot.transform, "AnchorRight");
		Transform anchorCenter = FindOrCreate(uiRoot.transform, "AnchorCenter");

		p1_Position = MakePositions(FindOrCreate(anchorLeft, "P1_Position"), "Position_p1_", 1f);
		p2_Position = MakePositions(FindOrCreate(anchorRight, "P2_Position"), "Position_p2_", -1f);

		Transform label = anchorLeft.FindChild("FriendLabel");
		if (label == null)
		{
			GameObject goLabel = NGUITools.AddChild(anchorLeft.gameObject);
			goLabel.name = "FriendLabel";
			friendLabel = goLabel.AddComponent<UILabel>();
			friendLabel.text = "Friend";
			goLabel.transform.localPosition = new Vector3(0f, 70f, 0f);
		}
		else
		{
			friendLabel = label.GetComponent<UILabel>();
		}
		// Only a battle with a helper card shows the label.
		friendLabel.gameObject.SetActive(BattleDataManager.Ins.friendCard != null);

		background = FindOrCreate(anchorCenter, "SprBattleBackGround");
		backgroundOrigin = background.localPosition;

		normalBackgroundEffect = FindOrCreate(anchorCenter, "NormalBackgroundEffect").gameObject;
		raidBossBackgroundEffect = FindOrCreate(anchorCenter, "RaidBossBackgroundEffect").gameObject;
		moveFieldEffect = FindOrCreate(anchorCenter, "MoveFieldEffect").gameObject;
		raidBossBackgroundEffect.SetActive(false);
		moveFieldEffect.SetActive(false);
		normalBackgroundEffect.SetActive(!(BattleDataManager.Ins.battleType == BATTLE_TYPE.RAID
		                                   && BattleDataManager.Ins.raidAreaType != RAID_AREA_TYPE.NORMAL));

		goBattleTooltip = FindOrCreate(FindOrCreate(uiRoot.transform, "AnchorTop"), "BattleTooltip").gameObject;
		UIPanel tooltipPanel = goBattleTooltip.GetComponent<UIPanel>();
		if (tooltipPanel == null)
		{
			tooltipPanel = goBattleTooltip.AddComponent<UIPanel>();
		}
		tooltipPanel.alpha = 0f;
		for (int i = 1; i <= 2; i++)
		{
			Transform tooltipLabel = FindOrCreate(goBattleTooltip.transform, "Label" + i);
			if (tooltipLabel.GetComponent<UILabel>() == null)
			{
				tooltipLabel.gameObject.AddComponent<UILabel>();
			}
		}
	}

	private static Transform FindOrCreate(Transform parent, string name)
	{
		Transform child = parent.FindChild(name);
		if (child == null)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			child = go.transform;
		}
		return child;
	}

	/// <summary>
	/// The six places of a team under holder; side is 1 for the left team and -1 for the right,
	/// whose front line faces the other way.
	/// </summary>
	private static GameObject[] MakePositions(Transform holder, string prefix, float side)
	{
		GameObject[] positions = new GameObject[UNIT_COUNT];
		for (int i = 0; i < UNIT_COUNT; i++)
		{
			Transform place = holder.FindChild(prefix + (i + 1));
			if (place == null)
			{
				place = FindOrCreate(holder, prefix + (i + 1));
				float x = (i < 3 ? FRONT_LINE_X : BACK_LINE_X) * side;
				float y = LANE_Y - (i % 3) * LANE_Y;
				place.localPosition = new Vector3(x, y, 0f);
			}
			positions[i] = place.gameObject;
		}
		return positions;
	}

	/// <summary>
	/// The raid boss has appeared: its background effect replaces the normal one.
	/// </summary>
	public void SetRaidBossBgEffect()
	{
		normalBackgroundEffect.SetActive(false);
		raidBossBackgroundEffect.SetActive(true);
	}

	public void SetRaidBossBgEffectOff()
	{
		raidBossBackgroundEffect.SetActive(false);
	}

	/// <summary>
	/// true: the background starts scrolling on as the team marches to the next field;
	/// false: it settles back, and the coroutine ends when it has.
	/// </summary>
	public IEnumerator SetMoveNextFieldEffect(bool isMove)
	{
		if (isMove)
		{
			moveFieldEffect.SetActive(true);
			HOTween.To(background, 1.0f, new TweenParms().Prop("localPosition", backgroundOrigin + Vector3.left * 60f).Ease(EaseType.EaseOutQuad));
			yield return new WaitForSeconds(0.2f);
		}
		else
		{
			Tweener tweener = HOTween.To(background, 0.5f, new TweenParms().Prop("localPosition", backgroundOrigin).Ease(EaseType.EaseOutQuad));
			// A tween killed on the way never completes, so the wait also ends with its time.
			float waitTime = 0f;
			while (!tweener.isComplete && waitTime < 0.5f)
			{
				waitTime += Time.deltaTime;
				yield return null;
			}
			background.localPosition = backgroundOrigin;
			moveFieldEffect.SetActive(false);
		}
	}
}
