/*
 * Shows a cycling loading image until InitGameManager reports the asset bundles as loaded. It then
 * saves prologue_version, sets isPrologueDone and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class PrologueNewCtr : MonoBehaviour
{
    private UISprite loadingImage;

    private void Awake()
    {
        loadingImage = this.transform.FindChild("spriteLoading").GetComponent<UISprite>();
    }

    private IEnumerator Start()
    {
        int atlasIndex = 2;

        // Every 16 s the image switches to the next atlas, index 2 through 6 and then back to 2.
        // The flag is checked only between waits, so finishing can lag by up to 16 s.
        while (!InitGameManager.Ins.isAssetBundleLoad)
        {
            yield return new WaitForSeconds(16f);

            string atlasURL = "Atlas/Prologue/Loading" + atlasIndex + "Atlas";
            UIAtlas spriteBGAtlas = Resources.Load(atlasURL, typeof(UIAtlas)) as UIAtlas;
            loadingImage.atlas = spriteBGAtlas;
            loadingImage.spriteName = "data_loading_" + atlasIndex;
            atlasIndex += 1;
            if (atlasIndex > 6)
            {
                atlasIndex = 2;
            }
        }

        if (InitGameManager.Ins.isAssetBundleLoad)
        {
            PlayerPrefs.SetInt("prologue_version", GameObject.Find("StartSceneManager").
                GetComponent<csStartSceneManager>().prologue_version);
            SceneManager.Ins.isPrologueDone = true;
            Destroy(this.gameObject);
        }
    }
}
