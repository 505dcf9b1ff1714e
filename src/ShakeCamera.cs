using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the battle's main camera (GameCamera/MainCamera) for hits and skills. The shake is an
/// offset added to the camera's position and taken off again each frame, so camera moves made
/// meanwhile (CameraLookAndScaleControll) are kept. A new shake replaces the running one.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
	private const float SHAKE_TIME = 0.3f;

	private Vector3 shakeOffset = Vector3.zero;
	private Coroutine shakeCoroutine = null;

	/// <summary>
	/// A short shake in every direction, amount being its largest offset in world units; it fades
	/// out over 0.3 s.
	/// </summary>
	public void DoShake(float amount)
	{
		StartShake(CoShake(amount, SHAKE_TIME, Vector3.one));
	}

	/// <summary>
	/// Skill 221017's row strike: a heavy shake that lasts most of a second.
	/// </summary>
	public void DoShakeFor221017()
	{
		StartShake(CoShake(0.05f, 0.8f, Vector3.one));
	}

	/// <summary>
	/// Skill 221007's shot: an up-and-down jolt.
	/// </summary>
	public void DoShakeFor221007()
	{
		StartShake(CoShake(0.03f, 0.4f, Vector3.up));
	}

	private void StartShake(IEnumerator shake)
	{
		if (shakeCoroutine != null)
		{
			StopCoroutine(shakeCoroutine);
		}
		ClearOffset();
		shakeCoroutine = StartCoroutine(shake);
	}

	/// <summary>
	/// Each frame a random offset within amount, limited to the axes in axis, shrinking to zero at
	/// the end of duration.
	/// </summary>
	private IEnumerator CoShake(float amount, float duration, Vector3 axis)
	{
		float time = 0f;
		while (time < duration)
		{
			ClearOffset();
			float power = amount * (1f - time / duration);
			Vector3 random = Random.insideUnitSphere;
			shakeOffset = new Vector3(random.x * axis.x, random.y * axis.y, 0f) * power;
			transform.position += shakeOffset;
			time += Time.deltaTime;
			yield return null;
		}
		ClearOffset();
		shakeCoroutine = null;
	}

	private void ClearOffset()
	{
		transform.position -= shakeOffset;
		shakeOffset = Vector3.zero;
	}
}
