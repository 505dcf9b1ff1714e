/*
 * Handles a confirm dialog that offers to move into the PVP area. Awake wires the buttons, sets
 * the prompt text and records the latest attack battle id in PlayerPrefs. OK passes through a
 * level gate and the server PVP open check before loading PVPScene with a flag marking entry from
 * the enemy-attack button. Cancel just destroys the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;

public class PVPCheckEnemyattack_ConfirmCtr : MonoBehaviour
{
    private UILabel confirm_Label;
    private GameObject cancel_Button;
    private GameObject ok_Button;

    private void Awake()
    {
        Transform confirm = this.transform.FindChild("Confirm");
        this.confirm_Label = confirm.transform.FindChild("Label_ConfirmText").GetComponent<UILabel>();
        this.cancel_Button = confirm.transform.FindChild("ButtonCancel").gameObject;
        this.ok_Button = confirm.transform.FindChild("ButtonOk").gameObject;
        UIEventListener.Get(this.cancel_Button).onClick = this.Click_CancelButton;
        UIEventListener.Get(this.ok_Button).onClick = this.Click_OKButton;

        this.confirm_Label.text = "배틀존으로 이동 하시겠습니까?";
        // Stored as soon as the dialog opens, whichever button is pressed afterwards.
        PlayerPrefs.SetInt("lastestAttack_BattleUid", PVPDataManager.Ins.lastestAttack_BattleUid);
    }

    private void Click_CancelButton(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        Destroy(this.gameObject);
    }

    private void Click_OKButton(GameObject go)
    {
        // Locks the button against double taps; it is unlocked again only when the PVP open check
        // fails.
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(CoClickPvP(go));
    }

    private IEnumerator CoClickPvP(GameObject go)
    {
        // Players below level 1 get the gate popup instead of the PVP check.
        if (UserDataManager.Ins.userData.player_level >= 1)
        {
            yield return StartCoroutine(EffectManager.Ins.ClickButton(go));

            // Refreshes pvpOpen: 1 is open, and 0 or -1 are closed states, each with its own
            // message.
            yield return StartCoroutine(PVPDataManager.Ins.Check_PVPOpen(false));
            if (PVPDataManager.Ins.pvpOpen != 1)
            {
                if (PVPDataManager.Ins.pvpOpen == 0)
                {
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_SCENE_CLOSE, null);
                }
                else if (PVPDataManager.Ins.pvpOpen == -1)
                {
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_SCENE_CLOSE_FOR_CHECK, null);
                }

                go.GetComponent<BoxCollider>().enabled = true;
                yield break;
            }

            // Tells PVPScene that the entry came from the enemy-attack prompt.
            PVPDataManager.Ins.enter_MainScenePVPEnemyAttackButton = true;
            SceneManager.Ins.LoadScene("PVPScene");
            Destroy(this.gameObject);
        }
        else
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GATE_PVP_OPEN, null);
        }
    }
}
