using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Removes its whole GameObject pfLifeTime seconds after Start; the delay uses scaled game time.
/// </summary>
public class PrefabLifeTime : MonoBehaviour {

	// Use this for initialization
	public float pfLifeTime=3.0f; //Tweek this value based on Prefab life time.
	void Start () { 
		StartCoroutine(TimeToDestroy());
	}

	//Destory Prefabs After pfLifeTime
	IEnumerator TimeToDestroy()
	{
		// Paused when timeScale is zero; stopped if this object is disabled first.
		yield return new WaitForSeconds (pfLifeTime);
		Destroy (this.gameObject);  
	}

}
