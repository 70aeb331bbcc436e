/*
 * Builds a vertical scroll list of stage cells once both a cell prefab and a stage list are set,
 * animates the cells in and out, and relays each stage cell's click events through its own
 * observables. Every new prefab or list closes the current animator, resets and disables the
 * scroll view, then creates a fresh generator and animator and opens it. The scroll view is
 * re-enabled only when the animator fires its open callback into _onOpenSubject. The thumbnail
 * prefab is pushed to every stage cell of the current build.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System.Runtime.CompilerServices;
using FormulaString;
using WeldaNex;

/// <summary>
/// 任務ステージ一覧
/// </summary>
public class UIObject_StageListView : SACustomBehaviour {

	[SerializeField] private Transform _cellRoot;
	[SerializeField] private int _cellNum;
	[SerializeField] private Vector2 _cellScale;
	[SerializeField] private UIScrollView _scrollView;

	private ScrollCellAnimator<SelectStageInfo> _scrollCellAnimator;
	private ReactiveProperty<GameObject> _cellPrefabProperty = new ReactiveProperty<GameObject>();
	private ReactiveProperty<GameObject> _thumbnailPrefabProperty = new ReactiveProperty<GameObject>();
	private ReactiveProperty<List<SelectStageInfo>> _stageInfoListProperty = new ReactiveProperty<List<SelectStageInfo>>();
	private Subject<SelectStageInfo> _onClickStageButtonSubject = new Subject<SelectStageInfo>();
	private Subject<SelectStageInfo> _onClickDetailButtonSubject = new Subject<SelectStageInfo>();
	private Subject<CharacterThumbnailInfo> _onClickThumbnailSubject = new Subject<CharacterThumbnailInfo>();
	private Subject<CharacterThumbnailInfo> _onClickSkinThumbnailSubject = new Subject<CharacterThumbnailInfo>();
	private Subject<Unit> _onOpenSubject = new Subject<Unit>();
	private Subject<Unit> _onCloseSubject = new Subject<Unit>();

	public GameObject CellPrefab {
		get { return _cellPrefabProperty.Value; }
		set { _cellPrefabProperty.Value = value; }
	}
	public GameObject ThumbnailPrefab {
		get { return _thumbnailPrefabProperty.Value; }
		set { _thumbnailPrefabProperty.Value = value; }
	}
	public List<SelectStageInfo> StageInfoList {
		get { return _stageInfoListProperty.Value; }
		set { _stageInfoListProperty.Value = value; }
	}
	public IObservable<SelectStageInfo> OnClickStageButtonObservable {
		get { return _onClickStageButtonSubject; }
	}
	public IObservable<SelectStageInfo> OnClickDetailButtonObservable {
		get { return _onClickDetailButtonSubject; }
	}
	public IObservable<CharacterThumbnailInfo> OnClickThumbnailObservable {
		get { return _onClickThumbnailSubject; }
	}
	public IObservable<CharacterThumbnailInfo> OnClickSkinThumbnailObservable {
		get { return _onClickSkinThumbnailSubject; }
	}
	public IObservable<Unit> OnOpenObservable {
		get { return _onOpenSubject; }
	}
	public IObservable<Unit> OnCloseObservable {
		get { return _onCloseSubject; }
	}

	void Start()
	{
		ScrollCellGenerator<SelectStageInfo> scrollCellGenerator = null;
		_onOpenSubject.Subscribe(_ => _scrollView.enabled = true);
		CompositeDisposable disposable = null;

		// CombineLatest emits only after both prefab and list are non-null, then again whenever
		// either changes, so assigning StageInfoList again rebuilds with the latest prefab.
		_cellPrefabProperty
			.Where(cellPrefab => cellPrefab != null)
			.CombineLatest(_stageInfoListProperty.Where(cellPrefab => cellPrefab != null), (x ,y) => new {cellPrefab = x, questInfoList = y})
		    .Subscribe(zipedValue => {
			// Ends the thumbnail-prefab subscription of the previous build so it no longer writes
			// into the old cells.
			if(disposable != null) { disposable.Dispose(); disposable = null; }
			disposable = new CompositeDisposable();
			_scrollView.ResetPosition();
			_scrollView.enabled = false;
			// Closes the previous animator, if any, before a new one replaces it.
			Close();

		 	scrollCellGenerator = new ScrollCellGenerator<SelectStageInfo>(_cellNum, zipedValue.cellPrefab, zipedValue.questInfoList, _cellRoot, Arrangement.Vertical, Pivot.RightOrTop, _cellScale);
		 	// The first lambda puts each cell 200 units right of its layout position and fully
		 	// transparent, which is where the open animation starts. The next two return the
		 	// cell's list index and its negation, e.g. 3 and -3 for the fourth stage, or -1 and 1
		 	// for a value missing from the list.
		 	_scrollCellAnimator = new ScrollCellAnimator<SelectStageInfo>(
				 scrollCellGenerator,
				 cell => {cell.GetTransform().localPosition += new Vector3(200, 0, 0); SAUtility.GetOrAddComponent<UIWidget>(cell.GetTransform()).alpha = 0;}, 
				 cell => zipedValue.questInfoList.IndexOf(cell.GetValue()), 
				 cell => -zipedValue.questInfoList.IndexOf(cell.GetValue()), 
				 cell => {
				 	var targetWidget = SAUtility.GetOrAddComponent<UIWidget>(cell.GetTransform());
				 	// Slides the cell 200 units back left over 0.5 s, while the fade-in waits 0.1
				 	// s and then runs 0.4 s, so both end together at 0.5 s. The window sound plays
				 	// when the animation is subscribed.
				 	return Observable.Merge(
				 		ObservableTweener.Vector3Tweener(cell.GetTransform().localPosition, cell.GetTransform().localPosition - new Vector3(200, 0, 0), 0.5f, SATweenCalculator.EaseType.easeOutQuart, false)
				 		.ForEachAsync(tweenValue => cell.GetTransform().localPosition = tweenValue)
			            , 
			            Observable.DelaySubscription(
			                ObservableTweener.FloatTweener(0f, 1f, 0.4f, SATweenCalculator.EaseType.easeOutQuart, false)
			                .ForEachAsync(tweenValue => targetWidget.alpha = tweenValue), 
			                System.TimeSpan.FromSeconds((double)0.1f)
			            )
				 	)
				 	.DoOnSubscribe(() => { SAAudioManager.Play("RES_ID_SE_UI_Window"); });
				 }, 
				 cell => {
					 var targetWidget = SAUtility.GetOrAddComponent<UIWidget>(cell.GetTransform());
					 
					 // Closing moves the cell 200 units right in 60/360 ≈ 0.167 s and fades it out
					 // in 48/360 ≈ 0.133 s, both starting at once.
					 return Observable.Merge(
						 ObservableTweener.Vector3Tweener(cell.GetTransform().localPosition, cell.GetTransform().localPosition + new Vector3(200, 0, 0), (60 / 360f), SATweenCalculator.EaseType.easeInQuart, false)
                    	 .ForEachAsync(tweenValue => cell.GetTransform().localPosition = tweenValue),
                    	 ObservableTweener.FloatTweener(1f, 0f, (48 / 360f), SATweenCalculator.EaseType.easeInQuart, false)
                    	 .ForEachAsync(tweenValue => targetWidget.alpha = tweenValue)
                    );
                 },
                 () => _onOpenSubject.OnNext(Unit.Default),
                 () => _onCloseSubject.OnNext(Unit.Default),
                 0.05f
			);
			_scrollCellAnimator.Open();
			
			// Added to disposable so that a later rebuild stops it. Because ReactiveProperty
			// replays its current value, a thumbnail prefab set earlier reaches these new cells at
			// once.
			_thumbnailPrefabProperty.WhereNotNull().Subscribe(prefab => scrollCellGenerator.CellList.Select(cell => cell as UIObject_StageCell).Where(cell => cell != null).ForEach(cell => cell.ThumbnailPrefab = prefab))
				.AddTo(disposable);
			
			scrollCellGenerator.CellList.Select(cell => cell as UIObject_StageCell).Where(cell => cell != null)
				.ForEach(cell => {
				// These relays are tied to each cell's lifetime with AddTo(cell), not to
				// disposable, so they end when the cell is destroyed.
				cell.OnClickStageButtonObservable.Subscribe(_onClickStageButtonSubject.OnNext).AddTo(cell);
				cell.OnClickDetailButtonObservable.Subscribe(_onClickDetailButtonSubject.OnNext).AddTo(cell);
				cell.OnClickThumbnailObservable.Subscribe(_onClickThumbnailSubject.OnNext).AddTo(cell);
				cell.OnClickSkinThumbnailObservable.Subscribe(_onClickSkinThumbnailSubject.OnNext).AddTo(cell);
				});
		});
	}
	

	public void Close()
	{
		// Does nothing when no animator exists, and clearing the field keeps a second Close from
		// closing it again.
		if (_scrollCellAnimator != null)
		{
			_scrollCellAnimator.Close();
         	_scrollCellAnimator = null;
		}
	}
}
