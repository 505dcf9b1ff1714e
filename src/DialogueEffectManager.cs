using UnityEngine;
using System.Collections;

/// <summary>
/// The effects of the story dialogues (shaking, red alarm, electric and explosion flashes, black
/// fade, sepia remembrance, and a character hit, shielded or healed). Each effect is a coroutine the
/// dialogue starts; isAnimation is true while one plays, and a dialogue line held back for an
/// effect (isDelayDlg) waits for it.
/// </summary>
public class DialogueEffectManager : MonoBehaviour
{
	private static DialogueEffectManager instance = null;

	public static DialogueEffectManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(DialogueEffectManager)) as DialogueEffectManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_DialogueEffectManager");
				instance = go.AddComponent(typeof(DialogueEffectManager)) as DialogueEffectManager;
			}

			return instance;
		}
	}

	void OnApplicationQuit()
	{
		instance = null;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// True while an effect plays.
	/// </summary>
	public bool isAnimation;

	/// <summary>
	/// True while a dialogue line waits for an effect before it is shown.
	/// </summary>
	public bool isDelayDlg;

	/// <summary>
	/// How many effects play now; isAnimation follows it.
	/// </summary>
	private int playingCount;

	/// <summary>
	/// 0 to 1 and back to 0 as aValue goes from 0 to 2, repeating.
	/// </summary>
	private static float PingPong01(float aValue)
	{
		float t = aValue % 2f;
		return t <= 1f ? t : 2f - t;
	}

	private static readonly Color SEPIA = new Color(0.44f, 0.26f, 0.08f, 1f);

	/// <summary>
	/// A new dialogue line: no effect counts as playing any more.
	/// </summary>
	public void InitAnimation()
	{
		playingCount = 0;
		isAnimation = false;
	}

	private void BeginEffect()
	{
		playingCount++;
		isAnimation = true;
	}

	private void EndEffect()
	{
		playingCount = Mathf.Max(playingCount - 1, 0);
		isAnimation = playingCount > 0;
	}

	/// <summary>
	/// Shakes aTarget around where it stands, fading out over aDuration.
	/// </summary>
	private IEnumerator Shake(GameObject aTarget, float aDuration, float aStrength)
	{
		if (aTarget == null)
		{
			yield break;
		}

		Vector3 origin = aTarget.transform.localPosition;
		float time = 0f;
		while (time < aDuration && aTarget != null)
		{
			float power = aStrength * (1f - time / aDuration);
			aTarget.transform.localPosition = origin + new Vector3(Random.Range(-power, power), Random.Range(-power, power), 0f);
			time += Time.deltaTime;
			yield return null;
		}

		if (aTarget != null)
		{
			aTarget.transform.localPosition = origin;
		}
	}

	/// <summary>
	/// Turns aWidget's colour to aColor and back aCount times, over aDuration each.
	/// </summary>
	private IEnumerator Flash(UIWidget aWidget, Color aColor, int aCount, float aDuration)
	{
		if (aWidget == null)
		{
			yield break;
		}

		Color origin = aWidget.color;
		for (int i = 0; i < aCount; i++)
		{
			float time = 0f;
			while (time < aDuration && aWidget != null)
			{
				float rate = PingPong01(time * 2f / aDuration);
				aWidget.color = Color.Lerp(origin, aColor, rate);
				time += Time.deltaTime;
				yield return null;
			}
		}

		if (aWidget != null)
		{
			aWidget.color = origin;
		}
	}

	/// <summary>
	/// The whole dialogue shakes.
	/// </summary>
	public IEnumerator DialgoueShake(GameObject aDialogue)
	{
		BeginEffect();
		yield return StartCoroutine(Shake(aDialogue, 0.5f, 15f));
		EndEffect();
	}

	/// <summary>
	/// The background flashes red three times (an emergency).
	/// </summary>
	public IEnumerator RedAlarm(UISprite aBackground)
	{
		BeginEffect();
		yield return StartCoroutine(Flash(aBackground, Color.red, 3, 0.6f));
		EndEffect();
	}

	/// <summary>
	/// The background flickers blue-white while the dialogue trembles.
	/// </summary>
	public IEnumerator ElectroEffect(UISprite aBackground, GameObject aDialogue)
	{
		BeginEffect();
		StartCoroutine(Shake(aDialogue, 0.6f, 6f));
		yield return StartCoroutine(Flash(aBackground, new Color(0.6f, 0.8f, 1f, 1f), 4, 0.15f));
		EndEffect();
	}

	/// <summary>
	/// A white flash of the background and a strong shake of the dialogue.
	/// </summary>
	public IEnumerator ExplosionEffect(UISprite aBackground, GameObject aDialogue)
	{
		BeginEffect();
		StartCoroutine(Flash(aBackground, Color.white, 1, 0.4f));
		yield return StartCoroutine(Shake(aDialogue, 0.8f, 25f));
		EndEffect();
	}

	/// <summary>
	/// The screen goes black, then the black panel fades out again.
	/// </summary>
	public IEnumerator FadeInEffect(UISprite aBlackPanel)
	{
		BeginEffect();
		if (aBlackPanel != null)
		{
			aBlackPanel.gameObject.SetActive(true);
			aBlackPanel.alpha = 1f;
			yield return new WaitForSeconds(0.5f);

			float time = 0f;
			const float duration = 1f;
			while (time < duration && aBlackPanel != null)
			{
				aBlackPanel.alpha = 1f - time / duration;
				time += Time.deltaTime;
				yield return null;
			}
			if (aBlackPanel != null)
			{
				aBlackPanel.alpha = 0f;
			}
		}
		EndEffect();
	}

	/// <summary>
	/// The background turns sepia (a remembrance) and stays so for the line.
	/// </summary>
	public IEnumerator RemembranceEffect(UISprite aBackground)
	{
		BeginEffect();
		if (aBackground != null)
		{
			Color origin = aBackground.color;
			float time = 0f;
			const float duration = 0.5f;
			while (time < duration && aBackground != null)
			{
				aBackground.color = Color.Lerp(origin, SEPIA, time / duration);
				time += Time.deltaTime;
				yield return null;
			}
			if (aBackground != null)
			{
				aBackground.color = SEPIA;
			}
		}
		EndEffect();
	}

	/// <summary>
	/// The character is hit: it flashes red and shakes.
	/// </summary>
	public IEnumerator CharacterDamageAnimation(GameObject aCharacter)
	{
		BeginEffect();
		if (aCharacter != null)
		{
			StartCoroutine(Flash(aCharacter.GetComponent<UIWidget>(), Color.red, 2, 0.2f));
			yield return StartCoroutine(Shake(aCharacter, 0.4f, 12f));
		}
		EndEffect();
	}

	/// <summary>
	/// Every character is hit at once.
	/// </summary>
	public IEnumerator AllCharacterDamageAnimation(GameObject aCharacter1, GameObject aCharacter2, GameObject aCharacter3)
	{
		BeginEffect();
		StartCoroutine(CharacterDamageAnimation(aCharacter1));
		StartCoroutine(CharacterDamageAnimation(aCharacter2));
		yield return StartCoroutine(CharacterDamageAnimation(aCharacter3));
		EndEffect();
	}

	/// <summary>
	/// The character is shielded: it glows blue and swells a little.
	/// </summary>
	public IEnumerator CharacterShieldAnimation(GameObject aCharacter)
	{
		BeginEffect();
		if (aCharacter != null)
		{
			StartCoroutine(Flash(aCharacter.GetComponent<UIWidget>(), new Color(0.4f, 0.6f, 1f, 1f), 1, 0.6f));
			yield return StartCoroutine(Pulse(aCharacter, 1.05f, 0.6f));
		}
		EndEffect();
	}

	/// <summary>
	/// The character is healed: it glows green and swells a little.
	/// </summary>
	public IEnumerator CharacterHealAnimation(GameObject aCharacter)
	{
		BeginEffect();
		if (aCharacter != null)
		{
			StartCoroutine(Flash(aCharacter.GetComponent<UIWidget>(), new Color(0.4f, 1f, 0.4f, 1f), 1, 0.6f));
			yield return StartCoroutine(Pulse(aCharacter, 1.05f, 0.6f));
		}
		EndEffect();
	}

	/// <summary>
	/// Scales aTarget up to aScale times and back over aDuration.
	/// </summary>
	private IEnumerator Pulse(GameObject aTarget, float aScale, float aDuration)
	{
		Vector3 origin = aTarget.transform.localScale;
		float time = 0f;
		while (time < aDuration && aTarget != null)
		{
			float rate = PingPong01(time * 2f / aDuration);
			aTarget.transform.localScale = origin * Mathf.Lerp(1f, aScale, rate);
			time += Time.deltaTime;
			yield return null;
		}
		if (aTarget != null)
		{
			aTarget.transform.localScale = origin;
		}
	}
}
