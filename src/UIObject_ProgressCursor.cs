/// <summary>
/// ステージ進行図の進行現在位置を示すプログレスカーソル
/// </summary>
public class UIObject_ProgressCursor : AppCustomBehaviour {

    /// <summary>
    /// No setup; the component holds no state.
    /// </summary>
    void Start()
    {
    }
}
