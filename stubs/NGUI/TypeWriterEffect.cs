// Stand-in for the (game-extended) NGUI TypeWriterEffect: reveals a label's text a few characters
// per second on the frame loop, colour tags at once. mText is the full text, mOffset how much of it
// shows, mLabel the label. SetInit(text) types text; SetInit() or SetInit(null) types whatever the
// label holds at the next frame.
using UnityEngine;

public class TypeWriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;

    public UILabel mLabel;
    public string mText = "";
    public int mOffset = 0;

    bool mReset = true;
    float mNextChar = 0f;

    void OnEnable()
    {
        mReset = true;
    }

    public void SetInit(string text = null)
    {
        CacheLabel();
        mOffset = 0;
        mNextChar = 0f;
        if (text == null)
        {
            mReset = true;
        }
        else
        {
            mReset = false;
            mText = text;
            if (mLabel != null)
            {
                mLabel.text = "";
            }
        }
    }

    // Forgets the text being typed and clears the label.
    public void DeleteTextBuffer()
    {
        CacheLabel();
        mReset = false;
        mText = "";
        mOffset = 0;
        if (mLabel != null)
        {
            mLabel.text = "";
        }
    }

    void CacheLabel()
    {
        if (mLabel == null)
        {
            mLabel = NGUITools.FindOn<UILabel>(gameObject);
        }
    }

    void Update()
    {
        CacheLabel();
        if (mLabel == null)
        {
            return;
        }
        if (mReset)
        {
            mReset = false;
            mText = mLabel.text;
            mOffset = 0;
            mNextChar = 0f;
            mLabel.text = "";
        }
        if (mText == null || mOffset >= mText.Length)
        {
            return;
        }
        float now = RealTime.time;
        if (mNextChar == 0f)
        {
            mNextChar = now;
        }
        float step = charsPerSecond > 0 ? 1f / charsPerSecond : 0f;
        while (mOffset < mText.Length && mNextChar <= now)
        {
            int tag = NGUITools.ColorTagLength(mText, mOffset);
            mOffset += tag > 0 ? tag : 1;
            if (tag == 0)
            {
                mNextChar += step;
            }
        }
        mLabel.text = mText.Substring(0, Mathf.Min(mOffset, mText.Length));
    }
}
