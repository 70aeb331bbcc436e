/*
 * A scrollable cell that wraps a character thumbnail created at runtime. Awake waits for the first
 * non-null prefab, builds the thumbnail once under the root widget and routes its clicks to
 * OnClickThumbnailObservable. From then on, it copies the ThumbnailInfo of each non-null servant
 * value into the thumbnail. The scroll container sets values through the IScrollableCell methods,
 * which write the same property as ThumbInfo.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using WeldaNex;

public class UICommonObject_PlaneThumbnail : SACustomBehaviour, IScrollableCell<object>
{
	[SerializeField]
	private UIWidget _thumbnailRoot;

	private UICommonObject_CharacterThumbnail _thumbnail;

	private ReactiveProperty<GameObject> _thumbnailPrefab = new ReactiveProperty<GameObject>();
	private ReactiveProperty<ParsedData_ServantUniq> _thumbInfo = new ReactiveProperty<ParsedData_ServantUniq>();

	private Subject<ParsedData_ServantUniq> _onClickThumbnailSubject = new Subject<ParsedData_ServantUniq>();

	#region IScrollableCell
	void IScrollableCell<object>.SetValue(object value)
	{
		// A value of another type becomes null through as, and the Awake pipeline filters it out.
		_thumbInfo.Value = value as ParsedData_ServantUniq;
	}

	object IScrollableCell<object>.GetValue()
	{
		return _thumbInfo.Value;
	}

	Transform IScrollableCell<object>.GetTransform()
	{
		return CacheTransform;
	}
	#endregion

	#region properties
	public GameObject ThumbnailPrefab
	{
		get { return _thumbnailPrefab.Value; }
		set {_thumbnailPrefab.Value = value; }
	}

	public ParsedData_ServantUniq ThumbInfo
	{
		get { return _thumbInfo.Value; }
		set {_thumbInfo.Value = value; }
	}

	public IObservable<ParsedData_ServantUniq> OnClickThumbnailObservable
	{
		get
		{
			return _onClickThumbnailSubject;
		}
	}
	#endregion

	private void Awake()
	{
		CompositeDisposable disposable = null;
		
		_thumbnailPrefab.WhereNotNull()
			.Take(1)
			.Do(thumbnailPrefab => {
				// The collider and button are enabled, data, empty state and attribute-only are
				// hidden, and hero mastery is shown.
				_thumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(thumbnailPrefab, _thumbnailRoot, true, true, false, false, false, true);
				_thumbnail.OnClick = (info) => { 
					// Emits the cell's servant value rather than the thumbnail info passed to the
					// handler.
					_onClickThumbnailSubject.OnNext(_thumbInfo.Value);
				};
			})
			.SelectMany(_ => _thumbInfo.WhereNotNull())
			.Subscribe(thumbInfo =>
			{
				
				if (disposable != null)
				{
					disposable.Dispose();
					disposable = null;
				}
				disposable = new CompositeDisposable();
				
				_thumbnail.CharacterInfo = thumbInfo.ThumbnailInfo;
			});

	}
}
