/*
 * A confirmation window for turning a batch of one material into the material whose code is one
 * higher. UpdateConfirmCtr stores the selected material, count and price and fills the sprites and
 * labels. OK posts these values to the server in RequestSynthesize, and Cancel destroys the
 * window. Once a reply arrives, the window is made invisible rather than destroyed, so its
 * coroutine keeps running. It then spawns a SynthesizeComplete popup under the top panel and
 * reloads recipe data through FixedEvolutionManager, and only after that is it destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using JsonFx.Json;

public class MaterialSynthesizeConfrimCrt : MonoBehaviour {

    /// <summary>
    /// Found by object name in Awake, so a PF_FixedEvolution object with this component must exist
    /// when the window is created, or Awake throws.
    /// </summary>
    FixedEvolutionManager fixedEvolutionManager;

    UISprite consumeMaterial_Sprite;
    UISprite gainMaterial_Sprite;

    UILabel consumeCount_Label;
    UILabel gainCount_Label;
    UILabel synthesizePrice_Label;

    /// <summary>
    /// Set only by UpdateConfirmCtr, which must run before OK is clicked. RequestSynthesize posts
    /// these three values exactly as they were last shown.
    /// </summary>
    private string selected_Material;
    private int synthesize_price;
    private int synthesizing_Count;

    private GameObject cancelButton;
    private GameObject okButton;
    private GameObject PF_SynthesizeComplete;

    void Awake() {
        fixedEvolutionManager = GameObject.Find("PF_FixedEvolution").GetComponent<FixedEvolutionManager>();
        consumeMaterial_Sprite = transform.FindChild("SynthesizeMaterialInfo").FindChild("ConsumeMaterialSprite").gameObject.GetComponent<UISprite>();
        gainMaterial_Sprite = transform.FindChild("SynthesizeMaterialInfo").FindChild("GainMaterialSprite").gameObject.GetComponent<UISprite>();
        consumeCount_Label = transform.FindChild("SynthesizeMaterialInfo").FindChild("ConsumeMaterialSprite").FindChild("ConsumCountLabel").gameObject.GetComponent<UILabel>();
        gainCount_Label = transform.FindChild("SynthesizeMaterialInfo").FindChild("GainMaterialSprite").FindChild("GainCountLabel").gameObject.GetComponent<UILabel>();
        synthesizePrice_Label = transform.FindChild("EvolutionPrice").FindChild("sythesizePrice_Label").gameObject.GetComponent<UILabel>();
        cancelButton = transform.FindChild("CancelButton").gameObject;
        okButton = transform.FindChild("OKButton").gameObject;
        UIEventListener.Get(cancelButton).onClick = Click_Cancel;
        UIEventListener.Get(okButton).onClick = Click_OK;
    }


    /// <summary>
    /// 연금소 이용 시 변경되는 수치에 맞게 조정하는 UI
    /// </summary>
    /// <param name="FMselected_Material">F msselected_ material.</param>
    /// <param name="FMsynthesize_price">F msynthesize_price.</param>
    /// <param name="FMsynthesizing_Count">F msynthesizing_ count.</param>
    public void UpdateConfirmCtr(string FMselected_Material, int FMsynthesize_price, int FMsynthesizing_Count) {
        selected_Material = FMselected_Material;
        synthesize_price = FMsynthesize_price;
        synthesizing_Count = FMsynthesizing_Count;

        consumeMaterial_Sprite.spriteName = selected_Material;
        // The gained sprite name is the selected code plus one, e.g. "100" gives "101". A
        // non-numeric code makes Convert.ToInt32 throw FormatException.
        gainMaterial_Sprite.spriteName = Convert.ToString(Convert.ToInt32(selected_Material) + 1);
        // Each gained unit consumes ten, so a count of 3 shows 30 consumed and 3 gained.
        consumeCount_Label.text = Convert.ToString(synthesizing_Count * 10);
        gainCount_Label.text = Convert.ToString(synthesizing_Count);
        // N0 adds group separators and no decimals for the current culture, e.g. 12500 shows as
        // 12,500.
        synthesizePrice_Label.text = synthesize_price.ToString("N0");

    }

    void Click_Cancel(GameObject go) {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
        if(this.gameObject != null) {
            Destroy(this.gameObject);
        }
    }

    void Click_OK(GameObject go) {
        go.GetComponent<BoxCollider>().enabled = false;
        // Both colliders stay disabled from here on. The window is destroyed at the end of
        // RequestSynthesize instead of having them re-enabled.
        cancelButton.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(RequestSynthesize());
    }

    #region 요청
	IEnumerator RequestSynthesize() {
        yield return null;
        string send_url = string.Concat(Define.Ins.serverPath, "page/Evolution/MaterialCountControl.aspx");
        WWWForm form = new WWWForm();
        form.AddField("puid", UserDataManager.Ins.player_uid);
        form.AddField("slec_mate", selected_Material);
        form.AddField("syn_count", synthesizing_Count);
        form.AddField("syn_price", synthesize_price);
        // The player uid, material code, count and price are posted as form fields. yield return
        // www suspends until the response or an error arrives.
        WWW www = new WWW(send_url, form);
        yield return www;
        // On a transport error the window is destroyed, and neither a popup nor a data refresh
        // follows.
        if(www.error != null) {
            Destroy(this.gameObject);
            yield break;
        }
		// The body is Base64 text wrapping JSON. Both data1 and data2 must be present as lists of
		// rows, or the key lookup or the IList cast throws.
		String serializeString = Common.Base64Decode(www.text);
		Dictionary<string,object> reader = JsonReader.Deserialize<Dictionary<string,object>>(serializeString);
        Model.Material_synthesize_result ep = new Model.Material_synthesize_result();

        // Each row overwrites the same ep fields, so after both loops ep holds the last row of
        // data2, or of data1 if data2 is empty.
        IList data1 = (IList)reader["data1"];
        foreach(IDictionary data in data1) {
            ep.player_uid = Convert.ToInt32(data["player_uid"].ToString());
            ep.recipe_id = Convert.ToInt32(data["recipe_id"].ToString());
            ep.recipe_count = Convert.ToInt32(data["recipe_count"].ToString());
        }

        IList data2 = (IList)reader["data2"];
        foreach(IDictionary data in data2) {
            ep.player_uid = Convert.ToInt32(data["player_uid"].ToString());
            ep.recipe_id = Convert.ToInt32(data["recipe_id"].ToString());
            ep.recipe_count = Convert.ToInt32(data["recipe_count"].ToString());
        }

        // Refreshes the card deck manager's top info display after the server has answered.
        CardDeckDataManager.Ins.cardDeckManager.topInfoCtr.UpdateTopInfo();
        // 원래 윈도우 비활성화
        this.gameObject.GetComponent<UIPanel>().alpha = 0f;
        // The panel alpha was set to zero just above instead of destroying the window, because
        // destroying it would stop this coroutine before the recipe reload below.
        PF_SynthesizeComplete = Instantiate(PrefabManager.Ins.PF_SynthesizeComplete) as GameObject;
        // Reparenting keeps world values, so local position and scale are reset to centre the
        // popup at unit scale inside topPanel.
        PF_SynthesizeComplete.transform.parent = SceneManager.Ins.topPanel.transform;
        PF_SynthesizeComplete.transform.localPosition = Vector3.zero;
        PF_SynthesizeComplete.transform.localScale = new Vector3(1f, 1f, 1f);
        // AddComponent runs the popup's Awake at once on an active instance, so its sprite and
        // label are found before UpdateConfirmCtr fills them.
        SynthesizeComplete synthesizeComplete = PF_SynthesizeComplete.AddComponent<SynthesizeComplete>();
        synthesizeComplete.UpdateConfirmCtr(selected_Material, synthesizing_Count);

        // The window is destroyed only after the recipe data has been reloaded.
        yield return StartCoroutine(fixedEvolutionManager.GetRecipeData());

        if(this.gameObject != null) {
            Destroy(this.gameObject);
        }

    }

    #endregion
}
