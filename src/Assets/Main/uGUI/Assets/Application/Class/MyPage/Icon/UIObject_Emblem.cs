/*
 * Draws a layered emblem by creating one NGUI sprite per part under this widget, each sized,
 * layered and placed like the widget. Setting EmblemPartsList, or setting EmblemID, which first
 * parses the string into parts, replaces every layer sprite. The rebuild runs from the
 * subscription made in Start. Each sprite gets its image once its part's resource finishes
 * loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UniRx;
using UnityEngine;

/// <summary>
/// 複数のレイヤーを持つクランエンブレム
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class UIObject_Emblem : SACustomBehaviour
{
    /// <summary>
    /// おなじWidgetにレンダリングするための設定リスト
    /// </summary>
    private List<UISprite> _layerSpriteList = new List<UISprite>();

    /// <summary>
    /// Widgetのキャッシュ
    /// </summary>
    private UIWidget _widget;

    /// <summary>
    /// エンブレムパーツリスト
    /// </summary>
    ReactiveProperty<List<EmblemParts>> _emblemPartsListProperty = new ReactiveProperty<List<EmblemParts>>();
    
    /// <summary>
    /// エンブレムパーツリスト
    /// </summary>
    public List<EmblemParts> EmblemPartsList
    {
        get
        {
            return _emblemPartsListProperty.Value;
        }
        set
        {
            _emblemPartsListProperty.Value = value;
        }
    }

    /// <summary>
    /// エンブレムパーツリスト変更時
    /// </summary>
    private IObservable<List<EmblemParts>> OnChangeEmblemPartsList
    {
        get { return _emblemPartsListProperty; }
    }

    /// <summary>
    /// エンブレムIDからエンブレムパーツに変換して、セットする
    /// </summary>
    public string EmblemID
    {
        set 
        {
            // Each parsed EmblemInfo becomes an EmblemParts with its own new loader, which starts
            // the sprite request. A malformed ID throws before the property changes, so the
            // previous layers stay.
            _emblemPartsListProperty.Value = EmblemInfo
                .GetEmblemInfoListFromEmblemID(value)
                .Select(emblemInfo => emblemInfo.ToEmblemParts())
                .ToList();
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
	void Start()
    {
        // RequireComponent guarantees a UIWidget here. Its depth, size and layer serve as the
        // template for every layer sprite.
        _widget = GetComponent<UIWidget>();

        _emblemPartsListProperty
            .Where(emblemPartsList => null != emblemPartsList)
            .Subscribe(emblemPartsList =>
            {
                // Sprites from the previous list are destroyed first, so layers do not pile up
                // across updates.
                _layerSpriteList
                    .ForEach(layerSprite =>
                    {
                        GameObject.Destroy(layerSprite.cachedGameObject);
                    });
                _layerSpriteList.Clear();

                emblemPartsList
                    .Indexed()
                    .ForEach(indexedEmblemParts =>
                        {
                            var sprite = new GameObject("EmblemPartsSprite(AutoInstantiated)" + indexedEmblemParts.Index).AddComponent<UISprite>();
                            sprite.cachedTransform.parent = transform;
                            sprite.cachedTransform.localPosition = Vector3.zero;
                            sprite.cachedTransform.localScale = Vector3.one;
                            // Earlier list entries draw on top. With a widget depth of 10 and
                            // three parts, the depths are 13, 12 and 11.
                            sprite.depth = _widget.depth + emblemPartsList.Count - indexedEmblemParts.Index;
                            sprite.width = _widget.width;
                            sprite.height = _widget.height;
                            sprite.cachedGameObject.layer = _widget.cachedGameObject.layer;
							_layerSpriteList.Add(sprite);

                            sprite.cachedTransform.localRotation = Quaternion.Euler(0, 0, 0);

                            if (null != indexedEmblemParts.Value)
                            {
                                // The sprite is set when the resource finishes loading. The
                                // subscription ends when either this component or the layer sprite
                                // is destroyed, so a replaced sprite gets no late update.
                                indexedEmblemParts.Value.GetCachePartsSpritePairObservable()
                                    .Subscribe(spritePair => spritePair.SetSprite(sprite))
                                    .AddTo(this as UnityEngine.Component)
                                    .AddTo(sprite as UnityEngine.Component);
                            }
                            else
                            {
                                // A null entry still gets a sprite and keeps its depth slot, but
                                // with no atlas it shows no image.
                                sprite.atlas = null;
                            }

                        });
            });
    }
}
