/*
 * Downloads a list of asset bundle records from a web page and stores them in assetInfoList. It
 * then loads the requested bundles through Unity's WWW cache into a map keyed by URL plus version,
 * and returns atlases, sounds and prefabs loaded from them. Requests go into the
 * LoadAssetBundleList queue. A single LoadingAssetBundle coroutine, guarded by isLoadingAsset,
 * drains that queue, while the test and start-scene loaders drain it inline, the latter with a
 * progress bar and a one-time Wi-Fi prompt. GetAssetInfoListFromData creates the bundle map, so it
 * has to run before any load, lookup or unload.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Model;
using System.Linq;

public class LoadAssetManager : MonoBehaviour {
    //与服务器通信使用变量
    private bool isLoadingAsset = false;
    private static LoadAssetManager instance = null;

    /// <summary>
    /// Pending bundles. An entry leaves the queue once its key is in the map or after one download
    /// attempt, even a failed one.
    /// </summary>
    public List<bl_assetbundle> LoadAssetBundleList;
    //assetbundle接口查询所得数据
    public List<bl_assetbundle> assetInfoList;
    /// <summary>
    /// Keyed by full bundle URL followed by the version as text, e.g. GetUrl("Skill") + "3".
    /// </summary>
    Dictionary<string, AssetBundleRef> dictAssetBundleRefs;

    /// <summary>
    /// Reused on every pass of the start-scene loader; the test loader and LoadingAssetBundle
    /// declare locals of the same name instead.
    /// </summary>
    private List<bl_assetbundle> LoadAssetListTemp;

    /// <summary>
    /// Set when the Wi-Fi popup is first shown, so later downloads on this instance skip it.
    /// </summary>
    public bool isDownloadAssetBundle;


    //单例模式
    public static LoadAssetManager Ins
    {
        get
        {
            // Prefers a component already in the scene; a new GameObject is made only if none
            // exists.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(LoadAssetManager)) as LoadAssetManager;
            }

            if (instance == null)
            {
                GameObject go = new GameObject("_LoadAssetManager");
                instance = go.AddComponent<LoadAssetManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        // Keeps the loaded bundle map alive across scene changes.
        DontDestroyOnLoad(this.gameObject);
    }

    public void shutdown()
    {
        Destroy(this);
    }


    //从WEB获取ASSET BUNDLE 数据
    public IEnumerator AssetBundleDataLoadFromWeb()
    {
        // Waits one frame before sending the request.
        yield return null;

        string send_url = Define.Ins.serverPath + "page/LoadAssetBundle/LoadAssetBundle.aspx";

        WWW www = new WWW(send_url);
        yield return www;

        // On a request error nothing is parsed, and the lists and map keep whatever they held
        // before.
        if (www.error != null)
        {
            yield break;
        }

        // The response body is Base64 text wrapping a JSON object whose "data" entry is a list of
        // bundle records.
        string serializeString = Common.Base64Decode(www.text);

        var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        GetAssetInfoListFromData((System.Collections.IList)reader["data"]);
    }

    //反序列化
    public void GetAssetInfoListFromData(System.Collections.IList datum)
    {
        // Every call starts from empty collections, including a new bundle map.
        dictAssetBundleRefs = new Dictionary<string, AssetBundleRef>();
        LoadAssetBundleList = new List<bl_assetbundle>();
        assetInfoList = new List<bl_assetbundle>();

        foreach (System.Collections.IDictionary dataInfo in datum)
        {
            bl_assetbundle DataBaseAsset = new bl_assetbundle();

            // Values go through ToString before Convert.ToInt32, so both JSON numbers and numeric
            // strings parse.
            DataBaseAsset.assetbundle_no = Convert.ToInt32(dataInfo["assetbundle_no"].ToString());
            DataBaseAsset.assetbundle_name = dataInfo["assetbundle_name"].ToString();
            DataBaseAsset.version_no = Convert.ToInt32(dataInfo["version_no"].ToString());
            assetInfoList.Add(DataBaseAsset);
        }
    }

    public bl_assetbundle GetAssetInfo(int id, string size)
    {
        // An id of 0 means no bundle: nothing is queued and null is returned.
        if (id != 0)
        {
            // Matches on both number and name; SingleOrDefault yields null when nothing matches
            // and throws when more than one record does.
            bl_assetbundle dba = Ins.assetInfoList.Where(r => r.assetbundle_no == id).Where(r => r.assetbundle_name == size).SingleOrDefault();
            LoadAssetBundleList.Add(dba);

            // If a loader is already running, it picks up this item because it copies the queue
            // again on each outer pass.
            if (!isLoadingAsset)
            {
                isLoadingAsset = true;
                StartCoroutine(LoadingAssetBundle());
            }

            // The record is returned before its download finishes; the Get methods return null
            // until it is in the map.
            return dba;
        }

        return null;
    }

    /// <summary>
    /// Queues every known bundle. If another loader is running, this waits until isLoadingAsset
    /// turns false rather than starting a second one.
    /// </summary>
    public IEnumerator AllAssetBundleLoad()
    {
        for (int i = 0; i < assetInfoList.Count; i++)
        {
            LoadAssetBundleList.Add(assetInfoList[i]);
        }

        if (!isLoadingAsset)
        {
            isLoadingAsset = true;

            yield return StartCoroutine(LoadingAssetBundle());
        }
        else
        {
            while (isLoadingAsset)
            {
                yield return null;
            }
        }

        
    }


    //Local Scene에서 Asset관련 Test용
    public IEnumerator AllAssetBundleLoadForTest()
    {
        // Fetches the list first, then downloads inline rather than through LoadingAssetBundle,
        // and finally raises the init flag.
        yield return StartCoroutine(AssetBundleDataLoadFromWeb());

        for (int i = 0; i < assetInfoList.Count; i++)
        {
            LoadAssetBundleList.Add(assetInfoList[i]);
        }

        isLoadingAsset = true;


        // Each pass walks a copy of the queue, so removing items from the live list does not break
        // the foreach.
        while (LoadAssetBundleList.Count != 0)
        {
            List<bl_assetbundle> LoadAssetListTemp = new List<bl_assetbundle>(LoadAssetBundleList);
            foreach (bl_assetbundle item in LoadAssetListTemp)
            {
                string url = GetUrl(item.assetbundle_name);
                string keyName = url + item.version_no.ToString();

                if (dictAssetBundleRefs.ContainsKey(keyName))
                {
                    LoadAssetBundleList.Remove(item);
                    continue;
                }
                else
                {
                    // LoadFromCacheOrDownload needs Caching.ready before it is called.
                    while (!Caching.ready)
                    {
                        yield return null;
                    }

                    // With the same URL and version, a cached copy is reused instead of
                    // downloading again.
                    using (WWW www = WWW.LoadFromCacheOrDownload(url, item.version_no))
                    {
                        yield return www;
                        if (www.error == null)
                        {
                            AssetBundleRef abRef = new AssetBundleRef(url, item.version_no);
                            abRef.assetBundle = www.assetBundle;
                            dictAssetBundleRefs.Add(keyName, abRef);
                        }
                    }

                    // Removed even when the download failed, so a failed bundle is not retried and
                    // stays out of the map.
                    LoadAssetBundleList.Remove(item);
                }
            }
        }

        LoadAssetBundleList.Clear();

        isLoadingAsset = false;
        InitGameManager.Ins.isAssetBundleLoad = true;
    }

    /// <summary>
    /// Same flow as the test loader, driving the slider, counter label and loading sprite passed
    /// in.
    /// </summary>
    public IEnumerator AllAssetBundleLoadForStartScene(GameObject progressBar, UILabel currentCount, UISprite spriteLoading)
    {
        yield return StartCoroutine(AssetBundleDataLoadFromWeb());

        for (int i = 0; i < assetInfoList.Count; i++)
        {
            LoadAssetBundleList.Add(assetInfoList[i]);
        }

        UISlider progressbar = progressBar.GetComponent<UISlider>();

        isLoadingAsset = true;
        // Fixed at the start for the counter: with 5 total and 2 still queued, the label reads "4
        // / 5".
        int totalCount = LoadAssetBundleList.Count;
        while (LoadAssetBundleList.Count != 0)
        {
            if(LoadAssetListTemp == null)
            {
                LoadAssetListTemp = new List<bl_assetbundle>(LoadAssetBundleList);
            }
            else
            {
                LoadAssetListTemp.Clear();
                LoadAssetListTemp.AddRange(LoadAssetBundleList);
            }

            while (!Caching.ready)
            {
                yield return null;
            }

            for (int i = 0; i < LoadAssetListTemp.Count; i++ )
            {
                currentCount.text = (totalCount - LoadAssetBundleList.Count + 1).ToString() + " / " + totalCount;
                string url = GetUrl(LoadAssetListTemp[i].assetbundle_name);
                string keyName = url + LoadAssetListTemp[i].version_no.ToString();

                if (dictAssetBundleRefs.ContainsKey(keyName))
                {
                    LoadAssetBundleList.Remove(LoadAssetListTemp[i]);
                    continue;
                }
                else
                {
                    using (WWW www = WWW.LoadFromCacheOrDownload(url, LoadAssetListTemp[i].version_no))
                    {
                        while (!www.isDone)
                        {
                            // Once progress is positive and the slider is still hidden, the Wi-Fi
                            // popup appears first (only once). The loop blocks until
                            // SceneManager.Ins.isWifiUseConfirm is true, then swaps the spinner
                            // for the counter and slider.
                            if (www.progress > 0)
                            {
                                if (!progressbar.gameObject.activeSelf)
                                {
                                    if(!isDownloadAssetBundle)
                                    {
                                        isDownloadAssetBundle = true;
                                        string wifiComment = Message.Ins.WIFI_ONLY;
                                        PopUpManager.Instance.PopUp_YesORNo(wifiComment, ClickWifi);
                                        while (!SceneManager.Ins.isWifiUseConfirm)
                                        {
                                            yield return null;
                                        }
                                    }

                                    spriteLoading.gameObject.SetActive(false);
                                    currentCount.gameObject.SetActive(true);
                                    progressbar.gameObject.SetActive(true);
                                }
                            }

                            progressbar.value = www.progress;
                            yield return null;
                        }

                        // The request is already done here, so this yield only waits a frame.
                        yield return www;
                        if (www.error == null)
                        {
                            AssetBundleRef abRef = new AssetBundleRef(url, LoadAssetListTemp[i].version_no);
                            abRef.assetBundle = www.assetBundle;
                            dictAssetBundleRefs.Add(keyName, abRef);
                        }

                    }

                    LoadAssetBundleList.Remove(LoadAssetListTemp[i]);
                }
            }
        }

        // Puts the UI back in its idle state: spinner shown, counter and slider hidden.
        progressbar.gameObject.SetActive(false);
        currentCount.gameObject.SetActive(false);
        spriteLoading.gameObject.SetActive(true);

        LoadAssetBundleList.Clear();
        isLoadingAsset = false;
        InitGameManager.Ins.isAssetBundleLoad = true;
        
    }



     void ClickWifi(GameObject go)
    {
        // Disabling the collider stops a second tap while the confirm coroutine runs.
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        StartCoroutine(CoClickWifi(go));
    }

    IEnumerator CoClickWifi(GameObject go)
    {
        // The flag is set only after VerifyNetworkState finishes, which releases the waiting
        // start-scene loader. The object two levels above the button is then destroyed.
        yield return StartCoroutine(SceneManager.Ins.VerifyNetworkState());
        SceneManager.Ins.isWifiUseConfirm = true;
        GameObject.Destroy(go.transform.parent.parent.gameObject);
    }




    //Json에 담긴 Asset Bundle 계속 로딩
    private IEnumerator LoadingAssetBundle()
    {
        while (LoadAssetBundleList.Count != 0)
        {
            // Yielding one frame first lets items queued in the same frame join this pass.
            yield return null;
            List<bl_assetbundle> LoadAssetListTemp = new List<bl_assetbundle>(LoadAssetBundleList);
            foreach (bl_assetbundle item in LoadAssetListTemp)
            {
                string url = GetUrl(item.assetbundle_name);
                string keyName = url + item.version_no.ToString();

                if (dictAssetBundleRefs.ContainsKey(keyName))
                {
                    LoadAssetBundleList.Remove(item);
                    continue;
                }
                else
                {
                    // Downloads run one after another, each waiting for the previous one.
                    yield return StartCoroutine(DownloadAssetBundle(item));
                    LoadAssetBundleList.Remove(item);
                }
            }
        }

        // Clearing isLoadingAsset lets the next GetAssetInfo call start a fresh loader.
        LoadAssetBundleList.Clear();

        isLoadingAsset = false;
    }

    private string GetUrl(string url)
    {
        // For example, the name "Skill" becomes cdnPath + platform path + "Skill.unity3d".
        return Define.Ins.cdnPath + Common.GetPlatformPath() + url + ".unity3d";
    }

    public UIAtlas GetUIAtlas(bl_assetbundle dba)
    {        
        AssetBundle temp = GetAssetBundle(dba);

        if (temp == null)
        {
            return null;
        }

        // The atlas asset is named after the bundle, e.g. bundle "Skill" yields "SkillAtlas".
        return temp.Load(dba.assetbundle_name + "Atlas", typeof(UIAtlas)) as UIAtlas;

    }

    public UIAtlas GetUIAtlasFromAssetBundle(bl_assetbundle dba, string atlasName)
    {
        AssetBundle temp = GetAssetBundle(dba);

        if(temp == null)
        {
            return null;
        }

        return temp.Load(atlasName, typeof(UIAtlas)) as UIAtlas;    
    }

    public AudioClip GetSoundFromAssetBundle(bl_assetbundle dba, string soundName)
    {
        AssetBundle temp = GetAssetBundle(dba);

        if (temp == null)
        {
            return null;
        }

        return temp.Load(soundName, typeof(AudioClip)) as AudioClip;   
    }

    public void UnloadSkillFromAssetBundle()
    {
        // Looks up the record with number 10 and name "Skill" from the downloaded list.
        bl_assetbundle dba = LoadAssetManager.Ins.assetInfoList
                                        .Where(r => r.assetbundle_no == 10)
                                        .Where(r => r.assetbundle_name == "Skill")
                                        .SingleOrDefault();

        AssetBundle temp = GetAssetBundle(dba);

        if (temp == null)
        {
            return;
        }

        // Unload(true) also destroys objects already loaded from this bundle; its entry is removed
        // from the map.
        Unload(dba, true);
    }

    public GameObject GetSkillFromAssetBundle(bl_assetbundle dba, string skillID)
    {
        AssetBundle temp = GetAssetBundle(dba);

        if (temp == null)
        {
            return null;
        }

        return temp.Load(skillID, typeof(GameObject)) as GameObject;
    }

    public GameObject GetPrefabFromAssetBundle(bl_assetbundle dba, string prefabName)
    {
        AssetBundle temp = GetAssetBundle(dba);

        if (temp == null)
        {
            return null;
        }
        return temp.Load(prefabName, typeof(GameObject)) as GameObject;
    }


    private AssetBundle GetAssetBundle(bl_assetbundle dba)
    {
        string url = GetUrl(dba.assetbundle_name);
        string keyName = url + dba.version_no.ToString();

        AssetBundleRef abRef;

        // Null when the bundle was never loaded, failed to load, or has been unloaded.
        if (dictAssetBundleRefs.TryGetValue(keyName, out abRef))
        {
            return abRef.assetBundle;
        }

        return null;
    }


    //Asset Bundle 다운로드 받기
    private IEnumerator DownloadAssetBundle(bl_assetbundle dba)
    {
        string url = GetUrl(dba.assetbundle_name);
        string keyName = url + dba.version_no.ToString();

        while (!Caching.ready)
        {
            yield return null;
        }

        using (WWW www = WWW.LoadFromCacheOrDownload(url, dba.version_no))
        {
            yield return www;
            // On error the map is left unchanged; the caller still removes the item from the
            // queue.
            if (www.error != null)
            {
                yield break;
            }

            AssetBundleRef abRef = new AssetBundleRef(url, dba.version_no);
            abRef.assetBundle = www.assetBundle;
            // Dictionary.Add throws on a duplicate key; both callers check ContainsKey for this
            // key before starting the download.
            dictAssetBundleRefs.Add(keyName, abRef);

        }

    }

    public IEnumerator UnloadAll()
    {
        yield return null;

        Debug.Log(dictAssetBundleRefs.Count);

        foreach (KeyValuePair<string, AssetBundleRef> item in dictAssetBundleRefs)
        {
            // Unload(false) frees the bundle's data but keeps objects already loaded from it.
            item.Value.assetBundle.Unload(false);
            item.Value.assetBundle = null;
        }

        dictAssetBundleRefs.Clear();
        dictAssetBundleRefs = null;
        // A fresh empty map, so later loads and lookups keep working after a full unload.
        dictAssetBundleRefs = new Dictionary<string, AssetBundleRef>();
    }

    public void Unload(bl_assetbundle dba, bool allObjects)
    {
        string url = GetUrl(dba.assetbundle_name);
        string keyName = url + dba.version_no.ToString();

        AssetBundleRef abRef;

        if (dictAssetBundleRefs.TryGetValue(keyName, out abRef))
        {
            // With allObjects true, objects loaded from the bundle are destroyed as well. Removing
            // the key makes GetAssetBundle return null and lets the bundle be loaded again.
            abRef.assetBundle.Unload(allObjects);
            abRef.assetBundle = null;
            dictAssetBundleRefs.Remove(keyName);
        }
    }

    /// <summary>
    /// Holds a loaded bundle with its URL and version; map lookups use the key string, not these
    /// fields.
    /// </summary>
    public class AssetBundleRef
    {
        public AssetBundle assetBundle;
        public int version;
        public string url;

        public AssetBundleRef(string strUrlIn, int intVersionIn)
        {
            url = strUrlIn;
            version = intVersionIn;
        }
    };
}
