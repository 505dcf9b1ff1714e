/*
 * Runs the privacy and terms consent panel. Each of the two checkboxes toggles its SpriteCheck
 * child, and the confirm button is shown only while both are checked. Confirm marks the step done
 * on SceneManager, saves the start manager's privacy_and_term value to PlayerPrefs, and destroys
 * the panel.
 */
using UnityEngine;
using JsonFx.Json;

public class PrivacyAndTermCtr : MonoBehaviour
{
    //버튼들
    GameObject buttonConfirm;

    GameObject checkBoxPrivacy;
    GameObject checkBoxTerm;

    void Awake()
    {        
        buttonConfirm = transform.FindChild("buttonConfirm").gameObject;
        UIEventListener.Get(buttonConfirm).onClick = ClickConfirm;        

        checkBoxPrivacy = transform.FindChild("CheckBoxPrivacy").gameObject;
        UIEventListener.Get(checkBoxPrivacy).onClick = ClickCheckBox;

        checkBoxTerm = transform.FindChild("CheckBoxTerm").gameObject;
        UIEventListener.Get(checkBoxTerm).onClick = ClickCheckBox;
    }

    void ClickConfirm(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        SceneManager.Ins.isPrivacyAndTermDone = true;
        // The value comes from the start manager at the moment of confirming, not from the
        // checkboxes themselves.
        PlayerPrefs.SetInt("privacy_and_term", GameObject.Find("StartSceneManager").GetComponent<csStartSceneManager>().privacy_and_term);
        Destroy(this.gameObject);
    }

    void ClickCheckBox(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        // The active state of the SpriteCheck child is the checkbox's only stored state.
        if (go.transform.FindChild("SpriteCheck").gameObject.activeInHierarchy)
        {
            go.transform.FindChild("SpriteCheck").gameObject.SetActive(false);
            // Unchecking either box hides confirm. Checking a box shows confirm only if the other
            // is already checked, so confirm is active only when both are checked.
            if (!checkBoxPrivacy.transform.FindChild("SpriteCheck").gameObject.activeInHierarchy || !checkBoxTerm.transform.FindChild("SpriteCheck").gameObject.activeInHierarchy)
            {
                buttonConfirm.SetActive(false);
            }
        }
        else
        {
            go.transform.FindChild("SpriteCheck").gameObject.SetActive(true);
            if (checkBoxPrivacy.transform.FindChild("SpriteCheck").gameObject.activeInHierarchy && checkBoxTerm.transform.FindChild("SpriteCheck").gameObject.activeInHierarchy)
            {
                buttonConfirm.SetActive(true);
            }
        }
        
        go.GetComponent<BoxCollider>().enabled = true;
    }
}
