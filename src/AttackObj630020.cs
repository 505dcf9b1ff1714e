/*
 * Lobs a bullet at the target. The object moves in a straight line to the target in endAniTime
 * seconds. Meanwhile the Bullet child rises 250 units locally and falls back, which draws an arc.
 * When the straight tween ends, the bullet is hidden, the hit is reported and the code waits for
 * the explosion. Everything is then reset under the attacker.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class AttackObj630020 : MonoBehaviour {
	
	Transform tranUIRoot;
	GameObject goBullet;
	GameObject goExplo;
	
	void Awake()
	{
		tranUIRoot = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;		
		goBullet = transform.FindChild("Bullet").gameObject;
		goExplo = transform.FindChild("Explo").gameObject;		
		goBullet.SetActive(false);
	}
	
	public Model.AttackObjectInfo aoi { get; set; }
	
	/// <summary>
	/// Kept at 1 so that the two 0.5 s halves of the arc finish together with the straight tween.
	/// </summary>
	const float endAniTime = 1;
	
	IEnumerator Start()
	{
		while( aoi == null ) { yield return null; }
		
		transform.parent = tranUIRoot;
		
		TweenParms parm1 = new TweenParms();
		TweenParms parm2 = new TweenParms();
		TweenParms parm3 = new TweenParms();
		parm1.Prop("position", aoi.go_Target.transform.position);
		parm1.Ease(EaseType.Linear);
		Tweener tr1 = HOTween.To(transform, endAniTime, parm1);
		
		parm2.Prop("localPosition", Vector3.up * 250.0f);
		parm2.Ease(EaseType.EaseOutCubic);
		
		parm3.Prop("localPosition", Vector3.zero);
		parm3.Ease(EaseType.EaseInCubic);
		
		Sequence seq = new Sequence();
		seq.Append(HOTween.To(goBullet.transform, 0.5f, parm2));
		seq.Append(HOTween.To(goBullet.transform, 0.5f, parm3));
		seq.Play();
		goBullet.SetActive(true);
		
		while( !tr1.isComplete )
		{
			yield return null;
		}
		
		goBullet.SetActive(false);
		
		aoi.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived(aoi);
		goExplo.particleSystem.Play();
		
		while( goExplo.particleSystem.isPlaying )
		{
			yield return null;
		}
		
		this.gameObject.SetActive(false);
		transform.parent = aoi.go_Attacker.transform;
		transform.position = aoi.go_Attacker.transform.position;
		// The bullet is recentred and reactivated so that its arc offset does not stay on the
		// object.
		goBullet.transform.localPosition = Vector3.zero;
		goBullet.SetActive(true);
		
		Destroy(this);
	}
}
