/*
 * Builds a horizontally scrolling list of arena cells, with one page dot per cell, and animates
 * the cells in and out. The cell prefab, lock prefab and ArenaInfoList are held in reactive
 * properties and combined in Start. Once all three are non-null, and again each time any of them
 * changes, the previous cells are closed and the generator, the page dots and the animator are
 * rebuilt. Clicks on cells are relayed through OnClickButtonObservable, and the end of each open
 * or close animation is reported through OnOpenObservable and OnCloseObservable.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using UniRx;
using WeldaNex;

/// <summary>
/// ArenaListのlistエリアのExDetail
/// </summary>
public class UIObject_ArenaListView : SACustomBehaviour
{
	// セルの生成先Transform
	[SerializeField] Transform _cellRoot;
	// セルの最大生成可能数
	[SerializeField] int _cellNum;
	// セルのスケール
	[SerializeField] Vector2 _cellScale;
	// スクロールのためのViewコンポーネント
	[SerializeField] UIScrollView _scrollView;
	// セルのセンタリング用コンポーネント
	[SerializeField] UICenterOnChild _centerOnChild;
	// ページマークを並べるグリッド
	[SerializeField] UIGrid _pageMarkGrid;
	// ページマークの描画深度
	[SerializeField] int _pageMarkDepth;

	// スクロールやアニメーションを行うための機構
	ScrollCellAnimator<ArenaInfo> _scrollCellAnimator = null;


	// ページマークのスプライト一覧
	System.Collections.Generic.List<UISprite> dotSpriteList = new List<UISprite>();

	// リソース読み込み
	SAResourceLoadHelper _loader = new SAResourceLoadHelper();



	/////////////////
	/// Properties
	/////////////////

	// Modelが生成したArenaCellのプレハブ
	ReactiveProperty<GameObject> _cellPrefabProperty = new ReactiveProperty<GameObject>();
	/// <summary>
	/// Assigning a value here feeds the combined stream in Start, so a new prefab rebuilds the
	/// whole list once the other two values are also set.
	/// </summary>
	public GameObject CellPrefab {
		get {
			return _cellPrefabProperty.Value;
		}
		set {
			_cellPrefabProperty.Value = value;
		}
	}

	// セルに渡すロック表示のプレハブ
	ReactiveProperty<GameObject> _lockPrefabProperty = new ReactiveProperty<GameObject>();
	public GameObject LockPrefab {
		get {
			return _lockPrefabProperty.Value;
		}
		set {
			_lockPrefabProperty.Value = value;
		}
	}

	// 関連づけるArenaInfoのリスト
	ReactiveProperty<List<ArenaInfo>> _arenaInfoListProperty = new ReactiveProperty<List<ArenaInfo>>();
	public List<ArenaInfo> ArenaInfoList {
		get {
			return _arenaInfoListProperty.Value;
		}
		set {
			_arenaInfoListProperty.Value = value;
		}
	}

	// セルのボタンがクリックされた際に呼ばれる
	public IObservable<UIObject_ArenaCell> OnClickButtonObservable {
		get {
			return _onClickButtonSubject;
		}
	}
	Subject<UIObject_ArenaCell> _onClickButtonSubject = new Subject<UIObject_ArenaCell>();

	// 表示アニメーション完了時に呼ばれる
	public IObservable<Unit> OnOpenObservable {
		get {
			return _onOpenSubject;
		}
	}
	Subject<Unit> _onOpenSubject = new Subject<Unit>();

	// 非表示アニメーション完了時に呼ばれる
	public IObservable<Unit> OnCloseObservable {
		get {
			return _onCloseSubject;
		}
	}
	Subject<Unit> _onCloseSubject = new Subject<Unit>();




	/////////////////
	/// Public Methods
	/////////////////

	void Start()
	{
		// Captured by the rebuild closure and replaced by a new generator on each rebuild.
		ScrollCellGenerator<ArenaInfo> scrollCellGenerator = null;

		// ui assets.
		_onOpenSubject.Subscribe(_ => {
			// The scroll view is disabled during each rebuild and is enabled again only here, so
			// it cannot be dragged while the cells are still animating in.
			_scrollView.enabled = true;
		});
		_loader.Request<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_02");
		_loader.Request<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_03");

		// アレイナの初期・更新処理.
		CompositeDisposable disposable = null;
		// A rebuild runs only after all three values have been non-null at least once; for
		// example, setting ArenaInfoList a second time rebuilds the list with the prefabs already
		// held.
		Observable
		.CombineLatest(
			_cellPrefabProperty.WhereNotNull(),
			_lockPrefabProperty.WhereNotNull(),
			(x, y) => new {cellPrefab = x, lockPrefab = y})
		.CombineLatest(
			_arenaInfoListProperty.WhereNotNull(),
			(x, y) => new	{cellPrefab = x.cellPrefab, lockPrefab = x.lockPrefab, arenaInfoList = y})
		.Subscribe(zipedValue => {
			// Disposing the previous rebuild's group cancels its pending sprite-load wait before
			// the new one starts.
			if (disposable!=null) {
				disposable.Dispose();
				disposable = null;
			}
			disposable = new CompositeDisposable();

			// ScrollViewリセット.
			_scrollView.ResetPosition();
			_scrollView.enabled = false;

			Close(); // 全セルが表示状態のまま残っていることがあり得るので確実にCloseしておく

			// ScrollCellGeneratorで作ったCellどうしを接続する
			scrollCellGenerator = new ScrollCellGenerator<ArenaInfo>(
				_cellNum,
				zipedValue.cellPrefab,
				zipedValue.arenaInfoList,
				_cellRoot,
				Arrangement.Horizontal,
				Pivot.LeftOrBottom,
				_cellScale);

			// ページャ.
			dotSpriteList.ForEach(dotSprite => {
				// The dots from the previous build are destroyed, and one new dot is created for
				// each generated cell.
				GameObject.Destroy(dotSprite.cachedGameObject);
			});
			dotSpriteList.Clear();
			scrollCellGenerator.CellList.ForEach(cell => {
				var newDot = new GameObject("PageDot").AddComponent<UISprite>();
				// The dots take this view's layer so they are drawn with the rest of this UI.
				newDot.cachedGameObject.layer = CacheGameObject.layer;
				newDot.transform.parent = _pageMarkGrid.transform;
				newDot.transform.localScale = Vector3.one;
				newDot.depth = _pageMarkDepth;
				dotSpriteList.Add(newDot);
			});
			// Lays out the dots that were just added under the grid.
			_pageMarkGrid.Reposition();



			// アニメーション実行.
			_scrollCellAnimator = new ScrollCellAnimator<ArenaInfo>(
				scrollCellGenerator,
				(cell) => {
					// 上に移動
					cell.GetTransform().localPosition += new Vector3(0, 400, 0);
					// 非表示
					var targetWidget = cell.GetTransform().GetOrAddComponent<UIWidget>();
					// Starting state: 400 units above the resting position and fully transparent,
					// which is exactly what the open tween below undoes.
					targetWidget.alpha = 0.0f;
				},
				cell => zipedValue.arenaInfoList.IndexOf(cell.GetValue()), 
				cell => -zipedValue.arenaInfoList.IndexOf(cell.GetValue()), 
				(cell) => {
					// 上から登場
					var targetWidget = cell.GetTransform().GetOrAddComponent<UIWidget>();
					// Open: the cell drops 400 units over 0.5 s while its alpha goes from 0 to 1
					// over 0.4 s after a 0.1 s delay, so both end together at 0.5 s.
					return Observable.Merge(
						ObservableTweener.Vector3Tweener(cell.GetTransform().localPosition, cell.GetTransform().localPosition - new Vector3(0, 400, 0), 0.5f, SATweenCalculator.EaseType.easeOutQuart)
						.ForEachAsync(tweenValue => cell.GetTransform().localPosition = tweenValue),
						ObservableTweener.FloatTweener(0, 1, 0.4f, SATweenCalculator.EaseType.easeOutQuart)
							.ForEachAsync(tweenValue => targetWidget.alpha = tweenValue)
							.DelaySubscription(System.TimeSpan.FromSeconds(0.1f)));
				},
				(cell) => {
					// 上に消去
					var targetWidget = cell.GetTransform().GetOrAddComponent<UIWidget>();
					// Close: the cell rises 400 units over about 0.167 s and fades out over about
					// 0.133 s, so it is invisible before the move ends.
					return Observable.Merge(
						ObservableTweener.Vector3Tweener(cell.GetTransform().localPosition, cell.GetTransform().localPosition + new Vector3(0, 400, 0), 0.16666667f, SATweenCalculator.EaseType.easeInQuart)
						.ForEachAsync(tweenValue => cell.GetTransform().localPosition = tweenValue),
						ObservableTweener.FloatTweener(1, 0, 0.13333334f, SATweenCalculator.EaseType.easeInQuart)
							.ForEachAsync(tweenValue => targetWidget.alpha = tweenValue));
				},
				() => {
						// Also re-enables the scroll view through the subscription at the top of
						// Start.
						_onOpenSubject.OnNext(new Unit());
					}, 
				() => {
						_onCloseSubject.OnNext(new Unit());
					},
				0.05f
			);
			// Each cell that is a UIObject_ArenaCell gets the lock prefab and relays its clicks to
			// this view; cells of any other type are skipped.
			_scrollCellAnimator.Open();
			scrollCellGenerator.CellList
				.Select(cell => cell as UIObject_ArenaCell)
				.Where(cell => cell != null)
				.ForEach(cell => {
					cell.LockPrefab = zipedValue.lockPrefab;
					// 各セルのクリックイベントをこのビューに中継する
					cell.OnClickButtonObservable.Subscribe(_onClickButtonSubject.OnNext);
				});


			// ローディング完了を待つ.
			Observable
				.Zip(
					SAUtility.waitConditionsCompleteObservable(() => {
						// The two loaded sprites are paired but not used; the subscription is tied
						// to both this component and the current rebuild, so it ends when either
						// goes away.
						return _loader.IsLoaded("RES_ID_COMMONUI_DECO_02");
					}).Select(_ => {
						// ロード済みの場合かつ、1フレーム後にResourceManagerからassetを取得する.
						return _loader.Get<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_02");
					}),
					SAUtility.waitConditionsCompleteObservable(() => {
						return _loader.IsLoaded("RES_ID_COMMONUI_DECO_03");
					}).Select(_ => {
						// ロード済みの場合かつ、1フレーム後にResourceManagerからassetを取得する.
						return _loader.Get<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_03");
					}),
					(x,y) => new { decoGirlIcon = x, automationIcon = y })
				.Subscribe(zipedSpriteValue => {
				}).AddTo(this).AddTo(disposable);

		});
	}

	// VC Methods.
	public void Close() {
		// Clearing the field makes repeated calls harmless; Start calls this before every rebuild.
		if (_scrollCellAnimator!=null) {
			_scrollCellAnimator.Close();
			_scrollCellAnimator = null;
		}
	}


}
