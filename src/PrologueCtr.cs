/*
 * Plays a seven-scene prologue. Each scene first shows a caption that fades in and out with its
 * own sound, then activates one scene object and plays its sounds on fixed waits. Start begins the
 * theme music and the PlayPrologue coroutine. When the prologue ends, or when ClickSkip runs, the
 * prologue_version from csStartSceneManager is saved to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class PrologueCtr : MonoBehaviour
{
    private GameObject Title;
    private GameObject text;
    private GameObject sceneObject;
    private GameObject buttonSkip;
    private UILabel prologueText;
    private GameObject soundGame;

    public AudioSource audioSource;

    /// <summary>
    /// Holds the seven scene children named "1" to "7", filled in Awake. PlayScene indexes them by
    /// scene number minus one.
    /// </summary>
    private GameObject[] scene = new GameObject[7];

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        Title = transform.FindChild("Title").gameObject;
        text = transform.FindChild("Text").gameObject;
        sceneObject = transform.FindChild("Scene").gameObject;
        buttonSkip = transform.FindChild("Button").gameObject;
        // The skip button starts hidden.
        buttonSkip.SetActive(false);
        prologueText = text.transform.FindChild("labelPrologue").gameObject.GetComponent<UILabel>();
        scene[0] = sceneObject.transform.FindChild("1").gameObject;
        scene[1] = sceneObject.transform.FindChild("2").gameObject;
        scene[2] = sceneObject.transform.FindChild("3").gameObject;
        scene[3] = sceneObject.transform.FindChild("4").gameObject;
        scene[4] = sceneObject.transform.FindChild("5").gameObject;
        scene[5] = sceneObject.transform.FindChild("6").gameObject;
        scene[6] = sceneObject.transform.FindChild("7").gameObject;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // The theme plays from a new root GameObject created here. It is not a child of this
        // prologue, so destroying the prologue does not remove it.
        soundGame = new GameObject();
        audioSource = soundGame.AddComponent<AudioSource>();
        audioSource.audio.clip = Resources.Load("Audio/prologueTheme") as AudioClip;
        print(audioSource.audio.clip.name);
        audioSource.audio.Play();

        StartCoroutine(this.PlayPrologue());
    }

    /// <summary>
    /// Clicks the skip.
    /// </summary>
    /// <param name="go">Go.</param>
    private void ClickSkip(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        // Stores the prologue_version read from the StartSceneManager object before destroying the
        // prologue. That object must exist with a csStartSceneManager component, or the chained
        // call fails.
        PlayerPrefs.SetInt("prologue_version", GameObject.Find("StartSceneManager").
            GetComponent<csStartSceneManager>().prologue_version);
        
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Texts the animation.
    /// </summary>
    private IEnumerator TextAnimation()
    {
        // Snaps the caption to transparent and plays its sound. It then fades in over 1.5 s, holds
        // 1 s and fades out over 1.5 s, about 4 s in all. Each wait polls the tween until the
        // tween disables itself at the end.
        TweenAlpha.Begin(text, 0f, 0f);
        this.prologueText.GetComponent<UIPlaySound>().Play();

        TweenAlpha ta1 = TweenAlpha.Begin(text, 1.5f, 1f);
        while (ta1.enabled)
        {
            yield return null;
        }
        yield return new WaitForSeconds(1f);

        ta1 = TweenAlpha.Begin(text, 1.5f, 0f);
        while (ta1.enabled)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Plays the prologue.
    /// </summary>
    /// <returns>The prologue.</returns>
    private IEnumerator PlayPrologue()
    {
        // The title fades out over 4 s before the first caption.
        TweenAlpha alphaTitle = TweenAlpha.Begin(Title, 4f, 0f);
        while (alphaTitle.enabled)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);

        #region 1장면
        // Scene 1 uses the clip already set on the caption's UIPlaySound. Later scenes first load
        // text2 to text7 into it.
        prologueText.text = Message.Ins.PROLOGUE_SCENE1;
        yield return StartCoroutine(this.TextAnimation());

        // Every scene follows the same order. The container is hidden while the caption is set and
        // animated. Then the container is shown with only the current scene active, its sounds
        // play and a fixed wait follows.
        sceneObject.SetActive(true);
        PlayScene(1);
        scene[0].GetComponent<UIPlaySound>().Play();

        yield return new WaitForSeconds(0.5f);
        scene[0].transform.FindChild("craft").FindChild("warningLight").GetComponent<UIPlaySound>().Play();
        yield return new WaitForSeconds(1f);
        // Disabling the craft's rotation tween for one second and then enabling it again pauses
        // the craft's motion briefly.
        scene[0].transform.FindChild("craft").GetComponent<TweenRotation>().enabled = false;
        yield return new WaitForSeconds(1f);
        scene[0].transform.FindChild("craft").GetComponent<TweenRotation>().enabled = true;
        yield return new WaitForSeconds(3f);

        #endregion

        #region 2장면
        // Hiding the container first leaves only the caption on screen.
        sceneObject.SetActive(false);

        prologueText.text = Message.Ins.PROLOGUE_SCENE2;
        prologueText.GetComponent<UIPlaySound>().audioClip = Resources.Load("Audio/text2", typeof(AudioClip)) as AudioClip;
        yield return StartCoroutine(this.TextAnimation());

        sceneObject.SetActive(true);
        PlayScene(2);
        scene[1].GetComponent<UIPlaySound>().Play();
        yield return new WaitForSeconds(5f);

        scene[1].transform.FindChild("AfterCraft").FindChild("emergency").GetComponent<UIPlaySound>().Play();
        yield return new WaitForSeconds(6f);
        #endregion

        #region 3장면
        sceneObject.SetActive(false);

        prologueText.text = Message.Ins.PROLOGUE_SCENE3;
        prologueText.GetComponent<UIPlaySound>().audioClip = Resources.Load("Audio/text3", typeof(AudioClip)) as AudioClip;
        yield return StartCoroutine(this.TextAnimation());

        sceneObject.SetActive(true);
        PlayScene(3);
        yield return new WaitForSeconds(3f);
        #endregion

        #region 4장면
        sceneObject.SetActive(false);

        prologueText.text = Message.Ins.PROLOGUE_SCENE4;
        prologueText.GetComponent<UIPlaySound>().audioClip = Resources.Load("Audio/text4", typeof(AudioClip)) as AudioClip;
        yield return StartCoroutine(this.TextAnimation());

        sceneObject.SetActive(true);
        PlayScene(4);
        yield return new WaitForSeconds(3f);
        #endregion

        #region 5장면
        sceneObject.SetActive(false);

        prologueText.text = Message.Ins.PROLOGUE_SCENE5;
        prologueText.GetComponent<UIPlaySound>().audioClip = Resources.Load("Audio/text5", typeof(AudioClip)) as AudioClip;
        yield return StartCoroutine(this.TextAnimation());

        sceneObject.SetActive(true);
        PlayScene(5);
        scene[4].GetComponent<UIPlaySound>().Play();
        yield return new WaitForSeconds(3f);
        #endregion

        #region 6장면
        sceneObject.SetActive(false);

        prologueText.text = Message.Ins.PROLOGUE_SCENE6;
        prologueText.GetComponent<UIPlaySound>().audioClip = Resources.Load("Audio/text6", typeof(AudioClip)) as AudioClip;
        yield return StartCoroutine(this.TextAnimation());

        sceneObject.SetActive(true);
        PlayScene(6);
        scene[5].GetComponent<UIPlaySound>().Play();
        yield return new WaitForSeconds(1f);
        scene[5].transform.FindChild("cab").GetComponent<UIPlaySound>().Play();
        yield return new WaitForSeconds(6f);
        #endregion

        #region 7장면
        sceneObject.SetActive(false);

        prologueText.text = Message.Ins.PROLOGUE_SCENE7;
        prologueText.GetComponent<UIPlaySound>().audioClip = Resources.Load("Audio/text7", typeof(AudioClip)) as AudioClip;
        yield return StartCoroutine(this.TextAnimation());

        sceneObject.SetActive(true);
        PlayScene(7);
        scene[6].GetComponent<UIPlaySound>().Play();
        yield return new WaitForSeconds(5.5f);
        #endregion

        // After scene 7, the container fades out over 5 s. Then the version is saved and
        // SceneManager's isPrologueDone is set.
        TweenAlpha ta = TweenAlpha.Begin(sceneObject, 5f, 0f);
        while (ta.enabled)
        {
            yield return null;
        }

        PlayerPrefs.SetInt("prologue_version", GameObject.Find("StartSceneManager").
            GetComponent<csStartSceneManager>().prologue_version);
        SceneManager.Ins.isPrologueDone = true;

        // The object is moved to local x 1500 instead of being destroyed, so it stays in the
        // scene.
        this.gameObject.transform.localPosition = new Vector3(1500f, 0f, 0f);
    }

    private void PlayScene(int sceneNumber)
    {
        // Activates only scene[sceneNumber - 1] and deactivates the other six, e.g. PlayScene(3)
        // shows index 2. A number outside 1 to 7 leaves all seven inactive.
        int count = sceneNumber;

        for (int i = 0; i < 7; i++)
        {
            if ((count - 1) == i)
            {
                scene[i].SetActive(true);
            }
            else
            {
                scene[i].SetActive(false);
            }
        }
    }
}
