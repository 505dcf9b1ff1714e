// Stand-in for NGUI's UILabel: a text widget that keeps its text and font size (nothing is drawn).
using UnityEngine;

public class UILabel : UIWidget
{
    protected string mText = "";
    protected int mFontSize = 16;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = Mathf.Max(0, value); }
    }

    // Fits the size to the text: half the font size per character (colour tags left out), one
    // font size per line.
    public void AssumeNaturalSize()
    {
        string[] lines = NGUITools.StripColorTags(mText).Split('\n');
        int longest = 0;
        foreach (string line in lines)
        {
            longest = Mathf.Max(longest, line.Length);
        }
        width = Mathf.Max(1, Mathf.RoundToInt(longest * mFontSize * 0.5f));
        height = Mathf.Max(1, lines.Length * mFontSize);
    }
}
