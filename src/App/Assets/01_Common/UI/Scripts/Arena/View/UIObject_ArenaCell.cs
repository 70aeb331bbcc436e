// The game's own UI object, missing from the first commit, written from its callers: one arena of the arena list (name, background, period and a lock chain while it is locked);
// a tap on it is sent out to the list view.
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using WeldaNex;

/// <summary>
/// アリーナ一覧のセル
/// </summary>
public class UIObject_ArenaCell : SACustomBehaviour, IScrollableCell<ArenaInfo>
{
	[SerializeField]
	private UILabel _nameLabel;
	[SerializeField]
	private UILabel _periodLabel;
	[SerializeField]
	private UITexture _backgroundTexture;
	[SerializeField]
	private List<UIButton> _cellButtonList = new List<UIButton>();
	[SerializeField]
	private Transform _lockObjectRoot;
	[SerializeField]
	private GameObject _loadingViewObject;

	/// <summary>
	/// Made once from LockPrefab under _lockObjectRoot; it stays null when no root is set.
	/// </summary>
	private UIObject_LockChain _lockObject;

	private ReactiveProperty<GameObject> _lockPrefabProperty = new ReactiveProperty<GameObject>();
	/// <summary>ロック表示のプレハブ</summary>
	public GameObject LockPrefab
	{
		get { return _lockPrefabProperty.Value; }
		set { _lockPrefabProperty.Value = value; }
	}

	private ReactiveProperty<ArenaInfo> _arenaInfoProperty = new ReactiveProperty<ArenaInfo>();
	/// <summary>表示するアリーナ</summary>
	public ArenaInfo ArenaInfo
	{
		get { return _arenaInfoProperty.Value; }
		set { _arenaInfoProperty.Value = value; }
	}

	private Subject<UIObject_ArenaCell> _onClickButtonSubject = new Subject<UIObject_ArenaCell>();
	/// <summary>セルが押された</summary>
	public IObservable<UIObject_ArenaCell> OnClickButtonObservable { get { return _onClickButtonSubject; } }

	/// <summary>
	/// Nothing is shown until LockPrefab is set for the first time. Then every later non-null
	/// ArenaInfo redraws the cell, and so does one set earlier, because the property hands its
	/// current value to a new subscriber.
	/// </summary>
	void Start()
	{
		// Holds the background load of the arena on show. Disposing it when another arena arrives
		// stops the old load from setting its texture after the new one.
		CompositeDisposable disposable = null;

		_lockPrefabProperty
			.Where(lockPrefab => lockPrefab != null)
			.Take(1)
			.Do(lockPrefab =>
			{
				if (_lockObjectRoot != null) { _lockObject = CreateWork(lockPrefab, _lockObjectRoot).GetComponent<UIObject_LockChain>(); }
			})
			.SelectMany(_ => _arenaInfoProperty.Where(arenaInfo => arenaInfo != null))
			.Subscribe(arenaInfo =>
			{
				if (disposable != null) { disposable.Dispose(); }
				disposable = new CompositeDisposable();

				// A literal backslash-n in the name becomes a real line break.
				if (_nameLabel != null) { _nameLabel.text = arenaInfo.ArenaName.Replace(@"\n", "\n"); }
				if (_periodLabel != null)
				{
					// The label is empty only when both dates are empty. Otherwise they are joined
					// with "～", so an empty start gives "～" followed by the end date.
					_periodLabel.text = string.IsNullOrEmpty(arenaInfo.StartDate) && string.IsNullOrEmpty(arenaInfo.EndDate)
						? string.Empty
						: arenaInfo.StartDate + "～" + arenaInfo.EndDate;
				}
				// The lock chain shows while the arena has lock text.
				if (_lockObject != null) { _lockObject.CacheGameObject.SetActive(!string.IsNullOrEmpty(arenaInfo.LockDialogText)); }

				// The loading view stays on until the background observable completes.
				if (_loadingViewObject != null) { _loadingViewObject.SetActive(true); }
				arenaInfo.GetCacheBackgroundTextureObservable()
					.ForEachAsync(texture => { if (_backgroundTexture != null) { _backgroundTexture.mainTexture = texture; } })
					.DoOnCompleted(() => { if (_loadingViewObject != null) { _loadingViewObject.SetActive(false); } })
					.Subscribe()
					.AddTo(disposable)
					.AddTo(this);
			})
			.AddTo(this);

		// Every button in the list sends the same click. A click is dropped while no arena is set.
		_cellButtonList.ForEach(cellButton =>
		{
			cellButton.onClick.Add(new EventDelegate(() =>
			{
				if (_arenaInfoProperty.Value != null) { _onClickButtonSubject.OnNext(this); }
			}));
		});
	}

	public Transform GetTransform()
	{
		return CacheTransform;
	}

	public ArenaInfo GetValue()
	{
		return _arenaInfoProperty.Value;
	}

	public void SetValue(ArenaInfo value)
	{
		_arenaInfoProperty.Value = value;
	}
}
