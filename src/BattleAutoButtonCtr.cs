using UnityEngine;

/// <summary>
/// The auto battle button (AnchorTopRight/Btn_Auto). A click turns auto skill casting
/// (BattleDataManager.battlePlayerAutoSkill) on or off and keeps the choice in the "autoBattle"
/// setting; the button's "AutoEffect" child runs while auto battle is on.
/// </summary>
public class BattleAutoButtonCtr : MonoBehaviour
{
	private GameObject goAutoEffect;
	private UISprite sprButton;

	private void Awake()
	{
		Transform effect = transform.FindChild("AutoEffect");
		goAutoEffect = effect != null ? effect.gameObject : null;
		sprButton = GetComponent<UISprite>();
		UIEventListener.Get(gameObject).onClick = OnClickAutoButton;
	}

	private void Start()
	{
		// No stored choice means auto battle, as the battle manager starts it.
		BattleDataManager.Ins.battlePlayerAutoSkill = PlayerPrefs.GetInt("autoBattle", 1) == 1;
		ShowState();
	}

	private void OnClickAutoButton(GameObject go)
	{
		if (BattleDataManager.Ins.battleType == State.BATTLE_TYPE.TUTORIAL_DEMO)
		{
			return;
		}
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		BattleDataManager.Ins.battlePlayerAutoSkill = !BattleDataManager.Ins.battlePlayerAutoSkill;
		PlayerPrefs.SetInt("autoBattle", BattleDataManager.Ins.battlePlayerAutoSkill ? 1 : 0);
		ShowState();
	}

	private void ShowState()
	{
		bool isAuto = BattleDataManager.Ins.battlePlayerAutoSkill;
		if (goAutoEffect != null)
		{
			goAutoEffect.SetActive(isAuto);
		}
		if (sprButton != null)
		{
			sprButton.color = isAuto ? Color.white : Color.gray;
		}
	}
}
