/*
 * Plays one tutorial's dialogue scene. createTutorial filters the shared dialogue table by
 * tutorial id, builds or reuses the dialogue prefab, shows the chapter title and then calls
 * showDialogue for the first line. Each showDialogue call advances dialogueIdx and sets that
 * line's music, sound, background, character sprites, effects and text. NextClick first completes
 * a line that is still typing, and on the next tap advances through NextDialogueButton, while
 * isDelayDlg blocks taps until an effect animation ends. After the last line, or on Skip,
 * CoClickSkip runs once and picks the next tutorial step from the current chapter.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class TutorialDialogueCtr : MonoBehaviour {

	private Model.ref_tutorial _refTutorial;
	/// <summary>
	/// Rows of the global dialogue table whose tutorial_id matches the current tutorial, kept in
	/// table order and indexed by dialogueIdx.
	/// </summary>
	private List<Model.ref_tutorial_dialogue> tutorialDialogueList;
    private Model.ref_tutorial_dialogue tutorialDialogueForAsset;
    /// <summary>
    /// Every line whose text has been shown, in display order; nothing here clears it, so it keeps
    /// growing across createTutorial calls on the same component.
    /// </summary>
    private List<Model.ref_tutorial_dialogue> _dialogueLog = new List<Model.ref_tutorial_dialogue>();

	/// <summary>
	/// Created on the first createTutorial call and reactivated, not rebuilt, on later calls.
	/// </summary>
	private GameObject PF_Dialogue;
	private GameObject typeWriter;

	private UILabel chapterLabel;
	private UILabel chapterTitleLabel;

	private GameObject nextDialogueButton;
	private GameObject skipButton;
	private GameObject showLogButton;

	private UILabel labelCharacterName;
	private UILabel labelContent;
	private UISprite character1;
	private UISprite character2;
	private UISprite character3;
	private UISprite dialogueBackground;

	private UISprite characterSprite;
	private UISprite blackPanel;

	/// <summary>
	/// Index of the line on screen; it starts at -1 so the pre-increment in showDialogue lands on 0
	/// for the first line.
	/// </summary>
	private int dialogueIdx;
	/// <summary>
	/// Number of lines shown so far, counted from 1; NextDialogueButton compares it with the list
	/// size to decide whether another line remains.
	/// </summary>
	private int dialogueCount;

	private GameObject goNextIcon;

	/// <summary>
	/// Set as CoClickSkip starts so the end-of-dialogue handling runs at most once per
	/// createTutorial call.
	/// </summary>
	private bool isDialogueFinish;

	/// <summary>
	/// Coroutine entry point that must be started with StartCoroutine; it needs at least one
	/// dialogue row for the tutorial id, because showDialogue reads index 0 at the end.
	/// </summary>
	public IEnumerator createTutorial(Model.ref_tutorial refTutorial)
	{
		isDialogueFinish = false;
		dialogueIdx = -1;
		dialogueCount = 1;

		_refTutorial = refTutorial;
		tutorialDialogueList = InitGameManager.Ins.data_ref_tutorial_dialogue_list.Where (r => r.tutorial_id == _refTutorial.tutorial_id).ToList();
		// A dialogue object left from an earlier tutorial is reused, and its Title, which the
		// title sequence hides, is switched back on.
		if (PF_Dialogue == null) {
			PF_Dialogue = Instantiate (PrefabManager.Ins.PF_Dialogue) as GameObject;
			PF_Dialogue.transform.parent = SceneManager.Ins.topPanel.transform;
			PF_Dialogue.transform.localPosition = Vector3.zero;
			PF_Dialogue.transform.localScale = Vector3.one;
			PF_Dialogue.name = "tutorial_dialogue";
		} else {
			PF_Dialogue.SetActive (true);
			PF_Dialogue.transform.FindChild ("Title").gameObject.SetActive (true);
		}
        
		blackPanel = PF_Dialogue.transform.FindChild ("BlackPanel").GetComponent<UISprite> (); 

		// Content, which is also the tap area for advancing, stays hidden during the title
		// sequence; showDialogue switches it on.
		PF_Dialogue.transform.FindChild ("Content").gameObject.SetActive (false);

		goNextIcon = PF_Dialogue.transform.FindChild ("Content").FindChild ("ContentData").FindChild ("NextIcon").gameObject;
		goNextIcon.SetActive (false);

		// TutorialCtr's click sprite stays hidden for the whole dialogue; the final branch of
		// CoClickSkip is where it can be shown again.
		gameObject.GetComponent<TutorialCtr> ().spriteClick.gameObject.SetActive (false);


		chapterLabel = PF_Dialogue.transform.FindChild ("Title").FindChild ("TitleData").FindChild ("ChapterLabel").GetComponent<UILabel> ();
		chapterTitleLabel = PF_Dialogue.transform.FindChild ("Title").FindChild ("TitleData").FindChild ("ChapterTitleLabel").GetComponent<UILabel> ();
		chapterLabel.text = _refTutorial.tutorial_chapter.ToString();
		chapterTitleLabel.text = _refTutorial.tutorial_title;

		skipButton = PF_Dialogue.transform.FindChild ("Content").FindChild ("ContentData").FindChild ("SkipButton").gameObject;
		UIEventListener.Get (skipButton).onClick = ClickSkip;

		typeWriter = PF_Dialogue.transform.FindChild ("Content").FindChild ("ContentData").FindChild ("Label").FindChild ("ContentLabel").gameObject;

		// For every tutorial id except the five listed, the title stays up one second here and one
		// more below, about two seconds in all; for the five, the title is hidden at once and
		// neither wait happens.
		if (refTutorial.tutorial_id != 440306 &&
            refTutorial.tutorial_id != 440308 &&
            refTutorial.tutorial_id != 440309 &&
            refTutorial.tutorial_id != 440311 &&
            refTutorial.tutorial_id != 440314) {
			GameObject chapterLabelTween = PF_Dialogue.transform.FindChild("Title").FindChild("TitleData").FindChild("ChapterLabel").gameObject;
			GameObject chapterTitleLabelTween = PF_Dialogue.transform.FindChild("Title").FindChild("TitleData").FindChild("ChapterTitleLabel").gameObject;

			yield return new WaitForSeconds (1.0f);
		}
		else {
			PF_Dialogue.transform.FindChild("Title").gameObject.SetActive (false);
		}
        
		dialogueBackground = PF_Dialogue.transform.FindChild("Content").FindChild("dialogueBG").gameObject.GetComponent<UISprite>();

		if (refTutorial.tutorial_id != 440306 &&
            refTutorial.tutorial_id != 440308 &&
            refTutorial.tutorial_id != 440309 &&
            refTutorial.tutorial_id != 440311 &&
            refTutorial.tutorial_id != 440314) {
			yield return new WaitForSeconds (1.0f);
			PF_Dialogue.transform.FindChild ("Title").gameObject.SetActive (false);
		}

		// The whole Content object is the tap target, so NextClick receives the Content object as
		// its argument.
		nextDialogueButton = PF_Dialogue.transform.FindChild ("Content").gameObject;
		UIEventListener.Get (nextDialogueButton).onClick = NextClick; 

		showLogButton = PF_Dialogue.transform.FindChild ("Content").FindChild ("ContentData").FindChild("ShowLogButton").gameObject;
		showLogButton.SetActive (false);
		
		showDialogue ();
	}

	private void ShowLogButton(GameObject go)
	{
		go.collider.enabled = false;
		GameObject goLog = Instantiate (PrefabManager.Ins.PF_Dialogue_Log) as GameObject;
		goLog.transform.parent = SceneManager.Ins.topPanel.transform;
		goLog.transform.localPosition = Vector3.zero;
		goLog.transform.localScale = Vector3.one;

		DialogueLogCtr dialogueLogCtr = goLog.AddComponent<DialogueLogCtr> ();
		dialogueLogCtr.ShowDialgoueLog (_dialogueLog, go);
	}

	/// <summary>
	/// Advances to the next line and applies all of its presentation; it may only run while
	/// dialogueIdx + 1 is still inside tutorialDialogueList, which NextDialogueButton ensures
	/// through dialogueCount.
	/// </summary>
	private void showDialogue(){

		goNextIcon.SetActive (false);
		++dialogueIdx;
		
		PF_Dialogue.transform.FindChild ("Content").gameObject.SetActive(true);

		int sfxId = tutorialDialogueList[dialogueIdx].sfx_id;

		character1 = PF_Dialogue.transform.FindChild("Content").FindChild("ContentData").FindChild("Character").FindChild("1").GetComponent<UISprite>();
		character2 = PF_Dialogue.transform.FindChild("Content").FindChild("ContentData").FindChild("Character").FindChild("2").GetComponent<UISprite>();
		character3 = PF_Dialogue.transform.FindChild("Content").FindChild("ContentData").FindChild("Character").FindChild("3").GetComponent<UISprite>();

		labelCharacterName = PF_Dialogue.transform.FindChild("Content").FindChild("ContentData").FindChild("Label").FindChild("ChNameLabel").GetComponent<UILabel>();
		labelContent = PF_Dialogue.transform.FindChild("Content").FindChild("ContentData").FindChild("Label").FindChild("ContentLabel").GetComponent<UILabel>();
        
		// Starts a watcher that shows the next icon once this line has finished typing; a new one
		// is started for each line.
		StartCoroutine (TextAniCompliteCheck ());

        tutorialDialogueForAsset = tutorialDialogueList [dialogueIdx];
        DialogueEffectManager.Ins.InitAnimation();

		if (dialogueIdx == 0) {
			StartCoroutine (SoundManager.Instance.PlayBGM (tutorialDialogueList [dialogueIdx].bgm_id));
		} else if ( tutorialDialogueList[dialogueIdx - 1].bgm_id != tutorialDialogueList[dialogueIdx].bgm_id ) {
			StartCoroutine (SoundManager.Instance.PlayBGM (tutorialDialogueList [dialogueIdx].bgm_id));
		}

		int effectId = tutorialDialogueList[dialogueIdx].effect_id;


		// Zero means no effect; these ids start screen or background effects, while the
		// per-character ids are handled in the slot blocks below.
		if (effectId != 0) {
			if (effectId == 460001) {
				//시스템 shake
				StartCoroutine (DialogueEffectManager.Ins.DialgoueShake (PF_Dialogue));
			}
			else if(effectId == 460005)
			{ 
				//비상사태 red
				StartCoroutine(DialogueEffectManager.Ins.RedAlarm(dialogueBackground));
			}
			else if(effectId == 460007)
			{
				//Electro effect
				StartCoroutine(DialogueEffectManager.Ins.ElectroEffect(dialogueBackground, PF_Dialogue));
			}
			else if(effectId == 460008)
			{
				//폭발 effect
				StartCoroutine(DialogueEffectManager.Ins.ExplosionEffect(dialogueBackground, PF_Dialogue));
			}
			else if(effectId == 460006)
            {
				//암전
				StartCoroutine(DialogueEffectManager.Ins.FadeInEffect(blackPanel));
			}
			else if(effectId == 460009)
            {
				//회상 셉피아
				StartCoroutine(DialogueEffectManager.Ins.RemembranceEffect(dialogueBackground));
			}
			else if(effectId == 460013 )
			{
				//all cahracter
				StartCoroutine (DialogueEffectManager.Ins.AllCharacterDamageAnimation(character1.gameObject, character2.gameObject, character3.gameObject ));
			} 
		}

		if (sfxId != 0) {
			StartCoroutine (SoundManager.Instance.PlaySFX (sfxId));
		}

		StartCoroutine(TutorialDataManager.Ins.LoadDialogueBG (8, "StoryBackground", tutorialDialogueList[dialogueIdx].background_id, dialogueBackground));

		// For these effect ids the text waits for the effect animation through
		// ShowDialogueContentDelayPlay; any other id, zero included, puts the text on screen at
		// once.
		if (effectId == 460001 ||
            effectId == 460002 ||
            effectId == 460003 ||
            effectId == 460004 ||
            effectId == 460006 ||
            effectId == 460007 ||
            effectId == 460008) {
			StartCoroutine (ShowDialogueContentDelayPlay (dialogueIdx));
		}
		else {
			PF_Dialogue.transform.FindChild ("Content").FindChild ("ContentData").FindChild ("Label").FindChild ("ContentLabel").GetComponent<TypeWriterEffect> ().SetInit (null);
			ShowDialogueContent (dialogueIdx);
		}

		// Sprites are requested for all three slots even when an id is zero; whether a slot is
		// switched on is decided by the blocks below.
		StartCoroutine (SceneManager.Ins.LoadSpriteCard_C (2, "Card_C", tutorialDialogueForAsset.character1_id.ToString(), character1));
		StartCoroutine (SceneManager.Ins.LoadSpriteCard_C (2, "Card_C", tutorialDialogueForAsset.character2_id.ToString(), character2));
		StartCoroutine (SceneManager.Ins.LoadSpriteCard_C (2, "Card_C", tutorialDialogueForAsset.character3_id.ToString(), character3));

		// A slot with a nonzero id and state 0 is dimmed to grey (70,70,70) at depth 2, behind a
		// state-1 slot at depth 3. A slot with id 0 or any other state keeps its previous enabled
		// flag and colour, since this method never disables it. Damage, shield and heal animations
		// play for this slot in either state.
		if (tutorialDialogueList[dialogueIdx].character1_id != 0 && tutorialDialogueList[dialogueIdx].character1_state == 0) {
			character1.enabled = true;
			character1.color = new Color32 ((byte)70, (byte)70, (byte)70, (byte)255);
			character1.depth = 2;

			//캐릭터 1명 대미지
			if(effectId == 460002)
            {
				StartCoroutine(DialogueEffectManager.Ins.CharacterDamageAnimation(character1.gameObject));
			}
			else if(effectId == 460010)
            {
				StartCoroutine(DialogueEffectManager.Ins.CharacterShieldAnimation(character1.gameObject));
			}
			else if(effectId == 460014)
            {
				StartCoroutine(DialogueEffectManager.Ins.CharacterHealAnimation(character1.gameObject));
			}
		} else if (tutorialDialogueList[dialogueIdx].character1_id != 0 && tutorialDialogueList[dialogueIdx].character1_state == 1) {
			character1.enabled = true;

			if( tutorialDialogueList[dialogueIdx].effect_id != 460009 ) {
				character1.color = Color.white;
			}
			else {
				// With effect 460009, the same id that starts RemembranceEffect on the background,
				// a state-1 character is tinted amber instead of white.
				character1.color = new Color32( (byte) 255, (byte) 193, (byte)32, (byte)255 );
			}

			character1.depth = 3;
            
			//캐릭터 1명 대미지
			if(effectId == 460002)
			{
				StartCoroutine(DialogueEffectManager.Ins.CharacterDamageAnimation(character1.gameObject));
			}
			else if(effectId == 460010)
			{
				StartCoroutine(DialogueEffectManager.Ins.CharacterShieldAnimation(character1.gameObject));
			}
			else if(effectId == 460014)
			{
				StartCoroutine(DialogueEffectManager.Ins.CharacterHealAnimation(character1.gameObject));
			}
		}

		// Slot 2 follows the same rules as slot 1, with its own effect ids 460003, 460011 and
		// 460015.
		if (tutorialDialogueList[dialogueIdx].character2_id != 0 && tutorialDialogueList[dialogueIdx].character2_state == 0) {
			character2.enabled = true;
			character2.color = new Color32 ((byte)70, (byte)70, (byte)70, (byte)255);
			character2.depth = 2;
			if(effectId == 460003)
			{
				StartCoroutine(DialogueEffectManager.Ins.CharacterDamageAnimation(character2.gameObject));
			}
			else if(effectId == 460011)
			{
				StartCoroutine(DialogueEffectManager.Ins.CharacterShieldAnimation(character2.gameObject));
			}
			else if(effectId == 460015)
			{
				StartCoroutine(DialogueEffectManager.Ins.CharacterHealAnimation(character2.gameObject));
			}
		} else if (tutorialDialogueList[dialogueIdx].character2_id != 0 && tutorialDialogueList[dialogueIdx].character2_state == 1) {
			character2.enabled = true;

			if( tutorialDialogueList[dialogueIdx].effect_id != 460009 ) {
				character2.color = Color.white;
			}
			else {
				character2.color = new Color32( (byte) 255, (byte) 193, (byte)32, (byte)255 );
			}

			character2.depth = 3;
			if(effectId == 460003)
			{
				StartCoroutine(DialogueEffectManager.Ins.CharacterDamageAnimation(character2.gameObject));
			}
			else if(effectId == 460011)
			{
				StartCoroutine(DialogueEffectManager.Ins.CharacterShieldAnimation(character2.gameObject));
			}
			else if(effectId == 460015)
			{
				StartCoroutine(DialogueEffectManager.Ins.CharacterHealAnimation(character2.gameObject));
			}
		}

		// Slot 3 follows the same rules, with effect ids 460004, 460012 and 460016.
		if (tutorialDialogueList[dialogueIdx].character3_id != 0 && tutorialDialogueList[dialogueIdx].character3_state == 0) {
			character3.enabled = true;
			character3.color = new Color32 ((byte)70, (byte)70, (byte)70, (byte)255);
			character3.depth = 2;

			if(effectId == 460004)
			{
				StartCoroutine(DialogueEffectManager.Ins.CharacterDamageAnimation(character3.gameObject));
			}
			else if(effectId == 460012)
			{
				StartCoroutine(DialogueEffectManager.Ins.CharacterShieldAnimation(character3.gameObject));
			}
			else if(effectId == 460016)
			{
				StartCoroutine(DialogueEffectManager.Ins.CharacterHealAnimation(character3.gameObject));
			}
		} else if (tutorialDialogueList[dialogueIdx].character3_id != 0 && tutorialDialogueList[dialogueIdx].character3_state == 1) {
			character3.enabled = true;

			if( tutorialDialogueList[dialogueIdx].effect_id != 460009 ) {
				character3.color = Color.white;
			}
			else {
				character3.color = new Color32( (byte) 255, (byte) 193, (byte)32, (byte)255 );
			}
            
			character3.depth = 3;
			
			if(effectId == 460004)
			{
				StartCoroutine(DialogueEffectManager.Ins.CharacterDamageAnimation(character3.gameObject));
			}
			else if(effectId == 460012)
			{
				StartCoroutine(DialogueEffectManager.Ins.CharacterShieldAnimation(character3.gameObject));
			}
			else if(effectId == 460016)
			{
				StartCoroutine(DialogueEffectManager.Ins.CharacterHealAnimation(character3.gameObject));
			}
		}
	}
    
	/// <summary>
	/// A tap while the line is still typing completes it at once, and the tap after that advances
	/// to the next line; taps are ignored while text waits for an effect.
	/// </summary>
	private void NextClick(GameObject go)
	{
        if (DialogueEffectManager.Ins.isDelayDlg)
            return;

        // The collider stays off while the tap is handled and is turned back on in both branches.
        go.GetComponent<BoxCollider> ().enabled = false;
		// An mOffset below the text length means characters are still being revealed; at offset 12
		// of a 40-character line, the label jumps straight to all 40.
		if (typeWriter.GetComponent<TypeWriterEffect>().mOffset < typeWriter.GetComponent<TypeWriterEffect>().mText.Length) {
			typeWriter.GetComponent<TypeWriterEffect> ().mLabel.text = typeWriter.GetComponent<TypeWriterEffect> ().mText;
			typeWriter.GetComponent<TypeWriterEffect> ().mOffset = typeWriter.GetComponent<TypeWriterEffect> ().mText.Length;
			go.GetComponent<BoxCollider> ().enabled = true;

			goNextIcon.SetActive (true);
		} else {
			// NextDialogueButton runs before the collider comes back, so a synchronous
			// showDialogue finishes first.
			NextDialogueButton ();
			go.GetComponent<BoxCollider> ().enabled = true;
		}
	}

	/// <summary>
	/// Polls once per frame until no delayed text is pending and the typewriter has reached the end
	/// of its text, or until the typewriter object is gone. It then shows the next icon if the
	/// dialogue object still exists.
	/// </summary>
	private IEnumerator TextAniCompliteCheck()
	{
		yield return new WaitForSeconds (0.05f);
		while (typeWriter != null) {
			if (!DialogueEffectManager.Ins.isDelayDlg && typeWriter.GetComponent<TypeWriterEffect> ().mOffset >= typeWriter.GetComponent<TypeWriterEffect> ().mText.Length) {
				break;
			}
			yield return null;
		}
        
		if (PF_Dialogue != null) {
			goNextIcon.SetActive (true);
		}
	}

    /// <summary>
    /// Holds this line's text back until DialogueEffectManager reports that its animation has
    /// finished.
    /// </summary>
    private IEnumerator ShowDialogueContentDelayPlay(int _dialogueIdx)
    {
        labelContent.text = string.Empty;
        labelCharacterName.text = string.Empty;

        typeWriter.GetComponent<TypeWriterEffect>().DeleteTextBuffer();

        // While this flag is true, NextClick ignores taps and every completion watcher keeps
        // waiting.
        DialogueEffectManager.Ins.isDelayDlg = true;

        while( DialogueEffectManager.Ins.isAnimation ) {
            // If something else clears isDelayDlg during the wait, the coroutine ends with empty
            // labels and the line is not added to the log.
            if (!DialogueEffectManager.Ins.isDelayDlg)
            {
                yield break;
            }
            yield return null;
        }

		// Typing of the line only starts now, after the effect animation.
		typeWriter.GetComponent<TypeWriterEffect>().SetInit (tutorialDialogueList[_dialogueIdx].content );
		labelCharacterName.text = tutorialDialogueList[_dialogueIdx].teller.ToString();

        //로그 쌓는 용도..
        _dialogueLog.Add(tutorialDialogueList[dialogueIdx]);

        // This watcher first waits 0.05 seconds, and by then isDelayDlg has been cleared below.
        StartCoroutine(TextAniCompliteCheck());

        DialogueEffectManager.Ins.isDelayDlg = false;
    }

	/// <summary>
	/// Immediate path: fills the name and text labels at once and logs the line, without waiting
	/// for any effect.
	/// </summary>
	private void ShowDialogueContent(int _dialogueIdx)
	{
		labelCharacterName.text = tutorialDialogueList[dialogueIdx].teller.ToString();
		labelContent.text = tutorialDialogueList[dialogueIdx].content.ToString();

        //로그 쌓는 용도..
        _dialogueLog.Add(tutorialDialogueList[dialogueIdx]);
    }

	/// <summary>
	/// Skip handler: plays the button sound, then runs the same end-of-dialogue routine as
	/// finishing the last line.
	/// </summary>
	private void ClickSkip(GameObject go)
	{
		StartCoroutine (SoundManager.Instance.PlaySFX (SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		StartCoroutine( CoClickSkip(go) );
	}

	/// <summary>
	/// Guarded by isDialogueFinish so it runs once; it chooses what follows the dialogue from
	/// TutorialDataManager's current chapter and this tutorial's id.
	/// </summary>
	private IEnumerator CoClickSkip(GameObject go)
	{
		if (isDialogueFinish) {
			yield break;
		}
		isDialogueFinish = true;

		// The dialogue is hidden here except for the zero chapter value, TUTORIAL_0_1, TUTORIAL_1
		// and COMPLETE; the first two of these pass PF_Dialogue to the battle or scene loading
		// below.
		if (TutorialDataManager.Ins.currentChapter != 0 && 
			TutorialDataManager.Ins.currentChapter != State.TUTORIAL_CHAPTER.TUTORIAL_0_1 &&
		    TutorialDataManager.Ins.currentChapter != State.TUTORIAL_CHAPTER.TUTORIAL_1 && 
			TutorialDataManager.Ins.currentChapter != State.TUTORIAL_CHAPTER.COMPLETE) {
			PF_Dialogue.SetActive(false);
		}
		
		if (TutorialDataManager.Ins.currentChapter == State.TUTORIAL_CHAPTER.TUTORIAL_0) {
			// go is either the Skip button or the Content tap area, depending on which path
			// started this routine.
			go.GetComponent<BoxCollider>().enabled = false;
			TutorialDataManager.Ins.TutorialBattleStart(PF_Dialogue);
		} 
		else if (TutorialDataManager.Ins.currentChapter == State.TUTORIAL_CHAPTER.TUTORIAL_0_1) {
			SceneManager.Ins.LoadSceneInTutorial ("MainScene", PF_Dialogue, true);
		} 
		else if (TutorialDataManager.Ins.currentChapter == State.TUTORIAL_CHAPTER.TUTORIAL_1) {
			// The black panel stays fully opaque while the next step is set up, and clears only
			// after SetTutorial(2) finishes and both the chapter and TutorialCtr are updated.
			GameObject.Find ("TutorialBlackPanel").GetComponent<UISprite> ().alpha = 1.0f;
			yield return StartCoroutine (TutorialDataManager.Ins.SetTutorial (2));
			TutorialDataManager.Ins.currentChapter = State.TUTORIAL_CHAPTER.TUTORIAL_2;
			gameObject.GetComponent<TutorialCtr> ().UpdateTutorial ();

			GameObject.Find ("TutorialBlackPanel").GetComponent<UISprite> ().alpha = 0.0f;
		}
		else {
			// Shows a popup, then moves it to the EFFECT layer with its collider off; this needs
			// an object named pfCommonPopup(Clone) to exist after the popup call. This check is
			// outside the chain below, so tutorial 440310 also reaches that chain's last branch.
			if (TutorialDataManager.Ins.currentChapter == State.TUTORIAL_CHAPTER.TUTORIAL_4 && _refTutorial.tutorial_id == 440310) {
				PopUpManager.Instance.displayerPopup_ReadyToTouch (Message.Ins.TUTORIAL_OPEN_ARES, null);
				GameObject.Find ("pfCommonPopup(Clone)").gameObject.layer = LayerMask.NameToLayer ("EFFECT");
				GameObject.Find ("pfCommonPopup(Clone)").gameObject.GetComponent<BoxCollider> ().enabled = false;
			} 

			if (TutorialDataManager.Ins.currentChapter == State.TUTORIAL_CHAPTER.TUTORIAL_4 && _refTutorial.tutorial_id == 440312) {
				// Presses the battle start button of the ready-to-battle screen, found by its
				// clone name, then moves this object to the TOP layer.
				ReadyToBattleCtr readyToBattleCtr = GameObject.Find ("PF_ReadyToBattle2(Clone)").GetComponent<ReadyToBattleCtr>();
				readyToBattleCtr.BattleStartButton (readyToBattleCtr.gobattleStartButton);
				gameObject.layer = LayerMask.NameToLayer ("TOP");
			}
			else if (_refTutorial.tutorial_id == 440317) {
				// For tutorial 440317, marks the tutorial as just over before loading MainScene
				// with the dialogue object.
				SceneManager.Ins.isJustTutorialOver = true;
				SceneManager.Ins.LoadSceneInTutorial ("MainScene", PF_Dialogue, true);
			}
			else {
				// In other cases the click sprite hidden by createTutorial is shown again, unless
				// a tutorial card deck is open beside this object.
				if (TutorialDataManager.Ins.currentChapter != State.TUTORIAL_CHAPTER.TUTORIAL_1 && gameObject.transform.parent.FindChild ("PF_TutorialCardDeck(Clone)") == null) {
					gameObject.GetComponent<TutorialCtr> ().spriteClick.gameObject.SetActive (true);
				}
			}
		}
	}

	private void NextDialogueButton()
	{
		if (dialogueCount < tutorialDialogueList.Count) {
			++dialogueCount;
			showDialogue ();
		} else if (dialogueCount == tutorialDialogueList.Count) {
			if( isDialogueFinish ) {
				return;
			}

			StartCoroutine(CoClickSkip(nextDialogueButton));
		}
	}
}
