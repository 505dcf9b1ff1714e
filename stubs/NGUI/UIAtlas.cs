// Stand-in for NGUI's UIAtlas: a sprite sheet. The art is missing here, so the atlas answers any
// sprite name with a blank sprite of a default size (kept once made).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    internal const int BlankSpriteSize = 100;

    internal List<UISpriteData> spriteList = new List<UISpriteData>();

    internal UISpriteData GetSprite(string spriteName)
    {
        if (string.IsNullOrEmpty(spriteName))
        {
            return null;
        }
        foreach (UISpriteData sd in spriteList)
        {
            if (sd.name == spriteName)
            {
                return sd;
            }
        }
        UISpriteData blank = new UISpriteData();
        blank.name = spriteName;
        blank.width = BlankSpriteSize;
        blank.height = BlankSpriteSize;
        spriteList.Add(blank);
        return blank;
    }
}
