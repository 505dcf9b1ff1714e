/*
 * Moves onto the target over 0.3 seconds, reveals Blade, and 0.2 seconds later reveals Explo and
 * reports the hit to the target's BattleUnitCtr. It then destroys itself once Explo is gone and
 * either Blade has no children left or the battle leaves GAMEPLAY.
 */
using System.Collections;
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_O_221073 : MonoBehaviour
{
	public Model.AttackObjectInfo attackObjectInfo { get; set; }

	private Transform tranUIRoot;
	private GameObject goExplo;
	private GameObject goBlade;

	void Awake()
	{
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		goExplo = transform.FindChild("Explo").gameObject;
		goBlade = transform.FindChild("Blade").gameObject;

		goExplo.SetActive(false);
		goBlade.SetActive(false);
	}

	/// <summary>
	/// Awake hides both children so nothing shows before this coroutine runs, and the coroutine
	/// polls each frame until attackObjectInfo is assigned.
	/// </summary>
	IEnumerator Start()
	{
		while (attackObjectInfo == null) yield return null;
		if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
		{
			Destroy(gameObject); yield break;
		}

		transform.parent = tranUIRoot;

		TweenParms parms = new TweenParms().Prop("position", attackObjectInfo.go_Target.transform.position)
		.Ease(EaseType.Linear);
		Tweener tweener = HOTween.To(transform, 0.3f, parms);
		while (!tweener.isComplete) yield return null;

		goBlade.SetActive(true);
		yield return new WaitForSeconds(0.2f);

		goExplo.SetActive(true);

		if (attackObjectInfo.go_Target != null)
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);

		while (goExplo != null) yield return null;

		while (true)
		{
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) break;
			if (goBlade.transform.childCount == 0) break;
			yield return null;
		}

		Destroy(gameObject);
	}
}
