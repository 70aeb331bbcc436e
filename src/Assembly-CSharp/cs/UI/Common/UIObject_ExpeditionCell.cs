/*
 * Fills a my-page expedition cell from reactive properties. Setting CellInfo updates the sub text,
 * disabled state and limited mark, and starts loads for the background, center texture and effect
 * prefab. Setting CenterTexture pushes the texture into the center sprite. Loads started for an
 * earlier CellInfo are disposed when a new one arrives, and the center sprite's alpha follows the
 * frame sprite every frame.
 */
using System;
using WeldaNex;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

/// <summary>
/// マイページメニューのセルクラス
/// </summary>
public class UIObject_ExpeditionCell : UIObject_MyPageMenuCellBase
{
	[SerializeField] UITexture _centerSprite;
	[SerializeField] UISprite _targetMark;
	[SerializeField] GameObject _limitedMark;

    /// <summary>
    /// Null values are filtered out by the subscription in Start, so assigning null leaves the cell
    /// as it was.
    /// </summary>
    protected ReactiveProperty<API_user_mainPage.cellInfo_Expedition> _cellInfoProperty = new ReactiveProperty<API_user_mainPage.cellInfo_Expedition>();
    ReactiveProperty<Texture2D> _centerTextureProperty = new ReactiveProperty<Texture2D>();

    public UITexture CenterSprite { get { return _centerSprite; } }
    public API_user_mainPage.cellInfo_Expedition CellInfo { get { return this._cellInfoProperty.Value; } set { this._cellInfoProperty.Value = value; } }
    public Texture2D CenterTexture { get { return _centerTextureProperty.Value; } set { _centerTextureProperty.Value = value; } }

    // Use this for initialization
    protected void Start()
    {
        // 親クラスのを呼び出して
        base.Start();

        // Tied to the center sprite's lifetime, so texture updates stop once that sprite is
        // destroyed.
        this._centerTextureProperty.WhereNotNull().Subscribe(texture =>
        {
            this._centerSprite.mainTexture = texture;
        }).AddTo(this._centerSprite);

        // Holds the load subscriptions of the current CellInfo only.
        CompositeDisposable disposable = null;

        //すべてのセル情報が入ったら
        this._cellInfoProperty.WhereNotNull().Subscribe(cellInfo =>
        {
            // Disposing the previous batch drops loads still running for the old CellInfo, so a
            // late texture cannot overwrite the new one.
            if (disposable != null) disposable.Dispose();

            disposable = new CompositeDisposable();

            //サブテキスト
            this._subTextLabel.text = cellInfo.SUB_TEXT;

            // 設定ボタンが押せるか
            SetDisabledButton(cellInfo.DISABLED_FLG > 0);

            // Disabled cells tint the center and target mark; an enabled cell sets no color here,
            // so a tint from an earlier disabled CellInfo stays.
            if (CellInfo.DISABLED_FLG > 0)
            {
                _centerSprite.color = COL_DISNABLE;
                _targetMark  .color = COL_DISNABLE;
            }

            //背景ループ
            if (!SAUtility.IsNullOrEmpty(cellInfo.BACKGROUND_FILE_PATH))
            {
                SAResourceManager.LoadResourceAsObservable<Texture2D>(AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.BG_ARENA_BATTLE, cellInfo.BACKGROUND_FILE_PATH, 0), false, null)
                    .Subscribe((Texture2D texture) => { BackgroundTexture = texture; }).AddTo(disposable);
            }

            if (!SAUtility.IsNullOrEmpty(cellInfo.CENTER_FILE_PATH))
            {
                SAResourceManager.LoadResourceAsObservable<Texture2D>(AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.UNIT_FULL, cellInfo.CENTER_FILE_PATH, 0), false, null)
                    .Subscribe((Texture2D texture) => { CenterTexture = texture; }).AddTo(disposable);
            }

            // The effect prefab is loaded only for enabled cells.
            if (!SAUtility.IsNullOrEmpty(cellInfo.CELL_EFFECT_FILE_PATH) && cellInfo.DISABLED_FLG == 0)
            {
                SAResourceManager.LoadResourceAsObservable<GameObject>("RES_ID_" + cellInfo.CELL_EFFECT_FILE_PATH, false, null)
                    .Subscribe(prefab => { MaskEffectPrefab = prefab; }).AddTo(disposable);
            }

            // The center sprite and target mark appear only when a center file path is given.
            this._centerSprite.cachedGameObject.SetActive(!SAUtility.IsNullOrEmpty(cellInfo.CENTER_FILE_PATH));
            this._targetMark  .gameObject      .SetActive(!SAUtility.IsNullOrEmpty(cellInfo.CENTER_FILE_PATH));

            this._limitedMark.SetActive(cellInfo.IS_LIMITED == 1);

        });

        // Copies the frame sprite's alpha each frame, so fades on the frame also fade the center
        // image; the subscription ends when either sprite is destroyed.
        this.UpdateAsObservable().Subscribe(_ => { this._centerSprite.alpha = this.FrameSprite.alpha; }).AddTo(this.FrameSprite).AddTo(this._centerSprite);
    }
}
