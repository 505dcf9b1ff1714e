/*
 * Handles the raid map's bottom menu, which RaidMapManager attaches to the mainMenu object in
 * Awake. Four named child buttons each lead to another scene. Each handler first turns off the
 * tapped button's collider to block repeat taps and then plays a short scale pulse.
 */
using UnityEngine;
using System.Collections;

public class RaidMenuCtr : MonoBehaviour
{
    private GameObject goHomeButton;
    private GameObject goCardDeckButton;
    private GameObject goShopButton;
    private GameObject GachaButton;

    private void Awake()
    {
        goHomeButton = transform.FindChild("buttonHome").gameObject;
        goCardDeckButton = transform.FindChild("buttonCardDeck").gameObject;
        goShopButton = transform.FindChild("buttonShop").gameObject;
        GachaButton = transform.FindChild("buttonGacha").gameObject;

        UIEventListener.Get(goHomeButton).onClick = this.ClickHomeButton;
        UIEventListener.Get(goCardDeckButton).onClick = this.ClickCardDeckButton;
        UIEventListener.Get(goShopButton).onClick = this.ClickShopButton;
        UIEventListener.Get(GachaButton).onClick = this.ClickGachaButton;
    }

    private void ClickHomeButton(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

        StartCoroutine(ClickEffect(go));

        // 이 씬에서 BGM을 직접 넣어주었으므로 메인 씬으로 갈때는 삭제 후 씬 변경.
        if (GameObject.Find("PLAY_BGM") != null)
        {
            Destroy(GameObject.Find("PLAY_BGM"));
        }

        // NONE on the home path and RAID_MAP_SCENE on the card deck path tell the next scene where
        // the player came from.
        CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.NONE;

        SceneManager.Ins.LoadScene("MainScene");
        StartCoroutine(SoundManager.Instance.PlayBGM(SoundManager.BGM_STATE.MAIN_BGM));
    }

    private void ClickCardDeckButton(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

        StartCoroutine(ClickEffect(go));

        // card eidt에서 쓰는 것과 mainscene에서 공용으로 씀.
        CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.RAID_MAP_SCENE;

        SceneManager.Ins.LoadScene("CardInvenScene");
        StartCoroutine(SoundManager.Instance.PlayBGM(SoundManager.BGM_STATE.MAIN_BGM));
    }

    private void ClickShopButton(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

        StartCoroutine(ClickEffect(go));

        StartCoroutine(CreateShop());
    }

    private void ClickGachaButton(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

        SceneManager.Ins.s_beforeScene = "RaidMapScene";
        StartCoroutine(MoveGachaScene(go));
    }

    IEnumerator MoveGachaScene(GameObject go)
    {
        // The gacha scene loads only after the 0.1 s pulse ends, while the other buttons load at
        // once.
        yield return StartCoroutine(ClickEffect(go));

        GachaDataManager.Ins.whatIsGacha = "generalGacha";
        GachaDataManager.Ins.fromSceneToGachaScene = "RaidMapScene";

        SceneManager.Ins.LoadScene("GachaScene");

    }

    /// <summary>
    /// Plays the button sound and pulses the button scale 0.8, then 1.05, then 1 in 0.05 s steps.
    /// </summary>
    private IEnumerator ClickEffect(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        TweenScale.Begin(go, 0.05f, new Vector3(0.8f, 0.8f, 1f));
        yield return new WaitForSeconds(0.05f);

        TweenScale.Begin(go, 0.05f, new Vector3(1.05f, 1.05f, 1f));
        yield return new WaitForSeconds(0.05f);

        TweenScale.Begin(go, 0.05f, new Vector3(1f, 1f, 1f));
    }

    private IEnumerator CreateShop()
    {
        // Waits one frame before the shop scene loads.
        yield return null;

        SceneManager.Ins.LoadScene("ShopScene");
    }
}
