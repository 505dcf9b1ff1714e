// Stand-in for NGUI's UISprite: a widget showing one sprite of an atlas; keeps the atlas, sprite
// name, fill amount and flip.
using UnityEngine;

public class UISprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both,
    }

    protected UIAtlas mAtlas;
    protected string mSpriteName = "";
    protected float mFillAmount = 1f;
    protected Flip mFlip = Flip.Nothing;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? ""; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public Flip flip
    {
        get { return mFlip; }
        set { mFlip = value; }
    }

    // The atlas entry of the current sprite, or null without an atlas.
    public UISpriteData GetAtlasSprite()
    {
        return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
    }

    // Takes the sprite's own pixel size.
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sd = GetAtlasSprite();
        if (sd != null)
        {
            SetDimensions(sd.width, sd.height);
        }
    }
}
