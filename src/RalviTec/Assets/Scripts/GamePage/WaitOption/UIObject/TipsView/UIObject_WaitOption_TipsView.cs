/*
 * Lists tips texts in a wrap content and closes as soon as a match is found. Once both a prefab
 * and data are set, and again whenever either changes, it destroys the existing cells. It then
 * creates one cell per tips text and arranges them on the next frame.
 */
using System;
using UnityEngine;
using UniRx;
using System.Linq;
using WeldaNex;

/// <summary>
/// ロード画面の「TIPS」のUI
/// </summary>
public class UIObject_WaitOption_TipsView : UIObject_WaitOption_Base<WaitOptionTipsData>
{
    [SerializeField]
    private UIWrapContent _rootContent;

    private ReactiveProperty<WaitOptionTipsData> _dataProperty = new ReactiveProperty<WaitOptionTipsData>();
    private ReactiveProperty<GameObject> _prefabProperty = new ReactiveProperty<GameObject>();

    private System.Collections.Generic.List<UIObject_WaitOption_TipsCell> _cellList = new System.Collections.Generic.List<UIObject_WaitOption_TipsCell>();

    public override WaitOptionTipsData Data
    {
        get { return _dataProperty.Value; }
        set { _dataProperty.Value = value; }
    }

    public override IObservable<WaitOptionTipsData> OnChangeDataObservable
    {
        get { return _dataProperty; }
    }

    public GameObject Prefab
    {
        get { return _prefabProperty.Value; }
        set { _prefabProperty.Value = value; }
    }

    void Start()
    {
        // CombineLatest waits until both values are non-null, so Prefab and Data can be set in
        // either order.
        this._prefabProperty.Where(x => x != null).CombineLatest(this._dataProperty.Where(x => x != null), (x, y) =>
        {
            return new { prefab = x, data = y };
        }).Subscribe(zipedValue =>
        {
            _cellList.ForEach(cell =>
            {
                Destroy(cell.CacheGameObject);
            });

            zipedValue.data.TipsTextList.ForEach(tipsText => 
            {
                var cell = SACustomBehaviour.CreateWork(zipedValue.prefab, _rootContent.transform).GetComponent<UIObject_WaitOption_TipsCell>();
                cell.TipsText = tipsText;

                _cellList.Add(cell);
            },()=>
            {
                // Deferred by a frame so the wrap content arranges the cells created in this pass.
                SAUtility.callLateNextFlame(() => 
                {
                    this._rootContent.WrapContent();
                });
            });
        });

        //----------対戦相手が決まった時の処理------------
        _isMatchingProperty.Where(isMathching => isMathching).Subscribe(isMathching =>
        {
            // Unlike the NPC view, this closes at once, with no fade.
            this.OnClose();
        });
    }
}
