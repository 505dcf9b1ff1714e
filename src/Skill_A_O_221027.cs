/*
 * Fires a single shot for the Skill_A_221027 strike. Start shifts the shot sideways by the
 * target's team, reparents it to the UI root, and fades the sprite in over 0.1 s while rotating it
 * toward the target plus a random offset. It then tweens there in 0.3 s. On arrival it hides the
 * sprite, shows the explosion and reports the hit, then destroys itself once the explosion is gone
 * or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Model;
using State;

public class Skill_A_O_221027 : MonoBehaviour
{
	public AttackObjectInfo attackObjectInfo { get; set; }

	Transform tranUIRoot;
	UISprite sprBullet;
	GameObject goExplo;

	void Awake()
	{
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		sprBullet = transform.FindChild("Sub1").GetComponent<UISprite>();
		goExplo = transform.FindChild("Sub2").gameObject;
		sprBullet.alpha = 0;
		goExplo.SetActive(false);
		transform.localPosition += Vector3.up * 350;
	}

	// Use this for initialization
	IEnumerator Start()
	{
		while(attackObjectInfo == null)
		{
			yield return null;
		}

		if(attackObjectInfo.go_Target == null)
		{
			Destroy(gameObject);
			yield break;
		}

		// A P2 target shifts the start 300 units left in local space; any other team shifts it 300
		// units right.
		if(attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().unitTeam == UNIT_TEAM.P2)
		{
			transform.localPosition += Vector3.left * 300;
		}
		else
		{
			transform.localPosition += Vector3.right * 300;
		}

		transform.parent = tranUIRoot;

		HOTween.To(sprBullet, 0.1f, new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.Linear));
		
		Vector3 rndPos = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.2f, 0.2f), 0);
		Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;

		attackObjectInfo.tfAttackRandPos = rndPos;

		sprBullet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Common.ContAngle2(gameObject.transform.position, targetPos)));
		Tweener tweener = HOTween.To(transform, 0.3f, new TweenParms().Prop("position", targetPos).Ease(EaseType.Linear));
		while(!tweener.isComplete)
			yield return null;

		sprBullet.alpha = 0;
		goExplo.SetActive(true);
		
		if(attackObjectInfo.go_Target != null)
		{		
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}

		while(goExplo != null)
		{
			if(BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
				break;
			yield return null;
		}
		
		Destroy(gameObject);
	}
}
