/*
 * Builds a horizontally scrolling list of quest cells and animates them in and out. Start combines
 * the cell prefab, the lock prefab and the quest list. Whenever all three are non-null and any of
 * them changes, the view closes its current animator, regenerates the cells and opens them with a
 * staggered drop-and-fade. Open and close events are republished through OnOpenObservable and
 * OnCloseObservable, and cell clicks through OnClickButtonObservable.
 */
using System;
using UniRx;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;

public class UIObject_QuestListView : SACustomBehaviour
{
    [SerializeField] Transform _cellRoot;    

    /// <summary>
    /// Passed to ScrollCellGenerator as its cell count on every rebuild.
    /// </summary>
    [SerializeField] int _cellNum;

    [SerializeField] Vector2 _cellScale;

    [SerializeField] UIScrollView _scrollView;
    [SerializeField] UICenterOnChild _centerOnChild;

    ReactiveProperty<GameObject> _cellPrefabProperty = new ReactiveProperty<GameObject>();
    ReactiveProperty<GameObject> _lockPrefabProperty = new ReactiveProperty<GameObject>();
    ReactiveProperty<List<SelectQuestInfo>> _questInfoListProperty = new ReactiveProperty<List<SelectQuestInfo>>();

    /// <summary>
    /// Replaced on every rebuild and cleared by Close; null before the first rebuild.
    /// </summary>
    ScrollCellAnimator<SelectQuestInfo> _scrollCellAnimator;

    Subject<UIObject_QuestCell> _onClickButtonSubject = new Subject<UIObject_QuestCell>();
    public IObservable<UIObject_QuestCell> OnClickButtonObservable
    { get { return _onClickButtonSubject; } }


    Subject<Unit> _onOpenSubject = new Subject<Unit>();
    public IObservable<Unit> OnOpenObservable
    { get { return _onOpenSubject; } }

    Subject<Unit> _onCloseSubject = new Subject<Unit>();
    public IObservable<Unit> OnCloseObservable
    { get { return _onCloseSubject; } }

    public Vector2 CellScale
    { get { return _cellScale; } }

    public GameObject CellPrefab
    {
        get { return _cellPrefabProperty.Value; }
        set { _cellPrefabProperty.Value = value; }
    }

    public GameObject LockPrefab
    {
        get { return _lockPrefabProperty.Value; }
        set { _lockPrefabProperty.Value = value; }
    }

    public List<SelectQuestInfo> QuestInfoList
    {
        get { return _questInfoListProperty.Value; }
        set { _questInfoListProperty.Value = value; }
    }

	void Start()
	{
        // The scroll view is re-enabled only when the animator invokes the open callback passed
        // below.
        _onOpenSubject.Subscribe(_ => _scrollView.enabled = true);

        // CombineLatest emits only after each of the three sources has produced a non-null value,
        // and then again on any later change, so every change rebuilds the whole list.
        _cellPrefabProperty.WhereNotNull()
            .CombineLatest(_lockPrefabProperty.WhereNotNull(), (x, y) => new {cellPrefab = x, lockPrefab = y})
            .CombineLatest(_questInfoListProperty.Where(cellPrefab => cellPrefab != null), 
                (x, y) => new { x.cellPrefab, x.lockPrefab, questInfoList = y })
            .Subscribe(zipedValue =>
            {
                _scrollView.ResetPosition();
                // Closes the previous animator, if any, before a new one replaces the field.
                Close();

                var scrollCellGenerator = new ScrollCellGenerator<SelectQuestInfo>(_cellNum, zipedValue.cellPrefab, zipedValue.questInfoList, _cellRoot, Arrangement.Horizontal, Pivot.LeftOrBottom, _cellScale);
                if (scrollCellGenerator.CellList != null && scrollCellGenerator.CellList.Count > 0)
                {
                    // Shifts the view by its negated local x: a local x of 120 moves it by -120,
                    // returning the content to x 0 whenever at least one cell was generated.
                    _scrollView.MoveRelative(new Vector3(-_scrollView.transform.localPosition.x, 0, 0));
                }

                // Arguments in order are the initial state (raised 400 units and fully
                // transparent), the open ordering key (list index), the close ordering key
                // (negated index, the reverse of the open key), the open tween, the close tween,
                // and the open and close callbacks.
                _scrollCellAnimator = new ScrollCellAnimator<SelectQuestInfo>(
                    scrollCellGenerator,
                    cell =>
                    {
                        cell.GetTransform().localPosition += new Vector3(0, 400f, 0);
                        SAUtility.GetOrAddComponent<UIWidget>(cell.GetTransform()).alpha = 0f;
                    },
                    cell => zipedValue.questInfoList.IndexOf(cell.GetValue()),
                    cell => -zipedValue.questInfoList.IndexOf(cell.GetValue()),
                    cell =>
                    {
                        var targetWidget = SAUtility.GetOrAddComponent<UIWidget>(cell.GetTransform());
                        // Opening slides the cell 400 units down over 0.5 s with ease-out while
                        // fading it in over 0.4 s after a 0.1 s delay; Merge completes only when
                        // both tweens finish.
                        return Observable.Merge(
                             Observable.ForEachAsync(ObservableTweener.Vector3Tweener(cell.GetTransform().localPosition, cell.GetTransform().localPosition - new Vector3(0, 400f, 0), 500f / 1000f, SATweenCalculator.EaseType.easeOutQuart),
                                 tweenValue =>  cell.GetTransform().localPosition = tweenValue),
                             Observable.ForEachAsync(ObservableTweener.FloatTweener(0f, 1f, 400f / 1000f, SATweenCalculator.EaseType.easeOutQuart), tweenValue => targetWidget.alpha = tweenValue).DelaySubscription(System.TimeSpan.FromSeconds(0.1f)));
                    },
                    cell =>
                    {
                        var targetWidget = SAUtility.GetOrAddComponent<UIWidget>(cell.GetTransform());
                        // Closing raises the cell 400 units over 100/600 s (about 0.17 s) and
                        // fades it out over 80/600 s (about 0.13 s), both with ease-in.
                        return Observable.Merge(
                            Observable.ForEachAsync(ObservableTweener.Vector3Tweener(cell.GetTransform().localPosition, cell.GetTransform().localPosition + new Vector3(0, 400f, 0), 100f / 600f, SATweenCalculator.EaseType.easeInQuart),
                                tweenValue => cell.GetTransform().localPosition = tweenValue),
                            Observable.ForEachAsync(ObservableTweener.FloatTweener(1f, 0f, 80f / 600f, SATweenCalculator.EaseType.easeInQuart), tweenValue => targetWidget.alpha = tweenValue));
                    },
                    () => _onOpenSubject.OnNext(Unit.Default),
                    () => _onCloseSubject.OnNext(Unit.Default),
                    0.05f
                );
                _scrollCellAnimator.Open();

                // Only cells that are UIObject_QuestCell receive the lock prefab and have their
                // clicks forwarded; any other cell type is skipped.
                scrollCellGenerator.CellList.Select(cell => cell as UIObject_QuestCell).Where(cell => cell != null)
                    .ForEach(cell =>
                    {
                        cell.LockPrefab = zipedValue.lockPrefab;
                        cell.OnClickButtonObservable.Subscribe(_onClickButtonSubject.OnNext);
                    });
            });
	}

    public void Close()
    {
        if (_scrollCellAnimator != null)
        {
            _scrollCellAnimator.Close();
            // Dropping the reference makes a repeated Close do nothing.
            _scrollCellAnimator = null;
        }
    }
}
