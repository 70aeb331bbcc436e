/*
 * Wait option data holding the tips texts as a read-only view over the given list, which must not
 * be null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// ロード画面の「TIPS」のデータ
/// </summary>
public class WaitOptionTipsData : WaitOptionData_Base<WaitOptionTipsData, UIObject_WaitOption_TipsView>
{
    public WaitOptionTipsData(List<string> tipsTextList)
    {
        this.TipsTextList = tipsTextList.AsReadOnly();
    }

    public ReadOnlyCollection<string> TipsTextList
    {
        get; private set;
    }
}
