using UnityEngine;
using System.Linq;

/// <summary>
/// The lobby's planet panel: one button per planet (ares, the first, is public for the tutorial);
/// a tap opens the mission map of that planet. Close returns to the lobby menus.
/// </summary>
public class PlanetCtr : MonoBehaviour
{
    private const int ARES_PLANET_ID = 130101;

    public csLoadMainPage csLoadMainPage { get; set; }
    public GameObject ares { get; private set; }

    void Awake()
    {
        ares = transform.FindChild("ButtonAres").gameObject;
        UIEventListener.Get(ares).onClick = ClickAres;
        UIEventListener.Get(transform.FindChild("ButtonClose").gameObject).onClick = ClickClose;
    }

    public void ClickAres(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        MissionDataManager.Ins.currentPlanet = ARES_PLANET_ID;
        MissionDataManager.Ins.enterFromPlanet = true;
        SceneManager.Ins.LoadSceneInPlanetSelect("MissionSelectScene", gameObject, true);
    }

    void ClickClose(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        gameObject.SetActive(false);
        if (csLoadMainPage != null)
        {
            csLoadMainPage.MainSceneOnOff(true);
        }
    }
}
