// Stand-in for NGUI's UISpriteData: the name and pixel size of one sprite of an atlas.
[System.Serializable]
public class UISpriteData
{
    public string name = "";
    public int width = 0;
    public int height = 0;
}
