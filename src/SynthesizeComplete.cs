/*
 * A popup shown after a material synthesis, reporting what was gained. Awake finds the icon, the
 * label and the OK button, Start plays a reward sound effect, and OK destroys the popup.
 * UpdateConfirmCtr, called by the creator right after AddComponent, sets the icon to the gained
 * material and writes a highlighted line with the item's name and count.
 */
using UnityEngine;
using System;

public class SynthesizeComplete : MonoBehaviour {

    private GameObject okButton;
	private UISprite gainMaterial_sprite;
    private UILabel gainMaterial_Label;

    void Awake() {
		gainMaterial_sprite = transform.FindChild("spriteRewardIcon").gameObject.GetComponent<UISprite>();
        gainMaterial_Label = transform.FindChild("spriteLabel").FindChild("labelReward").gameObject.GetComponent<UILabel>();
        okButton = transform.FindChild("buttonOK").gameObject;
        UIEventListener.Get(okButton).onClick = OKButtonClick;
    }

    void Start() {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_ITEM_GET_960102)); // 보상획득
    }

    /// <summary>
    /// OK 버튼 클릭 시 자기 자신 삭제
    /// </summary>
    /// <param name="go">Go.</param>
    void OKButtonClick(GameObject go) {
        if(this.gameObject != null) {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// 획득한 재료에 따른 UI 수정
    /// </summary>
    public void UpdateConfirmCtr(string selected_material, int synthesizing_Count) {

        // Same rule as the confirm window: the sprite is the selected code plus one, so the icon
        // shows the produced item rather than the consumed one.
        gainMaterial_sprite.spriteName = Convert.ToString(Convert.ToInt32(selected_material) + 1);

        // Each of the ten known codes maps to a fixed item name followed by the count. The
        // separate if blocks never conflict because the codes are distinct, so at most one
        // assignment runs.
        string mat_Str = null;
        if(selected_material == "740101") {
            mat_Str = "큐브(칼) " + synthesizing_Count + "개";
        }else if(selected_material == "740102") {
            mat_Str = "홀로그램 큐브(칼) " + synthesizing_Count + "개";
        }
        if (selected_material == "740201") {
            mat_Str = "큐브(총) " + synthesizing_Count + "개";
        }else if(selected_material == "740202") {
            mat_Str = "홀로그램 큐브(총) " + synthesizing_Count + "개";
        }
        if (selected_material == "740301") {
            mat_Str = "큐브(포) " + synthesizing_Count + "개";
        }else if(selected_material == "740302") {
            mat_Str = "홀로그램 큐브(포) " + synthesizing_Count + "개";
        }
        if (selected_material == "740401") {
            mat_Str = "영광의 서 " + synthesizing_Count + "개";
        }else if(selected_material == "740402") {
            mat_Str = "고대의 영광의 서 " + synthesizing_Count + "개";
        }
        if (selected_material == "740501") {
            mat_Str = "지식의 서 " + synthesizing_Count + "개";
        }else if(selected_material == "740502") {
            mat_Str = "고대의 지식의 서 " + synthesizing_Count + "개";
        }
        // [FFFF00] shows the item text in yellow and [FFFFFF] switches the rest to white. An
        // unknown code leaves mat_Str null, which concatenates as empty, so only the colour tags
        // and the fixed ending remain.
        gainMaterial_Label.text = "[FFFF00]" + mat_Str + "[FFFFFF]를 획득하였습니다.";
    }
}
