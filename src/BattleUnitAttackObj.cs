/*
 * A coroutine flies one projectile from attacker to target and then puts it back. It waits a
 * frame, fades in and sizes the bullet sprite, detaches from its parent and moves to the target's
 * position plus a random offset. It then fades out, reports the hit to the target's BattleUnitCtr,
 * plays the explosion and waits for it to end. Finally it hides the object, reparents it under the
 * attacker at the attacker's position, and removes only this component. The shot image id in aoi
 * selects size, travel style and timing, and ids 630008 and 630010 use a charge-up effect with a
 * stretched root scale.
 */
using UnityEngine;
using System.Collections;

using Holoville.HOTween;
using Holoville.HOTween.Path;

public class BattleUnitAttackObj : MonoBehaviour 
{
	/// <summary>
	/// Read by both Start and Update, so it must be assigned before this component's first Update
	/// runs.
	/// </summary>
	public Model.AttackObjectInfo aoi { get; set; }
	
	/// <summary>
	/// Kept inactive until impact; for ids 630008 and 630010 it is moved under UIRoot for playback
	/// and returned here afterwards.
	/// </summary>
	private GameObject goExplo = null;
	private GameObject goSprBullet = null;
	/// <summary>
	/// Looked up only for ids 630008 and 630010; stays null for every other id.
	/// </summary>
	private GameObject goBeforeBullet = null;
	
	/// <summary>
	/// World-space destination computed once in Start and also read by Update to aim id 630009.
	/// </summary>
	private Vector3 targetPos = Vector3.zero;

	void Awake() 
	{
		goSprBullet =transform.FindChild("SprBullet").gameObject;
		goExplo = transform.FindChild("Explo").gameObject;
		// Hidden so the explosion appears only after the bullet arrives.
		goExplo.SetActive(false);
	}
	
