/*
 * Shows one button cell per color type and reports which color was picked for an editor part.
 * initColorList must run before any click, because it binds the cells whose color exists in the
 * part's list and stores the part. A click writes the color into that part and emits the same part
 * object through OnClickColorButton.
 */
using System;
using WeldaNex;
using UnityEngine;
using UniRx;

/// <summary>
/// カラーセレクター
/// </summary>
public class UIObject_ColorSelector : SACustomBehaviour
{
    /// <summary>
    /// カラーセルのリスト
    /// </summary>
    [SerializeField]
    private UIObject_EmblemColorCell[] _objColorCellList;

    /// <summary>
    /// エンブレムパーツ情報
    /// </summary>
    private EmblemParts_Editor _emblemParts;

    private Subject<EmblemParts_Editor> _onClickColorSubject = new Subject<EmblemParts_Editor>();

    public IObservable<EmblemParts_Editor> OnClickColorButton
    {
        get { return _onClickColorSubject; }
    }

    void Awake()
    {
        // Cells stay disabled and unselected until initColorList binds them.
        foreach(var cell in _objColorCellList)
        {
            // 貼ってある色情報がなかったら強制false
            cell.IsButtonEnable = false;
            cell.IsSelected = false;
        }
    }

    public void callback(int colorType)
    {
        // The selecting sound plays only when the color actually changes, but the part is still
        // emitted when the same color is clicked again.
        if(_emblemParts.PartsSelectedColorType != colorType)
        {
            SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2f);
        }
        _emblemParts.PartsSelectedColorType = colorType;
        // The highlight does not move here; only selectColor or initColorList changes it.
        _onClickColorSubject.OnNext(_emblemParts);
    }

    public void initColorList(EmblemParts_Editor emblemParts, int selected = 0)
    {
        for (int i = 0; i < _objColorCellList.Length; i++)
        {
            var colorCell = _objColorCellList[i];
            // Cell i stands for color type i + 1, so the first cell is type 1. A cell whose type
            // is not in the list is disabled.
            var colorType = i + 1;
            var colorInfo = (null != emblemParts.PartsColorList) ? emblemParts.PartsColorList.Find(info => info.COLOR == colorType) : null;

            colorCell.IsButtonEnable = (null != colorInfo);
            colorCell.IsSelected = (selected == colorType);

            // A disabled cell keeps any callback and ColorInfo set by an earlier call.
            if (null != colorInfo)
            {
                colorCell.callback = this.callback;
                colorCell.ColorInfo = colorInfo;
            }
        }
        _emblemParts = emblemParts;
        selectColor(selected);
    }
    
    public void selectColor(int colType)
    {
        foreach (var cell in _objColorCellList)
        {
            cell.IsSelected = false;
        }
        // colType must not exceed the number of cells. A value of 0 or less leaves every cell
        // unselected.
        if (colType > 0)
        {
            _objColorCellList[colType - 1].IsSelected = true;
        }
    }
}
