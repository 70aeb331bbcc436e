/*
 * Shows one selectable part in a scroll list: its name, its sprite and which of its colors are
 * owned, plus a highlight tied to the part's active state. Each new part replaces the
 * subscriptions made for the previous one. A click reports the current part through OnClickButton.
 * The scroll generator drives the cell through the IScrollableCell methods, which read and write
 * the same property.
 */
using System;
using UniRx;
using UnityEngine;
using WeldaNex;

public class UIObject_PartsCell : SACustomBehaviour, IScrollableCell<object>
{
    [SerializeField]
    UILabel _nameLabel;
    [SerializeField]
    UISprite _partImage;
    [SerializeField]
    UIWidget _partBaseWidget;
    [SerializeField]
    UIButton _cellButton;
    [SerializeField]
    GameObject _selected;
    public bool IsSelected
    {
        get { return _selected.activeSelf; }
        set { _selected.SetActive(value); }
    }

    [SerializeField]
    UIObject_ColorCell[] _enabledColorList;

    Subject<EmblemParts_Editor> _onClickSubject = new Subject<EmblemParts_Editor>();
    public IObservable<EmblemParts_Editor> OnClickButton { get { return _onClickSubject; } }
    ReactiveProperty<EmblemParts_Editor> _partsInfoProperty = new ReactiveProperty<EmblemParts_Editor>();
    public EmblemParts_Editor PartInfoProperty
    {
        get { return _partsInfoProperty.Value; }
        set { _partsInfoProperty.Value = value; }
    }

    protected void Start ()
    {
        // Holds the subscriptions for the part now shown. It is kept outside the callback so the
        // next part can dispose them.
        CompositeDisposable disposable = null;
        _partsInfoProperty
            .WhereNotNull()
            .Subscribe(partsInfo =>
            {
                _nameLabel.text = partsInfo.PartsName;

                var sprite = _partImage;
                // Dropping the old subscriptions stops a late sprite load or active-state change
                // of the previous part from reaching this cell.
                if (disposable != null)
                {
                    disposable.Dispose();
                    disposable = null;
                }
                disposable = new CompositeDisposable();
                if (partsInfo != null)
                {
                    partsInfo.GetCachePartsSpritePairObservable().Subscribe(spritePair =>
                    {
                        spritePair.SetSprite(sprite);

                        //カラー
                        var isBlank = (null == partsInfo.PartsColorList.Find((col) => { return col.COLOR > 0; }));
                        // A part counts as blank when no color entry has a COLOR above zero; in
                        // that case every color button is hidden.
                        _enabledColorList.ForEach(obj => obj.gameObject.SetActive(!isBlank));
                        //色ボタン更新
                        if (!isBlank)
                        {
                            //全て無効化
                            _enabledColorList.ForEach(col =>
                            {
                                col.ObjColor.SetActive(false);
                            });
                            //所持している要素に応じて有効化
                            partsInfo.PartsColorList.FindAll((col) => { return col.COLOR > 0; }).ForEach(col =>
                            {
                                // COLOR values start at one, so COLOR 3 maps to
                                // _enabledColorList[2]. A button shows only if OWNER_FLG is
                                // nonzero, and COLOR must not exceed the array length.
                                _enabledColorList[col.COLOR - 1].ObjColor.SetActive(col.OWNER_FLG != 0);
                            });
                        }
                    })
                        .AddTo(this)
                        .AddTo(sprite)
                        .AddTo(disposable);

                    partsInfo.OnChangePartsIsActive
                    .Subscribe(isActive =>
                    {
                        // The highlight follows the part's own active state, not the cell's
                        // clicks.
                        IsSelected = isActive;
                    })
                        .AddTo(this)
                        .AddTo(disposable);
                }
                else
                {
                    sprite.atlas = null;
                }
            });

        _cellButton.onClick.Add(new EventDelegate(() =>
        {
            if (_partsInfoProperty.Value != null)
            {
                // The sound plays only when the cell is not yet selected, but the click is
                // reported either way.
                if(!IsSelected) SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2f);
                _onClickSubject.OnNext(_partsInfoProperty.Value);
            }
        }));
    }

    Transform IScrollableCell<object>.GetTransform()
    {
        return CacheTransform;
    }

    object IScrollableCell<object>.GetValue()
    {
        return _partsInfoProperty.Value;
    }

    void IScrollableCell<object>.SetValue(object value)
    {
        // Any value that is not an EmblemParts_Editor becomes null. The WhereNotNull in Start
        // ignores it, so the cell keeps showing its last part.
        _partsInfoProperty.Value = value as EmblemParts_Editor;
    }
}
