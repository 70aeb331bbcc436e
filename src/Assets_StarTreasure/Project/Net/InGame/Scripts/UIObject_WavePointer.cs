/*
 * Marks one wave on the progress bar and shows that wave's capture target sprite when it has one.
 */
using UnityEngine;
using WeldaNex;
using System;
using UniRx;

public class UIObject_WavePointer : AppCustomBehaviour
{
    #region SerialieField

    [SerializeField]
    UISprite _captureTargetSprite;

    #endregion

    public StageProgressInfo.WaveInfo WaveInfo
    {
        get { return this._waveInfoProperty.Value; }
        set { this._waveInfoProperty.Value = value; }
    }

    private ReactiveProperty<StageProgressInfo.WaveInfo> _waveInfoProperty = new ReactiveProperty<StageProgressInfo.WaveInfo>();

    private void Start()
    {
        this._waveInfoProperty.WhereNotNull()
            .Subscribe(
                waveInfo =>
                {
                    // The sprite is shown only when the wave has a capture target resource ID.
                    this._captureTargetSprite.cachedGameObject.SetActive(!SAUtility.IsNullOrEmpty(waveInfo.CaptureTargetResID));
                    // activeInHierarchy also requires every parent to be active, so an inactive
                    // pointer loads no sprite; binding the subscription to the sprite ends it when
                    // the sprite is destroyed.
                    if (this._captureTargetSprite.cachedGameObject.activeInHierarchy)
                    {
                        waveInfo.GetCacheCaptureTargetSpritePairObservable()
                            .Subscribe(
                                spritePair => spritePair.SetSprite(this._captureTargetSprite)
                            ).AddTo(this._captureTargetSprite);
                    }
                }
            );
    }
}
