/*
 * Shows a dragged layer's name and moves the cell to follow the pointer. It hides itself when the
 * part is null or of type NONE. Each frame while a touch or the left mouse button is held, it
 * places itself at the pointer's world position.
 */
using UniRx;
using UnityEngine;
using System.Linq;
using System;
using WeldaNex;

public class UIObject_SwipeLayerCell : SACustomBehaviour
{
    [SerializeField]
    UILabel _nameLabel;

    ReactiveProperty<EmblemParts> _partsInfoProperty = new ReactiveProperty<EmblemParts>();
    public EmblemParts PartsInfo
    {
        get { return _partsInfoProperty.Value; }
        set { _partsInfoProperty.Value = value; }
    }

    protected void Start()
    {
        _partsInfoProperty
            .Subscribe(partsInfo =>
            {
                CacheGameObject.SetActive(partsInfo != null && partsInfo.PartsType != EmblemParts.PARTS_TYPE.NONE);
                if (partsInfo != null && partsInfo.PartsType != EmblemParts.PARTS_TYPE.NONE)
                {
                    _nameLabel.text = partsInfo.PartsName;
                }
            });

        IObservable<Vector2> inputPos = null;
        // Mobile builds read the first touch; other platforms read the mouse while the left button
        // is down.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            inputPos = Observable.EveryUpdate().Where(_ => Input.touchCount > 0).Select(_ => Input.touches[0].position);
        }
        else
        {
            inputPos = Observable.EveryUpdate().Where(_ => Input.GetMouseButton(0)).Select(_ => new Vector2(Input.mousePosition.x, Input.mousePosition.y));
        }
        //座標更新
        inputPos.Select(pos =>
        {
            // The conversion goes through the camera that handled the current input.
            return UICamera.currentCamera.ScreenToWorldPoint(pos);
        })
        .Subscribe(screenPos =>
        {
            CacheTransform.position = screenPos;
        })
        .AddTo(this);
    }
}
