/*
 * Singleton that plays button-press feedback: each coroutine plays a SoundManager sound and/or
 * steps the object's scale with TweenScale. Callers must run the returned enumerators with
 * StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class EffectManager : MonoBehaviour
{
	private static EffectManager instance = null;
	public static EffectManager Ins
	{
		get
		{
			// The scene search runs only while nothing is cached.
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(EffectManager)) as EffectManager;
			}
			
			if(instance == null)
			{
				// With no instance in the scene, one is created on a new object.
				GameObject go = new GameObject("_EffectManager");
				instance = go.AddComponent<EffectManager>();
			}			
			return instance;
		}
	}
	
	void Awake()
	{
		// Keeps the cached instance alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}	
	
	//버튼 클릭 효과
	public IEnumerator ClickButton(GameObject go)
	{
		if(go == null) yield break;
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		// Squash to 0.9, overshoot to 1.05, settle at 1, each step 0.05 seconds.
		TweenScale.Begin(go, 0.05f, Vector3.one * 0.9f);
		yield return new WaitForSeconds(0.05f);
		
		TweenScale.Begin(go, 0.05f, Vector3.one * 1.05f);
		yield return new WaitForSeconds(0.05f);
		
		TweenScale.Begin(go, 0.05f, Vector3.one * 1f);
		yield return new WaitForSeconds(0.05f);
	}	
	
	//버튼 클릭 효과
	public IEnumerator ClickCancelButton(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		
		TweenScale.Begin(go, 0.05f, Vector3.one * 0.9f);
		yield return new WaitForSeconds(0.05f);
		
		TweenScale.Begin(go, 0.05f, Vector3.one * 1.05f);
		yield return new WaitForSeconds(0.05f);
		
		TweenScale.Begin(go, 0.05f, Vector3.one);
	}	
	
	//버튼 아웃포커스 효과. 지역 선택 등
	public IEnumerator ClickAreaButtonEffect(GameObject go)
	{
		Vector3 originScale = go.transform.localScale;
		
		TweenScale ts = TweenScale.Begin(go, 0.05f, new Vector3(go.transform.localScale.x * 1.15f, go.transform.localScale.y * 1.15f, go.transform.localScale.z));
		// Polls until the 1.15 grow tween disables itself, then restores the saved scale.
		while(ts.enabled)
		{
			yield return null;
		}
		
		TweenScale.Begin(go, 0.05f, new Vector3(originScale.x, originScale.y, originScale.z));
	}
}
