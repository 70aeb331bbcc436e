/*
 * Coordinates an emblem editor with two panels, a parts picker and a layer editor, and scrolls
 * between them by centering on the panel chosen by ShowType. A parts list set from outside flows,
 * with the loader, into the parts picker. Picks and color changes coming back from the picker
 * replace a slot in the edit layer list. That list is kept in step with the layer panel in both
 * directions.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UniRx;
using System.Linq;
using WeldaNex;

public class UIObject_OperationView : SACustomBehaviour
{
    public enum SHOW_SYPE
    {
        PARTS_SETTING_VIEW,
        LAYER_SETTING_VIEW
    }

    [SerializeField]
    UICenterOnChild _centerOnChild;
    [SerializeField]
    UIObject_PartsSettingView _partsSettingView;
    public UIObject_PartsSettingView PartsSettingView { get { return _partsSettingView; } }
    [SerializeField]
    UIObject_LayerSettingView _layerSettingView;
    public UIObject_LayerSettingView LayerSettingView { get { return _layerSettingView; } }

    Dictionary<SHOW_SYPE, Transform> _showTypeObjectDic;

    public SAResourceLoadHelper _loader;

    ReactiveProperty<List<EmblemParts_Editor>> _editLayerInfoListProperty = new ReactiveProperty<List<EmblemParts_Editor>>();
    public List<EmblemParts_Editor> EditLayerInfoList
	{
		get { return _editLayerInfoListProperty.Value; }
		set { _editLayerInfoListProperty.Value = value; }
	}
    public IObservable<List<EmblemParts_Editor>> OnChangeEditLayerInfoList { get { return _editLayerInfoListProperty; } }

    ReactiveProperty<SHOW_SYPE> _showTypeProperty = new ReactiveProperty<SHOW_SYPE>(SHOW_SYPE.PARTS_SETTING_VIEW);
    public SHOW_SYPE ShowType
    {
        get { return _showTypeProperty.Value; }
        set { _showTypeProperty.Value = value; }
    }

    ReactiveProperty<List<EmblemParts_Editor>> _partsListProperty = new ReactiveProperty<List<EmblemParts_Editor>>();
    public List<EmblemParts_Editor> PartsList
    {
        get { return _partsListProperty.Value; }
        set { _partsListProperty.Value = value; }
    }

    protected void Start ()
    {
        _showTypeObjectDic = new Dictionary<SHOW_SYPE, Transform>()
		{
			{ SHOW_SYPE.PARTS_SETTING_VIEW, _partsSettingView.CacheTransform },
			{ SHOW_SYPE.LAYER_SETTING_VIEW, _layerSettingView.CacheTransform }
		};
        //表示オブジェクト更新
        _showTypeProperty.Subscribe(showType =>
        {
            // A ReactiveProperty pushes its current value on subscribe, so this also centers on
            // the parts panel as soon as Start runs.
            _centerOnChild.CenterOn(_showTypeObjectDic[showType]);
        });

        //パーツ設定更新
        _partsListProperty
            .WhereNotNull()
            .Subscribe(partsList =>
            {
                // The loader is handed over before the list, so it is already in place when the
                // list triggers the panel's update.
                _partsSettingView._loader = _loader;
                _partsSettingView.PartsList = partsList;
            });
        Observable.Merge(_partsSettingView.OnClickPartsCellButton, _partsSettingView.OnChangeColorSelector).Subscribe(selectParts =>
        {
            //選択したパーツに置き換える
            var newLayerInfoList = _editLayerInfoListProperty.Value.ToList();
            // A pick replaces the entry that has the same PartsType, which keeps at most one entry
            // per type in the list.
            var layerInfo = newLayerInfoList.Where(settingParts => settingParts != null).FirstOrDefault(settingParts => settingParts.PartsType == selectParts.PartsType);
            if (layerInfo == null)
            {
                //同種類のパーツがない場合は、新規登録
                layerInfo = newLayerInfoList.FirstOrDefault(settingParts => settingParts == null || settingParts.PartsType == EmblemParts.PARTS_TYPE.NONE);
            }
            // This relies on one of the two lookups finding a slot. The list length never changes
            // here; only one entry is swapped.
            int index = newLayerInfoList.IndexOf(layerInfo);
            newLayerInfoList[index] = selectParts;
            // Assigning a fresh copy rather than editing the old list gives the property a new
            // reference, and that makes it notify its subscribers.
            _editLayerInfoListProperty.Value = newLayerInfoList;
        });

        //レイヤー設定更新
        _layerSettingView.OnChangeEditLayerInfoList.Subscribe(editLayerInfoList =>
        {
            _editLayerInfoListProperty.Value = editLayerInfoList;
        });
        // Setting this property to the reference it already holds raises no notification.
        _editLayerInfoListProperty.Subscribe(editLayerInfoList =>
        {
            _layerSettingView.EditLayerInfoList = editLayerInfoList;
        });
    }
}
