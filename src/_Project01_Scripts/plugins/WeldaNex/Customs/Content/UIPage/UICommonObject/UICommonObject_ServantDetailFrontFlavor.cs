using UnityEngine;
using WeldaNex;

/// <summary>
/// UI部材サーバントディテールフロント表面
/// </summary>
public class UICommonObject_ServantDetailFrontFlavor : SACustomBehaviour
{
    /// <summary>
    /// フレーバーラベル
    /// </summary>
    [SerializeField] private UILabel _labelFlavor;

    /// <summary>
    /// 情報設定
    /// </summary>
    /// <param name="servantInfo">サーバント情報</param>
    public void SetUp(ParsedData_ServantUniq servantInfo)
    {
        // The label is simply overwritten with ITEM_DETAIL on each call, so nothing from an
        // earlier servant remains.
        _labelFlavor.text = servantInfo.ITEM_DETAIL;
    }
}
