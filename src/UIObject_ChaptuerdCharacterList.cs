/*
 * Builds a paged, scrollable list of captured characters and keeps it in step with three inputs: a
 * thumbnail prefab, a page prefab and a capture record. Once all three are non-null, and again
 * whenever one changes, Start's subscription destroys the old pages and page dots. It then splits
 * the character list into pages and adds one dot per page. It also rewires the centering callback
 * and the two arrow buttons. The centering callback marks the dot of the centered page and enables
 * the arrows at the ends. SetCenter jumps the scroll view to the first page without animation by
 * shifting the panel and its clip offset together.
 */
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIObject_ChaptuerdCharacterListView : AppCustomBehaviour
{
    [SerializeField]
    private UIGrid _pageGridRoot;
    [SerializeField]
    private UIScrollView _scrollViewRoot;
    [SerializeField]
    private UICenterOnChild _centerOnChild;
    [SerializeField]
    private UIGrid _pageMarkGrid;
    [SerializeField]
    private int _pageMarkDepth;
    [SerializeField]
    private UIButton _toLeftButton;
    [SerializeField]
    private UIButton _toRightButton;
    [SerializeField]
    private GameObject _emptyLabelObject;
    /// <summary>
    /// Assigning a new value to any of these three inputs through its public property rebuilds
    /// every page.
    /// </summary>
    private ReactiveProperty<GameObject> _thumbnailPrefabProperty = new ReactiveProperty<GameObject>();
    private ReactiveProperty<GameObject> _pagePrefabProperty = new ReactiveProperty<GameObject>();
    private ReactiveProperty<StageProgressInfo.CaptureInfo> _captureInfoProperty = new ReactiveProperty<StageProgressInfo.CaptureInfo>();
    public GameObject ThumbnailPrefab { get { return _thumbnailPrefabProperty.Value; } set { _thumbnailPrefabProperty.Value = value; } }
    public GameObject PagePrefab { get { return _pagePrefabProperty.Value; } set { _pagePrefabProperty.Value = value; } }
    public StageProgressInfo.CaptureInfo CaptureInfo { get { return _captureInfoProperty.Value; } set { _captureInfoProperty.Value = value; } }
    /// <summary>
    /// Pages in display order; a page's index here always equals the index of its dot in
    /// dotSpriteList.
    /// </summary>
    private List<UIObject_ChaptuerdCharacterPageView> _pageList = new List<UIObject_ChaptuerdCharacterPageView>();
    private List<UISprite> dotSpriteList = new List<UISprite>();
    /// <summary>
    /// Loads the two dot sprites; onCenter waits on IsLoaded before using them.
    /// </summary>
    private WeldaNex.SAResourceLoadHelper _loader = new WeldaNex.SAResourceLoadHelper();

    private void Start()
    {
        // Requested up front so the sprites are already loading before the first onCenter call
        // needs them.
        _loader.Request<WeldaNex.SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_02");
        _loader.Request<WeldaNex.SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_03");

        // Holds the dot-sprite subscriptions made by onCenter for the current build; it is
        // disposed on each rebuild so waits left over from an old build no longer fire.
        UniRx.CompositeDisposable disposable = null;

        var pageGridRootTransform = _pageGridRoot.transform;

        // CombineLatest emits only after each input has produced a non-null value, then again on
        // any later change to any of them.
        _thumbnailPrefabProperty
        .WhereNotNull()
        .CombineLatest(
            _pagePrefabProperty.WhereNotNull(),
            (x, y) => new { thumbnailPrefab = x, pagePrefab = y })
        .CombineLatest(
            _captureInfoProperty.WhereNotNull(),
            (x, y) => new { x.thumbnailPrefab, x.pagePrefab, captureInfo = y })
        .Subscribe(zipedValue =>
        {
            if (disposable != null) { disposable.Dispose(); disposable = null; }
            disposable = new UniRx.CompositeDisposable();

            _pageList.ForEach(page => Destroy(page.CacheGameObject));
            _pageList.Clear();

            // Splits the characters into pages of at most six; 14 characters give pages of 6, 6
            // and 2, and an empty list gives no pages.
            zipedValue.captureInfo.CapturedCharacterInfoList
            .Buffer(6)
            .ForEach(bufferdCapturedCharacterInfoList =>
            {
                var pageView = CreateWork(zipedValue.pagePrefab, pageGridRootTransform).GetComponent<UIObject_ChaptuerdCharacterPageView>();
                pageView.ThumbnailPrefab = zipedValue.thumbnailPrefab;
                pageView.CapturedCharacterInfoList = bufferdCapturedCharacterInfoList.ToList();
                _pageList.Add(pageView);
            });

            // Dots are rebuilt to match the new page count, one dot per page in the same order.
            dotSpriteList.ForEach(dotSprite => Destroy(dotSprite.cachedGameObject));
            dotSpriteList.Clear();
            _pageList.ForEach(cell =>
            {
                var dotSprite = new GameObject("PageDot").AddComponent<UISprite>();
                // Puts the dot on this view's layer so it is drawn with the rest of the UI.
                dotSprite.cachedGameObject.layer = CacheGameObject.layer;
                dotSprite.transform.parent = _pageMarkGrid.transform;
                dotSprite.transform.localScale = Vector3.one;
                dotSprite.depth = _pageMarkDepth;
                dotSpriteList.Add(dotSprite);
            });
            _pageMarkGrid.Reposition();

            // Replaced on every rebuild, so only the latest page list is used. If obj is not one
            // of the pages, index is -1 and every dot gets the unselected sprite.
            _centerOnChild.onCenter = obj =>
            {
                var index = _pageList.Select(cell => cell.CacheGameObject).ToList().IndexOf(obj);
                dotSpriteList
                    .Indexed()
                    .ForEach(indexedSprite =>
                    {
                        var spriteName = indexedSprite.Index == index ?
                            "RES_ID_COMMONUI_DECO_03"
                            :
                            "RES_ID_COMMONUI_DECO_02";

                        // Waits until the sprite has loaded before assigning it; AddTo ties the
                        // wait to the current build's disposable.
                        SAUtility
                            .waitConditionsCompleteObservable(() => _loader.IsLoaded(spriteName))
                            .Select(_ => _loader.Get<WeldaNex.SAResourceManager.SpritePair>(spriteName))
                            .Subscribe(spritePair =>
                                {
                                    spritePair.SetSprite(indexedSprite.Value);
                                    indexedSprite.Value.MakePixelPerfect();
                                })
                            .AddTo(disposable);
                    });

                // With 3 pages, index 0 disables left and enables right; index 2 enables left and
                // disables right.
                _toLeftButton.isEnabled = index > 0;
                _toRightButton.isEnabled = index < _pageList.Count - 1;
            };

            // Clearing before Add keeps repeated rebuilds from stacking several handlers on one
            // button.
            _toLeftButton.onClick.Clear();
            _toLeftButton.onClick.Add(new EventDelegate(() =>
            {
                // If the centered object is not a page, index is -1; left then does nothing and
                // right jumps to page 0.
                var index = _pageList.Select(cell => cell.CacheGameObject).ToList().IndexOf(_centerOnChild.centeredObject);
                if (index - 1 >= 0)
                {
                    _centerOnChild.CenterOn(_pageList[index - 1].CacheTransform);
                }
            }));
            _toRightButton.onClick.Clear();
            _toRightButton.onClick.Add(new EventDelegate(() =>
            {
                var index = _pageList.Select(cell => cell.CacheGameObject).ToList().IndexOf(_centerOnChild.centeredObject);
                if (index + 1 < _pageList.Count)
                {
                    _centerOnChild.CenterOn(_pageList[index + 1].CacheTransform);
                }
            }));

            // The grid is laid out and the scroll view reset first, so SetCenter reads final page
            // positions.
            _pageGridRoot.Reposition();
            _scrollViewRoot.ResetPosition();
            if (_pageList.Count > 0)
            {
                SetCenter(_pageList.First().CacheTransform);
            }

            // With no pages, both arrows are hidden and the empty label is shown instead.
            _toLeftButton.gameObject.SetActive(_pageList.Count > 0);
            _toRightButton.gameObject.SetActive(_pageList.Count > 0);
            _emptyLabelObject.SetActive(_pageList.Count <= 0);
        });
    }

    //ページをコンテンツ領域の中央に持ってくるジャンプ型の制御
    private void SetCenter(Transform target)
    {
        if (_scrollViewRoot != null && _scrollViewRoot.panel != null)
        {
            //ぴったり中心に移動させるため、現在設定されているパネルのローカル中心位置を基準にスクロールさせる
            //まず、ターゲットの中心位置を取得しておく
            //SCROLLVIEW的なものはLateUpdateにて値を同期するので、このメソッドはLatUpdate以降に実行しないと正確な値を取得できない
            var corners = _scrollViewRoot.panel.worldCorners;
            // Corners 0 and 2 are diagonally opposite, so their midpoint is the panel's center.
            var panelCenter = (corners[2] + corners[0]) * 0.5f;
            SetCenter(target, panelCenter);
        }
    }
    /// <summary>
    /// Works in the panel's local space and moves the panel by -delta while adding delta to its
    /// clip offset. The content shifts while the visible clip region stays put; e.g. a target at
    /// local x=300 with the center at 0 moves the panel to x-300 and raises clipOffset.x by 300.
    /// </summary>
    private void SetCenter(Transform target, Vector3 panelCenter)
    {
        //UICenterOnChildとUICenterOnSprings
        if (target != null && _scrollViewRoot != null && _scrollViewRoot.panel != null)
        {
            //targetのtransformからローカル座標を算出
            var parentTransform = _scrollViewRoot.panel.cachedTransform;
            Vector3 targetPosInScrollViewLocal = parentTransform.InverseTransformPoint(target.position);
            Vector3 panelCenterPosInScrollViewLocal = parentTransform.InverseTransformPoint(panelCenter);

            //計算が厳しいので、ローカル位置から差分を計算して、移動するようにする
            Vector3 delta = targetPosInScrollViewLocal - panelCenterPosInScrollViewLocal;

            // Axes the scroll view cannot move along are zeroed so the jump never shifts content
            // on a locked axis.
            if (!_scrollViewRoot.canMoveHorizontally) { delta.x = 0; }
            if (!_scrollViewRoot.canMoveVertically) { delta.y = 0; }
            delta.z = 0;

            //親の座標系にデルタを適用する
            parentTransform.localPosition -= delta;

            //クリップのオフセット値を増減させる
            Vector4 clipOffset = _scrollViewRoot.panel.clipOffset;
            clipOffset.x += delta.x;
            clipOffset.y += delta.y;
            _scrollViewRoot.panel.clipOffset = clipOffset;

            //センタリングUIも連動
            _centerOnChild.CenterOn(target);
        }
    }
}
