// Stand-in for NGUI's UISlider: a progress bar a person can drag; keeps its value.
public class UISlider : UIProgressBar
{
}
