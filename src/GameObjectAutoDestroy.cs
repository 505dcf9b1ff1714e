/*
 * Destroys its own GameObject once DestroyTime, run as a coroutine, has waited the given seconds.
 */
using UnityEngine;
using System.Collections;

public class GameObjectAutoDestroy : MonoBehaviour
{
	public IEnumerator DestroyTime(float time)
	{
		yield return new WaitForSeconds(time);
		
		Destroy(gameObject);
	}
}
