/*
 * Holds the data for one row of the options list, plus the scroll cell that shows it. The cell
 * takes an OptionCell through IScrollableCell.SetValue or CellInfo. When Start subscribes, and on
 * each later non-null value, it copies only the title into its label. ActionDiv, URI and action
 * are carried for other code to read.
 */
using UnityEngine;
using System;
using UniRx;

/// <summary>
/// オプションビューのセルデータ群
/// </summary>
public class UIObjectOptionCell : WeldaNex.SACustomBehaviour, IScrollableCell<object>
{

    // アクションの種類
    public enum ACTION
    {
        SCREENCHANGE,       // 敵編成画面からリンク先に遷移
        PAGE_OPEN,          // ページ開く
        PAGE_OPEN_DIALOG,   // ダイアログ開く
        WEBVIEW_OPEN,       // 登録されているURLのWebView開く
        BROWSER_OPEN,       // 外部ブラウザを開く
        LOBI_MENU_OPEN,     // ロビーメニューを開く
        ACTION,             // 特定の処理(引数で指定)を動かす
    }

    /// <summary>
    /// セルデータクラス
    /// </summary>
    public class OptionCell
    {
        public string TitleLabel;   // タイトル名
        public ACTION ActionDiv;    // アクションの種類
        public string URI = string.Empty; // Webページやスクリーンへのリンク先
        /// <summary>
        /// Nothing in this cell calls it. It defaults to null when left out of the constructor.
        /// </summary>
        public Action action; // ActionがACTIONだったら動かす

        public OptionCell(string titleLabel, ACTION actionDiv, string uri, Action action = null)
        {
            TitleLabel = titleLabel;
            ActionDiv = actionDiv;
            this.URI = uri;
            this.action = action;
        }

    }

    [SerializeField]
    private UILabel _titleLabel = null;

    private ReactiveProperty<OptionCell> _cellInfo = new ReactiveProperty<OptionCell>();
    public OptionCell CellInfo
    {
        get { return _cellInfo.Value; }
        set { _cellInfo.Value = value; }
    }

    /// <summary>
    /// A value that is not an OptionCell becomes null and is filtered out in Start, so the label
    /// keeps its last title.
    /// </summary>
    void IScrollableCell<object>.SetValue(object value)
    {
        _cellInfo.Value = value as OptionCell;
    }

    object IScrollableCell<object>.GetValue()
    {
        return _cellInfo.Value;
    }

    Transform IScrollableCell<object>.GetTransform()
    {
        return CacheTransform;
    }


    /// <summary>
    /// The subscription starts in Start, but ReactiveProperty replays its current value, so data
    /// set before Start still reaches the label.
    /// </summary>
    void Start()
    {
        WeldaNex.IObservableExtensions.WhereNotNull(_cellInfo)
                .Subscribe(cellInfo => 
                {
                    _titleLabel.text = cellInfo.TitleLabel;
                });
    }
}
