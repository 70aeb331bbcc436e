// Replaces NGUI for this game: UIScrollBar, the slider that shows and sets a scroll view's position.
public class UIScrollBar : UISlider
{
}
