/*
 * Plays an intro animation for a raid button and then keeps it moving. Awake hides the character
 * and both effects and sets the main label to double size and fully transparent. Start, as a
 * coroutine, slides the character in and shrinks the main label to normal size. It also fades in
 * the season label and shows the effects. Once the slide ends, the character bobs without end, and
 * three seconds later the main label begins a repeating double pulse followed by a pause.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class RaidButtonCtr : MonoBehaviour
{
	GameObject goBoderEffect;
	GameObject goLabelEffect;
	GameObject goCharacterSprite;

	UISprite sprRaidLabel;
	UISprite sprRaidSeasonLabel;

	void Awake()
	{
		goLabelEffect = transform.FindChild ("ButtonLabelSprite").FindChild ("Effect").FindChild ("Sub1").gameObject;
		goBoderEffect = transform.FindChild ("ButtonLabelSprite").FindChild ("Effect").FindChild ("Sub2").gameObject;
		goCharacterSprite = transform.FindChild ("CharacterSprite").gameObject;

		sprRaidLabel = transform.FindChild("ButtonLabelSprite").FindChild("Sprite2").GetComponent<UISprite>();
		sprRaidSeasonLabel = transform.FindChild("ButtonLabelSprite").FindChild("Sprite1").GetComponent<UISprite>();

		goBoderEffect.SetActive (false);
		goLabelEffect.SetActive (false);
		goCharacterSprite.SetActive (false);

		sprRaidLabel.transform.localScale = Vector3.one * 2.0F;
		sprRaidLabel.alpha = 0.0F;
		sprRaidSeasonLabel.alpha = 0.0F;
	}

	IEnumerator Start()
	{
		yield return new WaitForSeconds (0.5F);

		goCharacterSprite.SetActive (true);

		// From animates from the given value back to the current one, so the character starts at
		// (-200,0,0) locally and ends at its placed position.
		Tweener anim = HOTween.From (goCharacterSprite.transform, 0.5F, new TweenParms ().Prop("localPosition", Vector3.left * 200));

		yield return new WaitForSeconds (0.25F);
		sprRaidLabel.alpha = 1.0F;
		HOTween.To (sprRaidLabel.transform, 1.0F, new TweenParms ().Prop ("localScale", Vector3.one));
		// The season label begins fading in 0.25 s after the main label starts shrinking.
		HOTween.To (sprRaidSeasonLabel, 1.0F, new TweenParms ().Prop ("alpha", 1.0F).Delay (0.25F));

		goBoderEffect.SetActive (true);
		goLabelEffect.SetActive (true);
		
		// Waits for the slide to end, so the bob tween on the same localPosition starts only after
		// it.
		while (!anim.isComplete)
			yield return null;
		
		// A yoyo loop moves the character to local (0,-5,0) and back, 5 s each way.
		HOTween.To(goCharacterSprite.transform, 5.0F, new TweenParms().Prop("localPosition", Vector3.down * 5.0F).Loops(-1, LoopType.Yoyo).Ease(EaseType.Linear));


		yield return new WaitForSeconds(3.0F);

		var seqParam = new SequenceParms();
		seqParam.Loops(-1, LoopType.Restart);
		var seq = new Sequence(seqParam);
		
		// Each pulse takes 0.2 s up to 1.05 scale and 0.2 s back down; two pulses take 0.8 s, and
		// with the 6 s interval one cycle lasts 6.8 s.
		seq.Append(HOTween.To(sprRaidLabel.transform, 0.2F, new TweenParms().Prop("localScale", Vector3.one * 1.05F).Ease(EaseType.Linear)));
		seq.Append(HOTween.To(sprRaidLabel.transform, 0.2F, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear)));
		seq.Append(HOTween.To(sprRaidLabel.transform, 0.2F, new TweenParms().Prop("localScale", Vector3.one * 1.05F).Ease(EaseType.Linear)));
		seq.Append(HOTween.To(sprRaidLabel.transform, 0.2F, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear)));
		
		seq.AppendInterval (6.0F);
		
		seq.Play ();
	}
}
