/*
 * Plays the gift-giving sequence for an operator and then animates the stat gains the gift
 * produced. Awake caches the child widgets and wires the buttons. The public init call stores the
 * before and after operator data, fills the labels and sets _isReady. Start waits for that flag,
 * runs the gift animation until isGiftExplo is set, plays the operator's voice line and then
 * animates the likability and experience bars. The stat panel's confirm button either destroys the
 * object or, when the level changed, shows the skill level-up panel, whose own confirm button
 * destroys the object.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Text;
using Holoville.HOTween;

public class OperatorShowGiftEffect : MonoBehaviour 
{
    /// <summary>
    /// Seconds for a full 0-to-1 bar fill; each bar tween scales this by the fraction it has to
    /// cover, so a 0.25 change takes 0.75 seconds.
    /// </summary>
    private const float PROGRESSBAR_ANI_TIME = 3;
	
	/// <summary>
	/// Set only at the end of InitOperatorShowGiftEffect; Start polls it, so nothing animates until
	/// the init call has supplied data.
	/// </summary>
	private bool _isReady = false;
	
	private Model.player_operator beforeGiftOperatorInfo = null;
	
	private Model.player_operator reciveGiftOperatorInfo = null;
	
	private Model.ref_operator_gift giftInfo = null;
	
	private GameObject goBlackBG = null;
	
	/// <summary>
	/// Set either when the gift animation finishes or when the background click skips it; Start
	/// waits on it before playing the voice line.
	/// </summary>
	private bool isGiftExplo = false;
	
	private GameObject goGift = null;
	
	private UISprite giftSprite = null;
	
	private GameObject goHartEffect = null;
	
	private UISprite giftBlackBg = null;
	
	private UISprite operatorSprite = null;
	
	private GameObject goCommentPanel = null;
	
	private UILabel commentLabel = null;

    private ParticleSystem goHeartEffect2;
	
	private UIPanel startUpPanel = null;
	
	private GameObject goStatUpPanel = null;
	
	private UIProgressBar expProgressBar = null;
	
	private UIProgressBar likabilityProgressBar = null;
	
	private UILabel expUpperLabel = null;
	
	private UILabel likabilityUpperLabel = null;
	
	private UILabel currentExpLabel = null;
	
	private UILabel nextExpLabel = null;
	
	private UILabel levelLabel = null;
	
	private UILabel currentLikabilityLabel = null;
	
	private GameObject goConfirmStatUpButton = null;
	
	private UIPanel levelUpEffectPanel = null;
	
	private GameObject goLevelUpEffect = null;
	
	private UILabel beforeSkillInfoLabel = null;
	
	private UILabel afterSkillInfoLabel = null;
	
	private GameObject goConfirmLevelUpButton = null;
	
	private GameObject goTriagle = null;
	
	private GameObject goInfoPanel = null;
	
	private GameObject goTopline = null;
	
	private GameObject goBottomLine = null;
	
	private GameObject goTitleSprite = null;
	
	/// <summary>
	/// True when the before and after levels differ; it picks the multi-level bar path and decides
	/// whether the confirm button opens the skill panel.
	/// </summary>
	private bool _isOperatorLevelUp = false;
	
	private int currentExp = 0;
	
	private int afterExp = 0;
	
	private int currentLevel = 0;
	
	private int afterLevel = 0;
	
	/// <summary>
	/// Kept in fields so ClickBackground can kill whichever tween the gift animation has running
	/// when the player skips.
	/// </summary>
	private Tweener tweener1 = null;
	
	private Tweener tweener2 = null;
	
	/// <summary>
	/// Voice clip chosen with the comment in the init call and played by Start once the gift
	/// animation is done.
	/// </summary>
	private int soundId = 0;

    private UISprite sprBackground = null;  // 배경
	
	private GameObject goSkipButton = null;
	
    /// <summary>
    /// Every lookup is by a fixed child path under this prefab, so renaming or moving any of those
    /// children breaks it.
    /// </summary>
    void Awake()
    {
		goBlackBG = transform.FindChild("BlackBg").gameObject;
		
		goGift = transform.FindChild("GiftExplotionAnimation").FindChild("GiftForOperatorItem").gameObject;
		giftSprite = goGift.transform.FindChild("Sprite").GetComponent<UISprite>();
		
		goHartEffect = transform.FindChild("GiftExplotionAnimation").FindChild("HeardEffect").gameObject;
		giftBlackBg = transform.FindChild("GiftExplotionAnimation").FindChild("BlackSprite").GetComponent<UISprite>();
		
		goHartEffect.SetActive(false);

		operatorSprite = transform.FindChild("OperatorSprite").GetComponent<UISprite>();
		commentLabel = transform.FindChild("CommentPanel").FindChild("Label").GetComponent<UILabel>();

        goStatUpPanel = transform.FindChild("StatUpPanel").gameObject;
		goLevelUpEffect = transform.FindChild("LevelUpEffect").gameObject;
		
		goCommentPanel = transform.FindChild("CommentPanel").gameObject;

        goHeartEffect2 = transform.FindChild("HeartEffect").particleSystem;
        // Emission stays off until the gift animation reveals the operator or the player skips it.
        goHeartEffect2.enableEmission = false;

		expProgressBar = goStatUpPanel.transform.FindChild("StatPanel").FindChild("ExpInfo").FindChild("ExpProgressBar").GetComponent<UIProgressBar>();
		likabilityProgressBar = goStatUpPanel.transform.FindChild("StatPanel").FindChild("LikabilityInfo").FindChild("LikabilityProgressBar").GetComponent<UIProgressBar>();
		
		expUpperLabel = goStatUpPanel.transform.FindChild("StatPanel").FindChild("ExpInfo").FindChild("UpperLabel").GetComponent<UILabel>();
		likabilityUpperLabel = goStatUpPanel.transform.FindChild("StatPanel").FindChild("LikabilityInfo").FindChild("UpperLabel").GetComponent<UILabel>();
		
		currentExpLabel = goStatUpPanel.transform.FindChild("StatPanel").FindChild("ExpInfo").FindChild("ExpProgressBar").FindChild("Label").FindChild("CurrentLevel").GetComponent<UILabel>();
		nextExpLabel = goStatUpPanel.transform.FindChild("StatPanel").FindChild("ExpInfo").FindChild("ExpProgressBar").FindChild("Label").FindChild("MaxLevel").GetComponent<UILabel>();
		
		levelLabel = goStatUpPanel.transform.FindChild("StatPanel").FindChild("ExpInfo").FindChild("ExpProgressBar").FindChild("Label").FindChild("LevelLevel").GetComponent<UILabel>();
		
		currentLikabilityLabel = goStatUpPanel.transform.FindChild("StatPanel").FindChild("LikabilityInfo").FindChild("LikabilityProgressBar").FindChild("Label").FindChild("CurrentLikability").GetComponent<UILabel>();
		
		goConfirmStatUpButton = goStatUpPanel.transform.FindChild("StatPanel").FindChild("ConfirmButton").gameObject;
		
		beforeSkillInfoLabel = goLevelUpEffect.transform.FindChild("LevelUpEffectPanel").FindChild("InfoPanel").FindChild("BeforeSkillInfo").FindChild("SkillInfoLabel").GetComponent<UILabel>();
		afterSkillInfoLabel = goLevelUpEffect.transform.FindChild("LevelUpEffectPanel").FindChild("InfoPanel").FindChild("AfterSkillInfo").FindChild("SkillInfoLabel").GetComponent<UILabel>();
		
		goConfirmLevelUpButton = goConfirmLevelUpButton = goLevelUpEffect.transform.FindChild("LevelUpEffectPanel").FindChild("ConfirmButton").gameObject;

		goTriagle = goLevelUpEffect.transform.FindChild("LevelUpEffectPanel").FindChild("InfoPanel").FindChild("ArrowSprite").gameObject;

		goTopline = goLevelUpEffect.transform.FindChild("LevelUpEffectPanel").FindChild("InfoPanel").FindChild("Line").FindChild("TopLine").gameObject;
		goBottomLine = goLevelUpEffect.transform.FindChild("LevelUpEffectPanel").FindChild("InfoPanel").FindChild("Line").FindChild("BottomLine").gameObject;
		
		goInfoPanel = goLevelUpEffect.transform.FindChild("LevelUpEffectPanel").FindChild("InfoPanel").gameObject;
		
		goTitleSprite = goLevelUpEffect.transform.FindChild("LevelUpEffectPanel").FindChild("Title").FindChild("LabelSprite").gameObject;

		goSkipButton = transform.FindChild("SkipButton").gameObject;
		
		startUpPanel = goStatUpPanel.GetComponent<UIPanel>();
		levelUpEffectPanel = goLevelUpEffect.GetComponent<UIPanel>();
		
		// Three buttons are wired here: skip closes everything, and the two confirm buttons step
		// through the stat and skill panels.
		UIEventListener.Get(goSkipButton).onClick = ClickSkipButton;
		
		UIEventListener.Get(goConfirmStatUpButton).onClick = ClickCloseStatUpPanel;
		
		UIEventListener.Get(goConfirmLevelUpButton).onClick = ClickCloseLevelUpEffect;


        sprBackground = this.transform.FindChild("Background").GetComponent<UISprite>();
    }
	
	/// <summary>
	/// Runs as a coroutine so it can wait for the init call and for the gift animation before
	/// starting the stat display.
	/// </summary>
	IEnumerator Start()
	{
        StartCoroutine(LoadSpriteBG());
        // Cancels a non-unit parent scale on the background by taking the reciprocal per axis: a
        // parent at 0.5 gives the background 2, so it keeps its own size.
        if (gameObject.transform.parent.transform.localScale != new Vector3(1, 1, 1))
            gameObject.transform.FindChild("Background").localScale = new Vector3(1/ gameObject.transform.parent.transform.localScale.x, 1/ gameObject.transform.parent.transform.localScale.y, 1/ gameObject.transform.parent.transform.localScale.z);
		while(_isReady == false)
		{
			yield return null;
		}
		
		// Started by name because ClickBackground stops it by that same string, which only works
		// for coroutines started this way.
		StartCoroutine("ShowGiftExplotion");
		
		while(isGiftExplo == false)
		{
			yield return null;
		}

		// The returned clip length plus half a second is waited out, so the bars start only after
		// the operator has finished speaking.
		float delayTime = SoundManager.Instance.LoadAndPlayOperatorMainDialogue(soundId);
		delayTime += 0.5f;
		yield return new WaitForSeconds(delayTime);
		
		yield return StartCoroutine(ShowOperatorLikabilityUp());
	}
	
	/// <summary>
	/// Destroying the GameObject also ends every coroutine running on this component.
	/// </summary>
	private void ClickSkipButton(GameObject goButton)
	{
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Drops the gift in, shrinks it away with a heart burst, fades in the operator and then pops
	/// open the comment panel; a background click can skip it at any point.
	/// </summary>
	IEnumerator ShowGiftExplotion()
	{
		// The background is clickable only while this animation runs; the handler is removed again
		// once the operator is shown.
		UIEventListener.Get(goBlackBG).onClick = ClickBackground;
		
		// From tweens start at the given value, so the gift falls from 400 units above into its
		// resting position.
		tweener1 = HOTween.From(goGift.transform, 0.3f,new TweenParms().Prop("localPosition", Vector3.up * 400f));
		
		yield return StartCoroutine(tweener1.WaitForCompletion());
		
		// The 0.3 second delay holds the gift still briefly before it shrinks to nothing with a
		// back-ease overshoot.
		tweener1 = HOTween.To(goGift.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.zero).Delay(0.3f).Ease(EaseType.EaseInBack));
		
		yield return StartCoroutine(tweener1.WaitForCompletion());
		
		goHartEffect.SetActive(true);
		goHartEffect.particleSystem.Play();
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_ETC_OPERTOR_GIFT_GIVE));
		
		tweener1 = HOTween.To(giftBlackBg, 0.5f, new TweenParms().Prop("color", Color.white));
		
		// Alpha is raised here while the operator's color is tweened to white a few steps later,
		// once the overlay fades out.
		operatorSprite.alpha = 1f;
		yield return StartCoroutine(tweener1.WaitForCompletion());

        goHeartEffect2.enableEmission = true;

		tweener1 = HOTween.To(giftBlackBg, 0.3f, new TweenParms().Prop("alpha", 0f));
		
		tweener2 = HOTween.To(operatorSprite, 0.3f, new TweenParms().Prop("color", Color.white));
		
		yield return StartCoroutine(tweener1.WaitForCompletion());
		
		// Removed before isGiftExplo is set, so a late click cannot reset widgets that the later
		// steps have already moved.
		UIEventListener.Get(goBlackBG).onClick = null;
		
		isGiftExplo = true;
		
		// Grows the comment panel from its flattened Y scale set in the init call to full size.
		tweener1 = HOTween.To(goCommentPanel.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one));
		
		yield break;
	}
	
	/// <summary>
	/// Jumps to the end state of the gift animation: stops the coroutine, kills both tweens and
	/// sets each widget to its final value.
	/// </summary>
	private void ClickBackground(GameObject goBlackBg)
	{
		StopCoroutine("ShowGiftExplotion");
		
		if(tweener1 != null)
		{
			tweener1.Kill();
		}
		
		if(tweener2 != null)
		{
			tweener2.Kill();
		}
		
		// Gift position zero and scale zero match where the drop and shrink tweens would have left
		// it.
		giftBlackBg.alpha = 0f;
		operatorSprite.alpha = 1f;
		operatorSprite.color = Color.white;
		goGift.transform.localPosition = Vector3.zero;
		goGift.transform.localScale = Vector3.zero;
		
		goCommentPanel.transform.localScale = Vector3.one;
		
		isGiftExplo = true;

        goHeartEffect2.enableEmission = true;
	}
	
	/// <summary>
	/// Must be called before Start's wait loop can finish; it needs Awake to have run, because it
	/// writes to widgets cached there.
	/// </summary>
	public void InitOperatorShowGiftEffect(Model.player_operator aBeforeOfertator, Model.player_operator aReciveGiftOperatorInfo, Model.ref_operator_gift aGiveGiftInfo)
	{
		// Vector3.right plus Vector3.forward is (1, 0, 1), which flattens the comment panel until
		// the gift animation scales it back to one.
		goCommentPanel.transform.localScale = Vector3.right + Vector3.forward;
		
		beforeGiftOperatorInfo = aBeforeOfertator;
		reciveGiftOperatorInfo = aReciveGiftOperatorInfo;
		giftSprite.spriteName = aGiveGiftInfo.gift_id.ToString();

		// Both differences are after minus before; for example, likability 40 going to 43 gives 3.
		int expDiff = aReciveGiftOperatorInfo.operator_exp - aBeforeOfertator.operator_exp;
		
		int likabilityDiff = aReciveGiftOperatorInfo.operator_likability - aBeforeOfertator.operator_likability;

		Model.ref_operator_comment giftOperatorMsg;

		// A gain of exactly 1, zero or a loss all use the likability_up 1 comment, and a gain
		// above 1 uses likability_up 2. Single throws unless exactly one row matches the comment
		// type, level and operator.
		if(likabilityDiff == 1)
		{
			giftOperatorMsg = OperatorDataManager.Ins.refOperatorComment.Single(x => x.comment_type == 2 && x.likability_up == 1 && x.operator_id == aReciveGiftOperatorInfo.operator_id);
		}
		else if(likabilityDiff > 1)
		{
			giftOperatorMsg = OperatorDataManager.Ins.refOperatorComment.Single(x => x.comment_type == 2 && x.likability_up == 2 && x.operator_id == aReciveGiftOperatorInfo.operator_id);
		}
		else
		{
			giftOperatorMsg = OperatorDataManager.Ins.refOperatorComment.Single(x => x.comment_type == 2 && x.likability_up == 1 && x.operator_id == aReciveGiftOperatorInfo.operator_id);
		}
		soundId = giftOperatorMsg.sound_id;
		commentLabel.text = giftOperatorMsg.comment;
		LoadDialogueSprite(giftOperatorMsg);

		StringBuilder sb = new StringBuilder();
		sb.Append("경험치 ");
		sb.Append(expDiff);
		sb.Append(" 상승");
		expUpperLabel.text = sb.ToString();

		// The label has three forms: a gain, no change, or a loss, where the negative number is
		// shown as it stands.
		if(likabilityDiff > 0)
		{
			sb.Remove(0, sb.Length);
			sb.Append("호감도 ");
			sb.Append(likabilityDiff);
			sb.Append(" 상승");
			likabilityUpperLabel.text = sb.ToString();
		}
		else if(likabilityDiff == 0)
		{
			sb.Remove(0, sb.Length);
			sb.Append("호감도 변동없음");
			likabilityUpperLabel.text = sb.ToString();
		}
		else
		{
			sb.Remove(0, sb.Length);
			sb.Append("호감도 ");
			sb.Append(likabilityDiff);
			sb.Append(" 감소");
			likabilityUpperLabel.text = sb.ToString();
		}
		
		// Kept in fields because ShowOperatorLikabilityUp runs later and reads them instead of the
		// model objects.
		currentExp = aBeforeOfertator.operator_exp;
		afterExp = aReciveGiftOperatorInfo.operator_exp;
		
		currentLevel = aBeforeOfertator.operator_level;
		afterLevel = aReciveGiftOperatorInfo.operator_level;
		
		if(currentLevel != afterLevel)
		{
			_isOperatorLevelUp = true;
		}
		
		// Below level 20 the bar shows progress within the current level. For example, need_exp
		// 100 at level 5 and 300 at level 6 with exp 150 give (150-100)/200 = 0.25, labelled 50 of
		// 200.
		if(currentLevel < 20)
		{
			int currentReachExp = OperatorDataManager.Ins.refOperatorNeedExp.Single(x=>x.operator_level == currentLevel).need_exp;
			int nextReachExp = OperatorDataManager.Ins.refOperatorNeedExp.Single(x=>x.operator_level == currentLevel + 1).need_exp;
			
			expProgressBar.value = (currentExp - currentReachExp) / (float)(nextReachExp - currentReachExp);
			
			levelLabel.text = currentLevel.ToString();
			
			nextExpLabel.text = (nextReachExp - currentReachExp).ToString();
			
			currentExpLabel.text = (currentExp - currentReachExp).ToString();
		}
		else
		{
			// At level 20 and above there is no next level, so the bar is full and both labels
			// show the level-20 need_exp value.
			expProgressBar.value = 1f;
			
			levelLabel.text = "20";
			
			currentExpLabel.text = OperatorDataManager.Ins.refOperatorNeedExp.Single(x=>x.operator_level == 20).need_exp.ToString();
			nextExpLabel.text = OperatorDataManager.Ins.refOperatorNeedExp.Single(x=>x.operator_level == 20).need_exp.ToString();
		}
		
		// Likability is read on a 0 to 100 scale, so 40 fills the bar to 0.4.
		float likabilityRatio = aBeforeOfertator.operator_likability / 100f;
		
		likabilityProgressBar.value = likabilityRatio;
		
		currentLikabilityLabel.text = aBeforeOfertator.operator_likability.ToString();
		
		_isReady = true;
	}
	
	/// <summary>
	/// Separate timers for the two bar sounds, so each throttles its own clicks.
	/// </summary>
	private float tempSound1 = 0F;
	private float tempSound2 = 0F;

    /// <summary>
    /// Set by the stat confirm button so bar tweens still running afterwards stop triggering
    /// sounds.
    /// </summary>
    private bool isClickCloseStatUpPanel = false;
	/// <summary>
	/// Called on each tween update; it adds the frame time and plays a click once more than 0.1
	/// seconds have built up, limiting clicks to about ten a second.
	/// </summary>
	private void SoundForLikability()
	{
        if (isClickCloseStatUpPanel)
            return;
		tempSound1 += Time.deltaTime;
		
		if(tempSound1 > 0.1f)
		{
			tempSound1 = 0f;
			StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_GET_LUNA));
		}
	}
	
	/// <summary>
	/// Same throttling as SoundForLikability, but with its own timer for the experience bar.
	/// </summary>
	private void SoundForExp()
	{
        if (isClickCloseStatUpPanel)
            return;

		tempSound2 += Time.deltaTime;
		
		if(tempSound2 > 0.1f)
		{
			tempSound2 = 0f;
			StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_GET_LUNA));
		}
	}
	
	/// <summary>
	/// Shows the stat panel, then fills the likability bar and the experience bar together, walking
	/// through each level gained in turn.
	/// </summary>
	IEnumerator ShowOperatorLikabilityUp()
	{
		yield return null;

		startUpPanel.alpha = 1f;
		
		Tweener likabilityTween = null;
		
		yield return new WaitForSeconds(1f);
		
		// A starting likability of 100 or more skips the tween and leaves the bar full.
		if(beforeGiftOperatorInfo.operator_likability < 100)
		{
			float targetRatio = reciveGiftOperatorInfo.operator_likability / 100f;
			float currentRatio = likabilityProgressBar.value;
			
			// The duration uses the difference before clamping, so 40 to 45 runs 3 × 0.05 = 0.15
			// seconds.
			float diffRatio = Mathf.Abs(targetRatio - currentRatio);

			if(targetRatio > 1f)
			{
				targetRatio = 1f;
			}
			else if(targetRatio < 0f)
			{
				targetRatio = 0f;
			}

			likabilityTween = HOTween.To(likabilityProgressBar, PROGRESSBAR_ANI_TIME * diffRatio, new TweenParms().Prop("value", targetRatio).OnUpdate(() => SoundForLikability()));
			// A From tween on the model itself: it sets operator_likability back to the before
			// value and moves it up to the received value, so the model field changes while the
			// label follows it.
			HOTween.From(reciveGiftOperatorInfo, PROGRESSBAR_ANI_TIME * diffRatio, new TweenParms().Prop("operator_likability", beforeGiftOperatorInfo.operator_likability).OnUpdate(
				delegate(){
					currentLikabilityLabel.text = reciveGiftOperatorInfo.operator_likability.ToString();
				}
			));
		}
		else
		{
			likabilityProgressBar.value = 1f;
		}
		
		// From level 20 the experience bar keeps the state set in the init call.
		if(currentLevel < 20)
		{
			int currentReachExp = OperatorDataManager.Ins.refOperatorNeedExp.Single(x=>x.operator_level == currentLevel).need_exp;
			int nextReachExp = OperatorDataManager.Ins.refOperatorNeedExp.Single(x=>x.operator_level == currentLevel + 1).need_exp;

			if(_isOperatorLevelUp == true)
			{
				int levelUpAmount = afterLevel - currentLevel;

				// The first tween only tops up the current level. For example, with the bar at 0.5
				// and two levels gained, the duration is 3 × 0.5 / 2 × 0.5 = 0.375 seconds.
				float toNextLevelUpRatio = 1f - expProgressBar.value;
				
				Tweener expTween = HOTween.To(expProgressBar, PROGRESSBAR_ANI_TIME * toNextLevelUpRatio / levelUpAmount * toNextLevelUpRatio, new TweenParms().Prop("value", 1f).OnUpdate(
					delegate() 
					{
						float value = expProgressBar.value;    
						currentExpLabel.text = ((int)((nextReachExp - currentReachExp) * value)).ToString();

					    SoundForExp();
					}));
				
				yield return StartCoroutine(expTween.WaitForCompletion());

				levelLabel.text = (currentLevel + 1).ToString();
				currentExpLabel.text = 0.ToString();

				// cnt counts the levels already shown. For level 5 to 8, the loop fills full bars
				// for levels 6 and 7 and exits when 8 - 5 - cnt reaches 0.
				int cnt = 1;
				while((afterLevel - currentLevel - cnt) > 0)
				{
					currentReachExp = OperatorDataManager.Ins.refOperatorNeedExp.Single(x=>x.operator_level == currentLevel + cnt).need_exp;
					nextReachExp = OperatorDataManager.Ins.refOperatorNeedExp.Single(x=>x.operator_level == currentLevel + cnt + 1 ).need_exp;

					nextExpLabel.text = (nextReachExp - currentReachExp).ToString();
					
					expProgressBar.value = 0f;

					// Each middle level gets an equal share of the full fill time, 3 /
					// levelUpAmount seconds, going from an empty bar to a full one.
					expTween = HOTween.To(expProgressBar, PROGRESSBAR_ANI_TIME / levelUpAmount, new TweenParms().Prop("value", 1f).OnUpdate(
						delegate() 
						{
							float value = expProgressBar.value;    
							currentExpLabel.text = ((int)((nextReachExp - currentReachExp) * value)).ToString();
							
							SoundForExp();
						}
					));

					yield return StartCoroutine(expTween.WaitForCompletion());

					cnt++;
					levelLabel.text = (currentLevel + cnt).ToString();
					currentExpLabel.text = (currentLevel + cnt).ToString();
				}

				// Below level 20, the bar ends at the progress inside the final level. At level 20
				// it is simply shown as full.
				if(afterLevel < 20)
				{
					expProgressBar.value = 0f;
					
					int targetLevelReachExp = OperatorDataManager.Ins.refOperatorNeedExp.Single(x=>x.operator_level == afterLevel).need_exp;
					int targetNextLevelReachExp = OperatorDataManager.Ins.refOperatorNeedExp.Single(x=>x.operator_level == afterLevel + 1).need_exp;
					
					nextExpLabel.text = (targetNextLevelReachExp - targetLevelReachExp).ToString();
					
					// Fraction of the final level already earned. For example, afterExp 350 with
					// need_exp 300 and 500 for that level and the next gives 50 / 200 = 0.25.
					float targetRatio = (afterExp - targetLevelReachExp) / (float)(targetNextLevelReachExp - targetLevelReachExp);
					
					expTween = HOTween.To(expProgressBar, PROGRESSBAR_ANI_TIME * targetRatio / levelUpAmount, new TweenParms().Prop("value", targetRatio).OnUpdate(
						delegate() 
						{
							float value = expProgressBar.value;    
							currentExpLabel.text = ((int)((targetNextLevelReachExp - targetLevelReachExp) * value)).ToString();
							
							SoundForExp();
						}
					));

					yield return StartCoroutine(expTween.WaitForCompletion());
					
					currentExpLabel.text = (afterExp - targetLevelReachExp).ToString();
				}
				else
				{
					levelLabel.text = "20";

					// At the cap, both labels show the gap between the level-19 and level-20
					// need_exp values.
					int lv19Exp = OperatorDataManager.Ins.refOperatorNeedExp.Single(x=>x.operator_level == 19).need_exp;
					int lv20Exp = OperatorDataManager.Ins.refOperatorNeedExp.Single(x=>x.operator_level == 20).need_exp;
					
					currentExpLabel.text = (lv20Exp - lv19Exp).ToString();
					nextExpLabel.text = (lv20Exp - lv19Exp).ToString();
					
					expProgressBar.value = 1f;
				}
			}
			else
			{
				// Without a level change, the bar moves from its start ratio to the end ratio
				// within the same level, taking 3 seconds times the difference.
				float targetRatio = (afterExp - currentReachExp) / (float)(nextReachExp - currentReachExp);
				float diffRatio = targetRatio - expProgressBar.value;
				
				nextExpLabel.text = (nextReachExp - currentReachExp).ToString();
				
				Tweener expTween = HOTween.To(expProgressBar, PROGRESSBAR_ANI_TIME * diffRatio, new TweenParms().Prop("value", targetRatio).OnUpdate(
					delegate() 
					{
						float value = expProgressBar.value;    
						currentExpLabel.text = ((int)((nextReachExp - currentReachExp) * value)).ToString();
						
						SoundForExp();
					}
				));

				yield return StartCoroutine(expTween.WaitForCompletion());
				
				// Writes the exact amount after the tween, because the update labels are rounded
				// down from the bar value.
				currentExpLabel.text = (afterExp - currentReachExp).ToString();
			}
			
			// Waits for the likability tween so the coroutine ends only after both bars have
			// stopped.
			if(likabilityTween != null)
			{
				yield return StartCoroutine(likabilityTween.WaitForCompletion());
			}
		}
	}

	/// <summary>
	/// Hides the stat panel and shows the passive skill at its before and after levels. It then
	/// animates the title, the info panel, the two lines sliding in and a bouncing arrow.
	/// </summary>
	IEnumerator ShowOperatorSkillLevelUp()
	{
		startUpPanel.alpha = 0f;
		
		StringBuilder targetString = new StringBuilder();

		Model.ref_operator_info targetOperator = OperatorDataManager.Ins.refOperatorInfo.Single(x=>x.operator_id == reciveGiftOperatorInfo.operator_id);
		
		// Skill rows are matched by skill level equal to the operator level, so each operator
		// level needs its own row, or Single throws.
		Model.ref_operator_skill targetBeforeSkill = OperatorDataManager.Ins.refOperatorPassiveSkill.Single(x=>x.skill_id == targetOperator.passive_skill_id && x.skill_level == currentLevel);
		Model.ref_operator_skill targetAfterSkill = OperatorDataManager.Ins.refOperatorPassiveSkill.Single(x=>x.skill_id == targetOperator.passive_skill_id && x.skill_level == afterLevel);
		
		// NGUI color tags, where [RRGGBB] starts a color and [-] ends it, color the name and the
		// explanation differently.
		targetString.Append("[B5F0FF]");
		targetString.Append(targetBeforeSkill.skill_name);
		targetString.Append(" Lv");
		targetString.Append(currentLevel);
		targetString.Append(":");
		targetString.Append("[-]");
		
		targetString.Append("[1EFF00]");
		targetString.Append(targetBeforeSkill.explanation);
		targetString.Append("[-]");
		
		beforeSkillInfoLabel.text = targetString.ToString();
		
		targetString.Remove(0, targetString.Length);
		
		targetString.Append("[FCFF00]");
		targetString.Append(targetAfterSkill.skill_name);
		targetString.Append(" Lv");
		targetString.Append(afterLevel);
		targetString.Append(":");
		targetString.Append("[-]");
		
		targetString.Append("[1EFF00]");
		targetString.Append(targetAfterSkill.explanation);
		targetString.Append("[-]");
		
		afterSkillInfoLabel.text = targetString.ToString();
		
		UISprite beforeStatPanel = beforeSkillInfoLabel.transform.parent.GetComponent<UISprite>();
		UISprite afterStatPanel = afterSkillInfoLabel.transform.parent.GetComponent<UISprite>();
		
		beforeStatPanel.alpha = 0f;
		afterStatPanel.alpha = 0f;
		
		// Flattens the info panel in Y so the tween below can open it vertically.
		goInfoPanel.transform.localScale = Vector3.right + Vector3.forward;
		
		// The offsets are relative, but the tweens below move to fixed positions, so the lines
		// always end at ±512 however far off they started.
		goTopline.transform.localPosition += Vector3.left * 1000f;
		goBottomLine.transform.localPosition += Vector3.right * 1000f;
		
		goTriagle.SetActive(false);
		
		levelUpEffectPanel.alpha = 1f;

        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_USER_LEVEL_UP));
		
		HOTween.From(goTitleSprite.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one * 2f));
		
		Tweener tweener = HOTween.To(goInfoPanel.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one));
		
		yield return StartCoroutine(tweener.WaitForCompletion());
		
		tweener = HOTween.To(goTopline.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-512f, 112f, 0f)));
		HOTween.To(goBottomLine.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(512f, -110f, 0f)));
		
		yield return StartCoroutine(tweener.WaitForCompletion());
		
		goTriagle.SetActive(true);
		
		// Loops -1 with Yoyo bounces the arrow 5 units up and down until the object is destroyed.
		HOTween.To(goTriagle.transform, 0.5f, new TweenParms().Prop("localPosition", Vector3.down * 5f).Loops(-1, LoopType.Yoyo));
		
		beforeStatPanel.alpha = 1f;
		afterStatPanel.alpha = 1f;
		
		yield return null;
	}

    /// <summary>
    /// The flag is set first to mute the bar clicks, since their tweens can still be running when
    /// the panel changes or the object closes.
    /// </summary>
    private void ClickCloseStatUpPanel(GameObject goButton)
	{
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        isClickCloseStatUpPanel = true;
		if(_isOperatorLevelUp == true)
		{
			StartCoroutine(ShowOperatorSkillLevelUp());
		}
		else
		{
            Destroy(this.gameObject);
		}
	}
	
	/// <summary>
	/// The last step of the sequence when the level changed: closing the skill panel removes the
	/// whole effect.
	/// </summary>
	private void ClickCloseLevelUpEffect(GameObject goButton)
	{
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        Destroy(this.gameObject);
	}
	
	/// <summary>
	/// The atlas and sprite names both come from the comment's image_id; for example, image_id 12
	/// loads atlas "12Atlas" and sprite "12".
	/// </summary>
	private void LoadDialogueSprite(Model.ref_operator_comment aCommentInfo)
	{
		Model.bl_assetbundle bl_assetbundle = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 26).Where(r => r.assetbundle_name == "Operator").SingleOrDefault();
		UIAtlas atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(bl_assetbundle, aCommentInfo.image_id + "Atlas");
		operatorSprite.atlas = atlas;
		operatorSprite.spriteName = aCommentInfo.image_id.ToString();
		// MakePixelPerfect sets the sprite to its native size, and the scale applied afterwards
		// shrinks it to 95 percent of that.
		operatorSprite.MakePixelPerfect();
		operatorSprite.transform.localScale = Vector3.one * 0.95f;
	}
	
	/// <summary>
	/// Loads the background atlas from the asset bundle entry matching both number and name, then
	/// sets the sprite name; it is started first thing in Start.
	/// </summary>
	IEnumerator LoadSpriteBG()
	{
		Model.bl_assetbundle dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 11).Where(r => r.assetbundle_name == "Etc").SingleOrDefault();
		UIAtlas spriteBGAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, "operator_gift_bgAtlas");

		sprBackground.atlas = spriteBGAtlas;

		sprBackground.spriteName = "operator_gift_bg";

		yield return null;
	}
}
