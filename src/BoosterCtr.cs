using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using State;

/// <summary>
/// The booster panel (bottom left). Its gauge (BattleDataManager.currentBoosterGuage out of
/// totalBoosterGuage) fills while the battle plays; a full gauge lets the player press the
/// booster, and while it drains the P1 reload gauges run three times as fast
/// (BattleUnitBottomInfoCtr) and each P1 unit shows its booster effect. The panel slides in when a
/// field starts (SetPosition) and out when it ends (RePosition).
/// </summary>
public class BoosterCtr : MonoBehaviour
{
	private const float BOOSTER_GAUGE_MAX = 100f;
	private const float FILL_TIME = 20f;
	private const float BOOST_TIME = 5f;
	private const float HIDE_OFFSET = 200f;

	private UISlider gauge;
	private GameObject goButton;
	private Vector3 originPosition;
	private List<GameObject> boosterEffects = new List<GameObject>();

	private void Awake()
	{
		gauge = FindOrCreate("BoosterGauge").GetComponent<UISlider>();
		if (gauge == null)
		{
			gauge = FindOrCreate("BoosterGauge").gameObject.AddComponent<UISlider>();
		}
		goButton = FindOrCreate("BtnBooster").gameObject;
		UIEventListener.Get(goButton).onClick = OnClickBooster;

		originPosition = transform.localPosition;
		transform.localPosition = originPosition + Vector3.down * HIDE_OFFSET;
	}

	private Transform FindOrCreate(string name)
	{
		Transform child = transform.FindChild(name);
		if (child == null)
		{
			GameObject go = NGUITools.AddChild(gameObject);
			go.name = name;
			child = go.transform;
		}
		return child;
	}

	private void Start()
	{
		if (BattleDataManager.Ins.totalBoosterGuage <= 0f)
		{
			BattleDataManager.Ins.totalBoosterGuage = BOOSTER_GAUGE_MAX;
		}
	}

	private void Update()
	{
		BattleDataManager data = BattleDataManager.Ins;
		if (data.totalBoosterGuage <= 0f)
		{
			data.totalBoosterGuage = BOOSTER_GAUGE_MAX;
		}
		if (data.battleState == BATTLE_STATE.GAMEPLAY && data.battleTimeState != BATTLE_TIME_STATE.PAUSE)
		{
			if (data.isPressBooster)
			{
				data.currentBoosterGuage -= Time.deltaTime * data.totalBoosterGuage / BOOST_TIME;
				if (data.currentBoosterGuage <= 0f)
				{
					data.currentBoosterGuage = 0f;
					EndBoost();
				}
			}
			else
			{
				data.currentBoosterGuage = Mathf.Min(data.totalBoosterGuage, data.currentBoosterGuage + Time.deltaTime * data.totalBoosterGuage / FILL_TIME);
			}
		}
		gauge.value = data.currentBoosterGuage / data.totalBoosterGuage;
	}

	private void OnClickBooster(GameObject go)
	{
		BattleDataManager data = BattleDataManager.Ins;
		if (data.isPressBooster || data.battleState != BATTLE_STATE.GAMEPLAY || data.currentBoosterGuage < data.totalBoosterGuage)
		{
			return;
		}
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		data.isPressBooster = true;
		SetEffectsActive(true);
	}

	private void EndBoost()
	{
		BattleDataManager.Ins.isPressBooster = false;
		SetEffectsActive(false);
	}

	private void SetEffectsActive(bool isActive)
	{
		boosterEffects.RemoveAll(r => r == null);
		for (int i = 0; i < boosterEffects.Count; i++)
		{
			BattleUnitCtr buc = boosterEffects[i].transform.parent != null ? boosterEffects[i].transform.parent.GetComponent<BattleUnitCtr>() : null;
			boosterEffects[i].SetActive(isActive && (buc == null || buc.unitLife != UNIT_LIFE.DEAD));
		}
	}

	/// <summary>
	/// Gives a P1 unit its booster effect, shown while the booster runs.
	/// </summary>
	public void SetPlayerBoosterEffect(GameObject goUnit)
	{
		Object prefab = Resources.Load("Prefabs/Battle/PF_BoosterEffect");
		GameObject goEffect = prefab != null ? Instantiate(prefab) as GameObject : new GameObject();
		goEffect.name = "BoosterEffect";
		goEffect.transform.parent = goUnit.transform;
		goEffect.transform.localPosition = Vector3.zero;
		goEffect.transform.localScale = Vector3.one;
		goEffect.SetActive(BattleDataManager.Ins.isPressBooster);
		boosterEffects.Add(goEffect);
	}

	public void AllDestroyBoosterEffect()
	{
		for (int i = 0; i < boosterEffects.Count; i++)
		{
			if (boosterEffects[i] != null)
			{
				Destroy(boosterEffects[i]);
			}
		}
		boosterEffects.Clear();
	}

	/// <summary>
	/// A field starts: the panel slides in.
	/// </summary>
	public void SetPosition()
	{
		HOTween.To(transform, 0.3f, new TweenParms().Prop("localPosition", originPosition).Ease(EaseType.EaseOutQuad));
	}

	/// <summary>
	/// A field ends: a running boost stops and the panel slides out.
	/// </summary>
	public void RePosition()
	{
		if (BattleDataManager.Ins.isPressBooster)
		{
			EndBoost();
		}
		HOTween.To(transform, 0.3f, new TweenParms().Prop("localPosition", originPosition + Vector3.down * HIDE_OFFSET).Ease(EaseType.EaseInQuad));
	}
}
