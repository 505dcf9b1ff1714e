using UnityEngine;
using System.Linq;

/// <summary>
/// Panel of the mission menu for moving to another planet: one button per planet ("Planet_" + id
/// under "Planets"), which opens that planet's first stage; close destroys the panel.
/// </summary>
public class PlanetMovePlanelCtr : MonoBehaviour
{
    void Awake()
    {
        UIEventListener.Get(transform.FindChild("ButtonClose").gameObject).onClick = ClickClose;
        Transform planets = transform.FindChild("Planets");
        foreach (int id in InitGameManager.Ins.data_ref_stage_list.Select(r => r.planet_id).Distinct())
        {
            int planetId = id;
            UIEventListener.Get(planets.FindChild("Planet_" + planetId).gameObject).onClick = (go) => ClickPlanet(go, planetId);
        }
    }

    void ClickPlanet(GameObject go, int planetId)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        MissionDataManager.Ins.currentPlanet = planetId;
        SceneManager.Ins.LoadScene("MissionSelectScene");
        Destroy(gameObject);
    }

    void ClickClose(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        Destroy(gameObject);
    }
}
