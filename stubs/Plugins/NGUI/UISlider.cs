// Replaces NGUI for this game: UISlider, a progress bar the player can drag.
public class UISlider : UIProgressBar
{
}