	private IEnumerator Start() {
		// The first yield defers all setup to the next frame.
		yield return null;

		if (aoi.shot_image_id == 630008 || aoi.shot_image_id == 630010)
		{
			goBeforeBullet = transform.FindChild("BeforeBullet").gameObject;
			goSprBullet.SetActive(false);
			goBeforeBullet.SetActive(false);
		}

		// The sprite starts invisible at zero scale; the 0.01 s tweens below pop it to full alpha
		// and to its per-id size.
		UISprite sprBullet = goSprBullet.GetComponent<UISprite>();
		sprBullet.alpha = 0.0f;
		goSprBullet.transform.localScale = Vector3.zero;

		while (aoi == null)
		{
			yield return null;
		}
		
		HOTween.To(sprBullet, 0.01f, new TweenParms().Prop("alpha", 1f));	

		float bulletSize = 0.0f;

		bool isRaidboss = false;
		if (aoi.go_Attacker.GetComponent<BattleUnitCtr>().unitType == State.UNIT_TYPE.RAID_BOSS)
		{
			isRaidboss = true;
		}

		// Ids 630001–630006 scale to 2 (2.5 for a raid-boss attacker), 630007 and 630009 to 1.4
		// (2.0 for a raid boss), 630008 and 630010 leave the scale untouched, and any other id
		// gets (2, 2, 1) whoever attacks.
		switch(aoi.shot_image_id) 
		{
			case 630001:
				if (isRaidboss)
				{
					bulletSize = 2.5f;
				}
				else
				{
					bulletSize = 2f;
				}
				HOTween.To (goSprBullet.transform, 0.01f, new TweenParms().Prop("localScale", Vector3.one * bulletSize));
				break;
			case 630002:
				if (isRaidboss)
				{
					bulletSize = 2.5f;
				}
				else
				{
					bulletSize = 2f;
				}
				HOTween.To (goSprBullet.transform, 0.01f, new TweenParms().Prop("localScale", Vector3.one * bulletSize));
				break;
			case 630003:
				if (isRaidboss)
				{
					bulletSize = 2.5f;
				}
				else
				{
					bulletSize = 2f;
				}
				HOTween.To (goSprBullet.transform, 0.01f, new TweenParms().Prop("localScale", Vector3.one * bulletSize));
				break;
			case 630004:
				if (isRaidboss)
				{
					bulletSize = 2.5f;
				}
				else
				{
					bulletSize = 2f;
				}
				HOTween.To (goSprBullet.transform, 0.01f, new TweenParms().Prop("localScale", Vector3.one * bulletSize));
				break;
			case 630005:
				if (isRaidboss)
				{
					bulletSize = 2.5f;
				}
				else
				{
					bulletSize = 2f;
				}
				HOTween.To (goSprBullet.transform, 0.01f, new TweenParms().Prop("localScale", Vector3.one * bulletSize));
				break;
			case 630006:
				if (isRaidboss)
				{
					bulletSize = 2.5f;
				}
				else
				{
					bulletSize = 2f;
				}
				HOTween.To (goSprBullet.transform, 0.01f, new TweenParms().Prop("localScale", Vector3.one * bulletSize));
				break;
			case 630007:
				if (isRaidboss)
				{
					bulletSize = 2.0f;
				}
				else
				{
					bulletSize = 1.4f;
				}
				HOTween.To (goSprBullet.transform, 0.01f, new TweenParms().Prop("localScale", Vector3.one * bulletSize));
				break;	
			case 630008:
				break;		
			case 630009:
				if (isRaidboss)
				{
					bulletSize = 2.0f;
				}
				else
				{
					bulletSize = 1.4f;
				}
				HOTween.To (goSprBullet.transform, 0.01f, new TweenParms().Prop("localScale", Vector3.one * bulletSize));
				break;		
			case 630010:
				break;
			default : 
				HOTween.To (goSprBullet.transform, 0.01f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 1f)));	
				break;
		}	
		
		// Detaching stops the bullet from following the attacker while it flies; it is reattached
		// under the attacker at the end.
		transform.parent = null;
		// Copying the components snapshots the target's position now, so later target movement
		// does not redirect the shot; target (1, 2, 0) with offset (0.1, -0.2, 0) gives (1.1, 1.8,
		// 0).
		targetPos = new Vector3(aoi.go_Target.transform.position.x, aoi.go_Target.transform.position.y, aoi.go_Target.transform.position.z) + aoi.tfAttackRandPos;

		// Charge-up path: the before-bullet particles play to completion, the sprite shows under a
		// thin stretched root scale for 0.5 s, the width narrows over 0.3 s, then the root jumps
		// to the target.
		if(aoi.shot_image_id == 630008 || aoi.shot_image_id == 630010) 
		{
			goBeforeBullet.SetActive(true);
			goBeforeBullet.particleSystem.Play();

			while (goBeforeBullet.particleSystem.isPlaying)
			{
				yield return null;
			}

			goSprBullet.SetActive(true);
			gameObject.transform.localScale = new Vector2 (0.001f, 0.008f);

			yield return new WaitForSeconds(0.5f);

			HOTween.To (transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(0.0002f, 0.008f, 1)));
			yield return new WaitForSeconds(0.3f);
			// The root was detached, so its local position here is a world position.
			goSprBullet.transform.parent.localPosition = targetPos;
			goSprBullet.transform.parent.transform.localScale = new Vector2 (0.0010f, 0.00227f);
		}
		else if(aoi.shot_image_id == 630009)
		{
			// Enables the fire and smoke emitters, then follows an HOPath curve whose second point
			// becomes the target, over 0.8 s with ease-in, while Update turns the object toward
			// targetPos.
			transform.FindChild("SprBullet").FindChild("Fire1").FindChild("InnerCore").GetComponent<ParticleEmitter>().emit = true;
			transform.FindChild("SprBullet").FindChild("Fire1").FindChild("smoke").GetComponent<ParticleEmitter>().emit = true;

			HOTween.Init(true, true, true);
			gameObject.AddComponent<HOPath>();
			gameObject.transform.GetComponent<HOPath>().Points[1] = targetPos;
			HOTween.To(gameObject.transform, 0.8f, new TweenParms().Prop("position", gameObject.transform.GetComponent<HOPath>().MakePlugVector3Path(), true).Loops(1, LoopType.Restart).Ease(EaseType.EaseInQuad));
			
			yield return new WaitForSeconds(0.8f);
		}
		else if(aoi.shot_image_id == 630001)
		{
			// The linear flights differ only in duration: 0.24 s for 630001, 0.36 s for 630007 and
			// 0.3 s for every other id, each waiting frame by frame for completion.
			Tweener tweener = HOTween.To (gameObject.transform, 0.24f, new TweenParms().Prop("position", targetPos).Ease(EaseType.Linear));

			while(!tweener.isComplete)
			{
				yield return null;
			}
		}
		else if(aoi.shot_image_id == 630007)
		{
			Tweener tweener = HOTween.To (gameObject.transform, 0.36f, new TweenParms().Prop("position", targetPos).Ease(EaseType.Linear));

			while(!tweener.isComplete)
			{
				yield return null;
			}
		}
		else
		{
			Tweener tweener = HOTween.To (gameObject.transform, 0.3f, new TweenParms().Prop("position", targetPos).Ease(EaseType.Linear));

			while(!tweener.isComplete)
			{
				yield return null;
			}
		}
		
		if(aoi.shot_image_id == 630009)
		{	
			// Id 630009 stops its emitters and hides the sprite before the shared fade below.
			transform.FindChild("SprBullet").FindChild("Fire1").FindChild("InnerCore").GetComponent<ParticleEmitter>().emit = false;
			transform.FindChild("SprBullet").FindChild("Fire1").FindChild("smoke").GetComponent<ParticleEmitter>().emit = false;

			Tweener tweener = HOTween.To(sprBullet, 0.001f, new TweenParms().Prop("alpha", 0f));	

			while(!tweener.isComplete)
			{
				yield return null;
			}
		}
		
		// Waiting for this near-instant fade ensures the sprite is invisible before the hit is
		// reported.
		Tweener tweener2 = HOTween.To(sprBullet, 0.001f, new TweenParms().Prop("alpha", 0f));	

		while(!tweener2.isComplete)
		{
			yield return null;
		}

		// The hit is reported before the explosion plays, so the target's handling does not wait
		// for the effect.
		aoi.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(aoi);

		if(aoi.shot_image_id == 630008 || aoi.shot_image_id == 630010) 
		{
			// Moving under UIRoot with unit scale keeps the explosion from being shrunk by the
			// root's tiny stretched scale.
			goExplo.transform.parent = GameObject.Find("UIRoot").transform;
			goExplo.transform.localScale = Vector3.one;
		}
		
		if (aoi.go_Attacker.GetComponent<BattleUnitCtr>().unitType == State.UNIT_TYPE.RAID_BOSS)
		{
			// Sizes are doubled for a raid-boss attacker and halved again after playback, because
			// goExplo stays on this GameObject after this component is destroyed.
			goExplo.GetComponent<HTSpriteSheet>().sizeEnd *= 2.0f;
			goExplo.GetComponent<HTSpriteSheet>().sizeStart *= 2.0f;
		}
			
		goExplo.SetActive(true);
		goExplo.particleSystem.Play();
		
		switch(aoi.shot_image_id)
		{
			case 630007:
				StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_ARMS_940101));
				break;	
		}
		
		// Cleanup waits until the explosion particles finish.
		while(goExplo.particleSystem.isPlaying)
		{
			yield return null;
		}
		
		if (isRaidboss)
		{
			goExplo.GetComponent<HTSpriteSheet>().sizeEnd /= 2.0f;
			goExplo.GetComponent<HTSpriteSheet>().sizeStart /= 2.0f;
		}

		// Hiding and reparenting under the attacker returns the object to where it started;
		// Destroy(this) removes only this script, leaving the GameObject and its children.
		gameObject.SetActive(false);
		
		transform.parent = aoi.go_Attacker.transform;
		transform.position = aoi.go_Attacker.transform.position;
		
		if(aoi.shot_image_id == 630008 || aoi.shot_image_id == 630010) 
		{
			// Reverses the UIRoot move so the explosion sits at this object's origin again.
			goExplo.transform.parent = transform;
			goExplo.transform.localPosition = Vector3.zero;
		}
		
		Destroy(this);
	}

	/// <summary>
	/// Sets the z rotation each frame to what Common.ContAngle2 returns for the current position
	/// and targetPos; only id 630009 uses it.
	/// </summary>
	void Update() 
	{
		if(aoi.shot_image_id == 630009) 
		{
			gameObject.transform.localRotation = Quaternion.Euler (new Vector3(0.0f, 0.0f, Common.ContAngle2(gameObject.transform.position, targetPos)));
		}
	}
}
