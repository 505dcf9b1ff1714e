/*
 * Flies a bullet sprite from where its spawner placed it to a randomly offset point on the target
 * over 0.28 s. It then hides the bullet, plays two explosions and reports the hit to the target's
 * BattleUnitCtr. It destroys itself when both particle systems stop or gameplay ends.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;

public class Skill_A_O_224011 : MonoBehaviour 
{
	public Model.AttackObjectInfo attackObjectInfo { get; set; }

	UISprite sprBullet;
	ParticleSystem parExplo1;
	ParticleSystem parExplo2;
	Transform tranUIRoot;

	void Awake()
	{
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		sprBullet = transform.FindChild ("Bullet").GetComponent<UISprite> ();
		parExplo1 = transform.FindChild ("Explo1").GetComponent<ParticleSystem> ();
		parExplo2 = transform.FindChild ("Explo2").GetComponent<ParticleSystem> ();
		
		// Stays invisible until Start has aimed the bullet.
		sprBullet.alpha = 0;
	}

	IEnumerator Start () 
	{
		while (attackObjectInfo == null) 
		{
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
			{
				Destroy(gameObject);
				yield break;
			}
			yield return null;
		}

		// Re-parents under the UI root so the flight does not follow the target the spawner
		// attached it to.
		transform.parent = tranUIRoot;

		// Offset of ±0.1 on x and ±0.2 on y in world units. It is stored in tfAttackRandPos so the
		// hit report carries the same offset.
		Vector3 rndPos = new Vector3 (Random.Range (-0.1f, 0.1f), Random.Range (-0.2f, 0.2f), 0);

		Vector3 targetPos = attackObjectInfo.go_Target.transform.position + rndPos;
		attackObjectInfo.tfAttackRandPos = rndPos;
		// Rotates only the bullet sprite to face the offset target point.
		sprBullet.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, Common.ContAngle (transform.position, targetPos)));
		sprBullet.alpha = 1;

		Tweener t = HOTween.To (transform, 0.28f, new TweenParms ().Prop ("position", targetPos).Ease (EaseType.Linear));

		while (!t.isComplete) 
			yield return null;

		sprBullet.alpha = 0;
		parExplo1.Emit (1);

		// Moves the second explosion by a random local offset of up to ±50 on x and ±20 on y. This
		// offset builds on its current position.
		parExplo2.transform.localPosition += new Vector3 (Random.Range (-50f, 50f), Random.Range (-20f, 20f), 0);
		parExplo2.Play ();

		if (attackObjectInfo.go_Target != null)
		{
			attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(attackObjectInfo);
		}

		while (parExplo1.isPlaying || parExplo2.isPlaying) 
		{
			if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
				break;
			yield return null;
		}
		
		Destroy (gameObject);
	}

}
