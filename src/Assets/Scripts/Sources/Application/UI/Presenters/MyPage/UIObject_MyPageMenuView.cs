/*
 * Runs a horizontal carousel of seven my-page menu cells and animates opening and closing one of
 * them. Every frame, each cell's background shift and scale are computed from its distance to the
 * centre of the clipping panel. Start builds one page dot per cell and installs the centring
 * handler, which syncs cell animations, mask effects and dot sprites to the centred cell. OpenCell
 * tweens a clone of the chosen cell toward the sample cell's layout and hides everything else;
 * CloseOpenningCell tweens the clone back, destroys it and shows the original again.
 * _openingCellType allows only one open cell, so the two calls must alternate; completion is
 * published through the open and close observables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using WeldaNex;

/// <summary>
/// マイページメニュービュー
/// </summary>
public class UIObject_MyPageMenuView : SACustomBehaviour
{
    #region Public Enum

    /// <summary>
    /// NONE means no cell is open; it is the default of _openingCellType, and GetCellFromType maps
    /// it to null.
    /// </summary>
    public enum MENU_CELL_TYPE
    {
        NONE,
        EXPEDITION,
        HEROES,
        PVP,
        INTRASQUAD,
        SHOP,
        WATCHING,
        STAGE_MAKER,
    }

    #endregion

    #region Private Variable

    // 依頼
    [SerializeField]
    private UIObject_ExpeditionCell _expeditionCell;

    // 英雄
    [SerializeField]
    private UIObject_HeroesCell _heroesCell;

    // PvPメニュー
    [SerializeField]
    private UIObject_MyPagePvPMenuCell _pvpMenuCell;

    // 小隊育成ゲーム
    [SerializeField]
    private UIObject_IntrasquadGameCell _intrasquadGameCell;

    // ショップ
    [SerializeField]
    private UIObject_ShopCell _shopCell;

    // 観戦パス
    [SerializeField]
    private UIObject_WatchingGameCell _watchingGameCell;

    // ステージメーカー
    [SerializeField]
    private UIObject_StageMakerCell _stageMakerCell;

    // アニメーションするターゲットのサンプリングをするセル
    [SerializeField]
    private UIObject_AnimationTargetSampleCell _animationTargetSampleCell;

    // 親オブジェクトの横並びのリストオブジェクト
    [SerializeField]
    private UIWrapContent _parentWrapContent;

    // センターオンチャイルド
    [SerializeField]
    private UICenterOnChild _centerOnChild;

    // ページマークグリッド
    [SerializeField]
    private UIGrid _pageMarkGrid;

    // ページマークの表示Depth
    [SerializeField]
    private int _pageMarkDepth;

    // 親のクリップパネル
    [SerializeField]
    private UIPanel _parentPanel;

    // スクロールルート
    [SerializeField]
    private UIScrollView _scrollRoot;

    // アニメーションする対象のセルのコピーの親となるパネル
    [SerializeField]
    private UIPanel _copyPanel;

    // 開いたセルのアニメーション時に非表示にするゲームオブジェクトのリスト
    [SerializeField]
    private List<GameObject> disableTargetList;

    /// <summary>
    /// Loads the two dot sprites requested in Start; the centring handler polls IsLoaded before it
    /// reads them.
    /// </summary>
    private SAResourceLoadHelper _loader = new SAResourceLoadHelper();

    /// <summary>
    /// Holds one dot per entry of CellList, in the same order, so a dot's index equals the index of
    /// its cell.
    /// </summary>
    private List<UISprite> dotSpriteList = new List<UISprite>();

    /// <summary>
    /// Fires once when an open animation completes, after the other cells and disableTargetList
    /// have been hidden.
    /// </summary>
    private Subject<Unit> _onOpenCellSubject = new Subject<Unit>();

    /// <summary>
    /// Fires once when a close animation completes, after the clone is destroyed and the original
    /// cell is active again.
    /// </summary>
    private Subject<Unit> _onCloseCellSubject = new Subject<Unit>();

    /// <summary>
    /// Built lazily by CellList on first access and reused afterwards.
    /// </summary>
    private List<UIObject_MyPageMenuCellBase> _cellList;

    /// <summary>
    /// Set by OpenCell as soon as the animation is subscribed, not when it finishes, and reset to
    /// NONE by CloseOpenningCell in the same way.
    /// </summary>
    private MENU_CELL_TYPE _openingCellType;

    // 現在アニメーションしているセル
    private UIObject_MyPageMenuCellBase _animatingCell;

    #endregion

    #region Public Property

    public UIObject_ExpeditionCell ExpeditionCell
    {
        get { return _expeditionCell; }
    }

    public UIObject_HeroesCell HeroesCell
    {
        get { return _heroesCell; }
    }

    public UIObject_MyPagePvPMenuCell PvPMenuCell
    {
        get { return _pvpMenuCell; }
    }

    public UIObject_IntrasquadGameCell IntrasquadGameCell
    {
        get { return _intrasquadGameCell; }
    }

    public UIObject_ShopCell ShopCell
    {
        get { return _shopCell; }
    }

    public UIObject_WatchingGameCell WatchingGameCell
    {
        get { return _watchingGameCell; }
    }

    public UIObject_StageMakerCell StageMakerCell
    {
        get { return _stageMakerCell; }
    }

    /// <summary>
    /// The order here is the left-to-right page order used to pick the dot index, and it differs
    /// from the enum order. Each access returns a new read-only wrapper over the same cached list.
    /// </summary>
    private ReadOnlyCollection<UIObject_MyPageMenuCellBase> CellList
    {
        get
        {
            return (_cellList ?? (_cellList = new List<UIObject_MyPageMenuCellBase>()
            {
                _stageMakerCell,
                _watchingGameCell,
                _shopCell,
                _pvpMenuCell,
                _expeditionCell,
                _heroesCell,
                _intrasquadGameCell,
            })).AsReadOnly();
        }
    }

    /// <summary>
    /// Subscribers get no payload, only the fact that the open animation has finished.
    /// </summary>
    public IObservable<Unit> OnOpenCellObservable
    {
        get { return _onOpenCellSubject; }
    }

    public IObservable<Unit> OnCloseCellObservable
    {
        get { return _onCloseCellSubject; }
    }

    #endregion

    #region Protected, Private Method

    /// <summary>
    /// Unity calls this once before the first Update, so the per-frame subscription and the
    /// onCenter handler are registered only once per instance.
    /// </summary>
    protected void Start()
    {
        // 視差を出す実装
        this.UpdateAsObservable().Subscribe(_ =>
        {
            CellList.ForEach(cell => 
            {
                // The cell's x offset from the visible centre is the wrap content x plus the cell
                // x minus the clip offset x. The background moves by -0.2 times that offset.
                // Example: a wrap content at -300, a cell at 600 and a clip offset of 0 give an
                // offset of 300, so the background shifts to -60.
                float parallaxValue = (_parentWrapContent.transform.localPosition.x + cell.CacheTransform.localPosition.x - _parentPanel.clipOffset.x) * -0.2f;
                cell.BackgroundSprite.cachedTransform.localPosition = new Vector3(parallaxValue, 0f, 0f);

                // Converts the offset to item widths, and scale drops by 0.1 per width. Example:
                // with an offset of 300 and itemSize 600, the value is 0.5, so the scale is 0.95;
                // two items away the scale is 0.8. The value is not clamped, so the scale reaches
                // 0 at ten item widths.
                float absoluteXPostion = Mathf.Abs((_parentWrapContent.transform.localPosition.x + cell.CacheTransform.localPosition.x - _parentPanel.clipOffset.x) / _parentWrapContent.itemSize);
                float scaleValue = 1f - (absoluteXPostion * 0.1f);
                cell.CacheTransform.localScale = Vector3.one * scaleValue;
            });
        });

        // Both dot states are requested up front, so either can be applied once loading finishes.
        _loader.Request<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_02");
        _loader.Request<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_03");

        // 念のため、ドットリストを初期化しておく
        dotSpriteList.ForEach(dotSprite => Destroy(dotSprite.cachedGameObject));
        // Destroy only removes the GameObjects, so the list must also be emptied before new dots
        // are added.
        dotSpriteList.Clear();

        // ドットを配置
        CellList.ForEach(cell =>
        {
            // Gives the dot this view's layer so the same UI camera renders it; its sprite is
            // assigned later by the centring handler.
            var dotSprite = new GameObject("PageDot").AddComponent<UISprite>();
            dotSprite.cachedGameObject.layer = CacheGameObject.layer;
            dotSprite.transform.parent = _pageMarkGrid.transform;
            dotSprite.transform.localScale = Vector3.one;
            dotSprite.depth = _pageMarkDepth;

            dotSpriteList.Add(dotSprite);
        });

        // Lays out the newly parented dots; without this call they would stay stacked at the grid
        // origin.
        _pageMarkGrid.Reposition();

        // The sound handler is appended one frame later because the next statement replaces
        // onCenter with =. An earlier += would be discarded by that assignment, and this way the
        // sound joins the replacing handler.
        SAUtility.callLateNextFlame(() =>
        {
            _centerOnChild.onCenter += (GameObject obj) => SAAudioManager.Play("RES_ID_SE_UI_Window", false, 2f);
        });
        // 中央に来るオブジェクトの変更などを設定
        _centerOnChild.onCenter = (GameObject obj) =>
        {
            // 全てのセルのアニメーションを同期
            CellList.ForEach(cell => cell.Animator.Play(cell.CacheGameObject == obj ? "an_PvPCell_InLight" : "an_PvPCell_Wait"));
            // 機能名エフェクトをピックアップアニメーションに合わせる
            CellList.ForEach(cell =>
            {
                // Only the centred cell plays its mask effect, so at most one effect runs at a
                // time.
                if (cell.CacheGameObject == obj)
                    cell.PlayMaskEffect();
                else
                    cell.StopMaskEffect();
            });

            // ピックアップされたオブジェクトから左から何番目なのか
            int index = CellList.Select(cell => cell.gameObject).ToList().IndexOf(obj);

            // ドットのスプライトをindex番目のみ選択状態にする
            dotSpriteList.Indexed().ForEach(indexedSprite =>
                {
                    // If obj is not one of the cells, IndexOf returns -1 and every dot gets the
                    // unselected sprite.
                    string spriteName = indexedSprite.Index == index ? "RES_ID_COMMONUI_DECO_03" : "RES_ID_COMMONUI_DECO_02";

                    // リソース読み込みが終了してから差し替える
                    SAUtility.waitConditionsCompleteObservable(() => this._loader.IsLoaded(spriteName))
                            .Select(_ => this._loader.Get<SAResourceManager.SpritePair>(spriteName))
                            .Subscribe(spritePair =>
                                {
                                    // Runs after polling confirms the resource is loaded;
                                    // MakePixelPerfect resizes the dot to the sprite's native
                                    // size, because the two states may differ in size.
                                    spritePair.SetSprite(indexedSprite.Value);
                                    indexedSprite.Value.MakePixelPerfect();
                                });
                });
        };
    }

    /// <summary>
    /// セルのタイプからセルのインスタンスを返すメソッド
    /// </summary>
    /// <param name="type">セルのタイプ</param>
    /// <returns>セルのインスタンス</returns>
    private UIObject_MyPageMenuCellBase GetCellFromType(MENU_CELL_TYPE type)
    {
        // Unlisted enum values fall through to the exception below, and NONE returns null rather
        // than throwing.
        switch (type)
        {
            case MENU_CELL_TYPE.NONE:
                return null;
            case MENU_CELL_TYPE.EXPEDITION:
                return _expeditionCell;
            case MENU_CELL_TYPE.HEROES:
                return _heroesCell;
            case MENU_CELL_TYPE.PVP:
                return _pvpMenuCell;
            case MENU_CELL_TYPE.INTRASQUAD:
                return _intrasquadGameCell;
            case MENU_CELL_TYPE.SHOP:
                return _shopCell;
            case MENU_CELL_TYPE.WATCHING:
                return _watchingGameCell;
            case MENU_CELL_TYPE.STAGE_MAKER:
                return _stageMakerCell;
        }
        throw new Exception("タイプの指定が不正です");
    }

    /// <summary>
    /// ピックアップするセルを指定するメソッド
    /// </summary>
    /// <param name="type">ピックアップするセルのタイプ</param>
    public void SetPickUpCell(MENU_CELL_TYPE type)
    {
        // 指定したタイプに合わせてピックアップする
        var willPickUp = GetCellFromType(type);
        // NONE yields null, so the call does nothing.
        if (willPickUp != null)
        {
            // After centring, the scroll view is disabled so leftover momentum cannot drag the
            // carousel off the chosen cell; nothing shown here enables it again.
            _centerOnChild.CenterOn(willPickUp.CacheTransform);
            
            // センターに合わせてから、モーメンタムを動かさないようにする
            _scrollRoot.enabled = false;
        }
    }

    /// <summary>
    /// 開いたセルのアニメーションを返すメソッド
    /// </summary>
    /// <param name="animationTarget">アニメーションの対象となるコンポーネント</param>
    /// <returns>アニメーション完了を通知するオブザーバブル</returns>
    private IObservable<Unit> OpenAnimationAppliedObservable(UIObject_MyPageMenuCellBase animationTarget)
    {
        // Defer delays all setup, including cloning, until subscription, so each subscription
        // creates its own clone.
        return Observable.Defer(() =>
        {
            // アニメーション用コンポーネントドットを移動させないため
            CellList.ForEach(cell => cell.Animator.Play("an_PvPCell_Wait"));

            // Stops the effect on the original before cloning, so the clone starts without it.
            animationTarget.StopMaskEffect();

            // 開いたセルをコピーを作り、セルが開いてる状態をまだ待機してる状態にする
            _animatingCell = GameObject.Instantiate(animationTarget.CacheGameObject).GetComponent<UIObject_MyPageMenuCellBase>();
            // The clone is reparented to the copy panel, and world position plus local scale are
            // copied so it first appears exactly over the original.
            _animatingCell.CacheTransform.parent = _copyPanel.cachedTransform;
            _animatingCell.CacheTransform.position = animationTarget.CacheTransform.position;
            _animatingCell.CacheTransform.localScale = animationTarget.CacheTransform.localScale;
            // Raising every child panel depth by 500 draws the clone above the carousel panels.
            _animatingCell.GetComponentsInChildren<UIPanel>().ForEach(childPanel => childPanel.depth += 500);
            // Removing the buttons means the clone cannot be tapped while it animates.
            _animatingCell.GetComponentsInChildren<UIButton>().ForEach(childButton => Destroy(childButton));
            // The original is hidden through callLateNextFlame, after the clone has been placed
            // over it, rather than immediately.
            SAUtility.callLateNextFlame(() => animationTarget.CacheGameObject.SetActive(false));

            // Eight 0.5-second tweens run together: the frame fades from 1 to 0, and mask size,
            // position, scales, background offset and colour move to the sample cell's values.
            // Merge completes only after all of them complete, and that triggers DoOnCompleted.
            return Observable.Merge(
                ObservableTweener.FloatTweener(1f, 0f, 0.5f, SATweenCalculator.EaseType.easeInCubic, false)
                    .ForEachAsync(tweenValue => _animatingCell.FrameSprite.alpha = tweenValue),
                ObservableTweener.Vector2Tweener(new Vector2(_animatingCell.MaskPanel.width, _animatingCell.MaskPanel.height), new Vector2(_animationTargetSampleCell.MaskPanel.width, _animationTargetSampleCell.MaskPanel.height), 0.5f, SATweenCalculator.EaseType.easeOutQuad, false)
                    .ForEachAsync(tweenValue => _animatingCell.MaskPanel.SetRect(0f, 0f, tweenValue.x, tweenValue.y)),
                ObservableTweener.Vector3Tweener(_animatingCell.CacheTransform.position, _animationTargetSampleCell.CacheTransform.position, 0.5f, SATweenCalculator.EaseType.easeOutQuad, false)
                    .ForEachAsync(tweenValue => _animatingCell.CacheTransform.position = tweenValue),
                ObservableTweener.Vector3Tweener(_animatingCell.CacheTransform.localScale, _animationTargetSampleCell.CacheTransform.localScale, 0.5f, SATweenCalculator.EaseType.easeOutQuad, false)
                    .ForEachAsync(tweenValue => _animatingCell.CacheTransform.localScale = tweenValue),
                ObservableTweener.Vector3Tweener(_animatingCell.BackgroundSprite.cachedTransform.localScale, _animationTargetSampleCell.BackgroundSprite.cachedTransform.localScale, 0.5f, SATweenCalculator.EaseType.easeOutQuad, false)
                    .ForEachAsync(tweenValue => _animatingCell.BackgroundSprite.cachedTransform.localScale = tweenValue),
                ObservableTweener.Vector3Tweener(_animatingCell.BackgroundSprite.cachedTransform.localPosition, _animationTargetSampleCell.BackgroundSprite.cachedTransform.localPosition, 0.5f, SATweenCalculator.EaseType.easeOutQuad, false)
                    .ForEachAsync(tweenValue => _animatingCell.BackgroundSprite.cachedTransform.localPosition = tweenValue),
                ObservableTweener.Vector3Tweener(_animatingCell.FrameSprite.cachedTransform.localScale, _animationTargetSampleCell.FrameSprite.cachedTransform.localScale, 0.5f, SATweenCalculator.EaseType.easeOutQuad, false)
                    .ForEachAsync(tweenValue => _animatingCell.FrameSprite.cachedTransform.localScale = tweenValue),
                ObservableTweener.ColorTweener(_animatingCell.BackgroundSprite.color, _animationTargetSampleCell.BackgroundSprite.color, 0.5f, SATweenCalculator.EaseType.easeOutQuad, false)
                    .ForEachAsync(tweenValue => _animatingCell.BackgroundSprite.color = tweenValue)).DoOnCompleted(() =>
            {
                // 開くセル以外非表示に
                CellList.Where(cell => cell != animationTarget).ForEach(cell => cell.CacheGameObject.SetActive(false));
                // Null entries in the serialized list are skipped rather than dereferenced.
                disableTargetList.Where(obj => obj != null).ForEach(obj => obj.SetActive(false));

                // Listeners are notified only after the surrounding objects are hidden.
                _onOpenCellSubject.OnNext(Unit.Default);
            });
        });
    }

    /// <summary>
    /// 閉じたセルのアニメーションを返すメソッド
    /// </summary>
    /// <param name="animationTarget">アニメーションの対象となるコンポーネント</param>
    /// <returns>アニメーション完了を通知するオブザーバブル</returns>
    private IObservable<Unit> CloseAnimationAppliedObservable(UIObject_MyPageMenuCellBase animationTarget)
    {
        // Defer again delays the work until subscription.
        return Observable.Defer(() =>
        {
            // 開くセル以外表示に
            CellList.Where(cell => cell != animationTarget).ForEach(cell => cell.CacheGameObject.SetActive(true));
            // Everything is shown again before the tweens start, so the other cells are visible
            // while the clone shrinks back.
            disableTargetList.Where(obj => obj != null).ForEach(obj => obj.SetActive(true));

            // These tweens read the original cell's values, which this class never changes while
            // it is inactive, so the clone returns to its starting layout. Most tweens take 0.2
            // seconds, but the colour tween takes 0.5, so completion comes after 0.5 seconds.
            return Observable.Merge(
                ObservableTweener.FloatTweener(0f, 1f, 0.2f, SATweenCalculator.EaseType.easeInCubic, false)
                    .ForEachAsync(tweenValue => _animatingCell.FrameSprite.alpha = tweenValue),
                ObservableTweener.Vector2Tweener(new Vector2(_animatingCell.MaskPanel.width, _animatingCell.MaskPanel.height), new Vector2(animationTarget.MaskPanel.width, animationTarget.MaskPanel.height), 0.2f, SATweenCalculator.EaseType.easeOutQuad, false)
                    .ForEachAsync(tweenValue => _animatingCell.MaskPanel.SetRect(0f, 0f, tweenValue.x, tweenValue.y)),
                ObservableTweener.Vector3Tweener(_animatingCell.CacheTransform.position, animationTarget.CacheTransform.position, 0.2f, SATweenCalculator.EaseType.easeOutQuad, false)
                    .ForEachAsync(tweenValue => _animatingCell.CacheTransform.position = tweenValue),
                ObservableTweener.Vector3Tweener(_animatingCell.CacheTransform.localScale, animationTarget.CacheTransform.localScale, 0.2f, SATweenCalculator.EaseType.easeOutQuad, false)
                    .ForEachAsync(tweenValue => _animatingCell.CacheTransform.localScale = tweenValue),
                ObservableTweener.Vector3Tweener(_animatingCell.BackgroundSprite.cachedTransform.localScale, animationTarget.BackgroundSprite.cachedTransform.localScale, 0.2f, SATweenCalculator.EaseType.easeOutQuad, false)
                    .ForEachAsync(tweenValue => _animatingCell.BackgroundSprite.cachedTransform.localScale = tweenValue),
                ObservableTweener.Vector3Tweener(_animatingCell.BackgroundSprite.cachedTransform.localPosition, animationTarget.BackgroundSprite.cachedTransform.localPosition, 0.2f, SATweenCalculator.EaseType.easeOutQuad, false)
                    .ForEachAsync(tweenValue => _animatingCell.BackgroundSprite.cachedTransform.localPosition = tweenValue),
                ObservableTweener.Vector3Tweener(_animatingCell.FrameSprite.cachedTransform.localScale, animationTarget.FrameSprite.cachedTransform.localScale, 0.2f, SATweenCalculator.EaseType.easeOutQuad, false)
                    .ForEachAsync(tweenValue => _animatingCell.FrameSprite.cachedTransform.localScale = tweenValue),
                ObservableTweener.ColorTweener(_animatingCell.BackgroundSprite.color, animationTarget.BackgroundSprite.color, 0.5f, SATweenCalculator.EaseType.easeOutQuad, false)
                    .ForEachAsync(tweenValue => _animatingCell.BackgroundSprite.color = tweenValue)).DoOnCompleted(() =>
            {
                // 開いたセルのコピーを削除してオリジナルを表示する
                Destroy(_animatingCell.CacheGameObject);
                // Reactivated only after the clone is destroyed, so the two are never shown
                // together.
                animationTarget.CacheGameObject.SetActive(true);

                // After notifying listeners, the code replays the cell animations to match the
                // currently centred object, because opening had set every cell to the wait
                // animation.
                _onCloseCellSubject.OnNext(Unit.Default);

                // 閉じた時に中央に来ているオブジェクトとアニメーションを同期しておく
                CellList.ForEach(cell => cell.Animator.Play(cell.CacheGameObject == _centerOnChild.centeredObject ? "an_PvPCell_InLight" : "an_PvPCell_Wait"));
            });
        });
    }

    /// <summary>
    /// セルを開くメソッド
    /// </summary>
    /// <param name="wantOpenCellType">開くセルのタイプ</param>
    public void OpenCell(MENU_CELL_TYPE wantOpenCellType)
    {
        // すでに開いているセルが存在したら例外を返して処理を終了
        if (_openingCellType != MENU_CELL_TYPE.NONE)
        {
            // Because _openingCellType is set right after subscribing, a second OpenCell during
            // the open animation also lands here.
            throw new Exception("既に開いているセルが存在します");
        }

        // Subscribing starts the deferred clone-and-tween sequence; the subscription is not kept,
        // so the animation cannot be cancelled from here.
        OpenAnimationAppliedObservable(GetCellFromType(wantOpenCellType)).Subscribe();
        _openingCellType = wantOpenCellType;
    }

    /// <summary>
    /// 開いてるセルを閉じるメソッド
    /// </summary>
    public void CloseOpenningCell()
    {
        // 開いているセルが存在しなかった場合は例外を返す
        if (_openingCellType == MENU_CELL_TYPE.NONE)
        {
            throw new Exception("開いているセルがありません");
        }

        // Uses the stored type to find the original cell; the clone in _animatingCell comes from
        // the preceding OpenCell.
        CloseAnimationAppliedObservable(GetCellFromType(_openingCellType)).Subscribe();
        // Reset before the close animation finishes, so OpenCell is accepted again as soon as this
        // call returns.
        _openingCellType = MENU_CELL_TYPE.NONE;
    }

    #endregion
}
