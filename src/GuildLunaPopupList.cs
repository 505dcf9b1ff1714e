/*
 * Turns the chosen popup entry into a luna amount in currentLuna and copies the entry's text to
 * the label.
 */
using JsonFx.Json;
using Model;
using UnityEngine;

public class GuildLunaPopupList : MonoBehaviour
{
    public int currentLuna { get; set; }

    public UIPopupList popupList;
    public UILabel lunaShowLabel;

    public void OnPopupValueChange()
    {
        // Entries are matched by position. Items 0 to 4 map to 10000, 5000, 4000, 3000 and 2000,
        // and any other value gives 1000. For example, choosing items[3] sets 3000.
        if (popupList.value == popupList.items[0])
        {
            currentLuna = 10000;
        }
        else if (popupList.value == popupList.items[1])
        {
            currentLuna = 5000;
        }
        else if (popupList.value == popupList.items[2])
        {
            currentLuna = 4000;
        }
        else if (popupList.value == popupList.items[3])
        {
            currentLuna = 3000;
        }
        else if (popupList.value == popupList.items[4])
        {
            currentLuna = 2000;
        }
        else
        {
            currentLuna = 1000;
        }
        // The label shows the popup's text, not the number stored in currentLuna.
        lunaShowLabel.text = popupList.value;
    }
}
