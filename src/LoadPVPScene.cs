/*
 * Sets up the PVP scene. Awake records the scene name, finds the UI root and the PVPUIManager
 * component, starts the PVP prefab load and calls DisableSystemUI.DisableNavUI. Start waits one
 * frame and scales the anchor objects. It then runs the PVPDataManager requests one after another,
 * and only when all of them have finished does it initialise the UI and tell SceneManager that
 * loading is complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using State;
using System;

public class LoadPVPScene : MonoBehaviour
{
	private PVPUIManager pvpUIManager;
	
	public GameObject reward_Popup;
    public GameObject enemyAttack_Popup;

    private Transform uiRoot_Transfrom;

    private Transform _sceneManager;

    void Awake()
	{
        SceneManager.Ins.s_currentScene = "PVPScene";
        uiRoot_Transfrom = transform.FindChild("UIRoot");
        pvpUIManager = uiRoot_Transfrom.FindChild("PVPUIManager").GetComponent<PVPUIManager>();
        StartCoroutine(PrefabManager.Ins.LoadPVPScenePrefab());
        DisableSystemUI.DisableNavUI();
    }

    IEnumerator Start()
    {
        // Defers everything below by one frame, so it runs after every Start called in this frame.
        yield return null;
        SceneManager.Ins.SetScaleScreenSize(uiRoot_Transfrom.FindChild("AnchorTopLeft").gameObject);
        SceneManager.Ins.SetScaleScreenSize(uiRoot_Transfrom.FindChild("AnchorBottomRight").gameObject);
        SceneManager.Ins.SetScaleScreenSize(uiRoot_Transfrom.FindChild("PVPUIManager").gameObject);
        _sceneManager = GameObject.Find("_SceneManager").transform;
        Transform topPanel = _sceneManager.FindChild("PF_SceneManagerRoot(Clone)").FindChild("AnchorCenter").FindChild("TopPanel");

        PVPDataManager.Ins.pvpEnemyAttack_UpdateCheck = true;

        DateTime startTime = DateTime.Now;
        // Each yield return waits for its request coroutine to finish, so the five loads run in
        // order and Init_PVPScene sees all their results.
        yield return StartCoroutine(PVPDataManager.Ins.GetMyPVPInfo());
        yield return StartCoroutine(PVPDataManager.Ins.GetPVPCardDeck());
        yield return StartCoroutine(PVPDataManager.Ins.Load_EnemyUserInfo_List(0));
        yield return StartCoroutine(PVPDataManager.Ins.Check_PVPVictoryBuff());
        yield return StartCoroutine(PVPDataManager.Ins.Load_PVPStore_Info(1));
        pvpUIManager.Init_PVPScene();
        SceneManager.Ins.CompleteToLoadScene();
    }
}
