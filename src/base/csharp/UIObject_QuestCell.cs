/*
 * A scroll list cell that shows one SelectQuestInfo: a frame sprite, background and character
 * textures, the name and condition labels, an icon, a lock overlay and a countdown. Start keeps
 * the cell hidden until LockPrefab is assigned. It then creates the lock object once, shows the
 * cell, and rebinds the UI for the current QuestInfo and each later non-null value, first
 * disposing of the previous quest's subscriptions. A loading view stays shown until all three
 * asset streams complete. Button clicks are forwarded through OnClickButtonObservable only while a
 * quest is set.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using WeldaNex;

using UniRx;
using System.Linq;

public class UIObject_QuestCell : SACustomBehaviour, IScrollableCell<SelectQuestInfo>
{
    [SerializeField]
    private UISprite _frameSprite;
    [SerializeField]
    private UITexture _backgroundTexture;
    [SerializeField]
    private UITexture _characterTexture;
    [SerializeField]
    private UILabel _nameLabel;
    [SerializeField]
    private UILabel _limitLabel;
    [SerializeField]
    private GameObject _limitDisplayObject;
    [SerializeField]
    private UILabel _conditionsLabel;
    [SerializeField]
    private UISprite _questSprite;
    [SerializeField]
    private GameObject _clearQuestSpriteObject;
    [SerializeField]
    private List<UISprite> _challengeMarkList;
    [SerializeField]
    private List<UIButton> _cellButtonList;
    [SerializeField]
    private Transform _lockObjectRoot;
    [SerializeField]
    private UIPanel _characterMaskPanel;
    [SerializeField]
    private UIPanel _backgroundPanel;
    /// <summary>
    /// Added together with the parent panel's depth to both inner panels, but only when
    /// _isDepthOperation is on.
    /// </summary>
    [SerializeField]
    private int depthOffset;
    [SerializeField]
    private bool _isDepthOperation;
    [SerializeField]
    protected GameObject _loadingViewObject;
    [SerializeField]
    protected Transform _loadingCircle;

    [SerializeField, Disable]
    private UIObject_LockChain _lockObject;

    /// <summary>
    /// Kept as a ReactiveProperty so that Start reacts to the prefab whether it is assigned before
    /// or after Start runs.
    /// </summary>
    private ReactiveProperty<GameObject> _lockPrefabProperty = new ReactiveProperty<GameObject>();
    public GameObject LockPrefab
    {
        get { return _lockPrefabProperty.Value; }
        set { _lockPrefabProperty.Value = value; }
    }

	/// <summary>
	/// Setting this, or calling SetValue, triggers the UI rebind set up in Start.
	/// </summary>
	private ReactiveProperty<SelectQuestInfo> _questInfoProperty = new ReactiveProperty<SelectQuestInfo> ();
	public SelectQuestInfo QuestInfo
	{
		get { return this._questInfoProperty.Value; }
		set { this._questInfoProperty.Value = value; }
	}
	/// <summary>
	/// Filled with days, hours, minutes and seconds, in that order.
	/// </summary>
	private const string LIMIT_LABEL_FORMAT = "あと{0}日{1}時間{2}分{3}秒";

	/// <summary>
	/// Emits the cell itself, so a listener can read QuestInfo from it.
	/// </summary>
	private Subject<UIObject_QuestCell> _onClickButtonSubject = new Subject<UIObject_QuestCell> ();
	public IObservable<UIObject_QuestCell> OnClickButtonObservable
	{
		get { return this._onClickButtonSubject; }
	}

    void Start()
    {
        if (this._isDepthOperation)
        {
            NGUITools.FindInParents<UIPanel>(this.CacheGameObject)
                .chain(parentPanel =>
                {
                    // Uses += so the inspector depth acts as a relative offset. For example, an
                    // inner depth of 2, a parent depth of 10 and an offset of 5 give 17. This runs
                    // once, in Start.
                    this._characterMaskPanel.depth += parentPanel.depth + this.depthOffset;
                    this._backgroundPanel.depth += parentPanel.depth + this.depthOffset;
                });
        }

        // The loading circle turns from 0 to 360 degrees with an eased tween and restarts each
        // time the tween completes. It stops when this component is destroyed.
        Observable.Repeat(UniRx.ObservableTweener.FloatTweener(0f, 360f, 1f, SATweenCalculator.EaseType.easeInOutCubic))
            .Subscribe(tweenValue =>
            {
                this._loadingCircle.localRotation = Quaternion.Euler(0f, 0f, tweenValue);
            }).AddTo(this);

        // Holds the subscriptions for the quest currently shown; it is replaced on each new quest.
        CompositeDisposable disposable = null;

        var root = this.CacheGameObject;
        // The cell stays hidden until the lock object exists, so it is never shown without its
        // overlay.
        root.SetActive(false);

        // Take(1) makes the lock object get created only once. SelectMany then switches to
        // following the quest property from then on.
        this._lockPrefabProperty.
            Where(lockPrefab => lockPrefab != null).
            Take(1).
            Do(lockPrefab => 
            {
                this._lockObject = CreateWork(lockPrefab, this._lockObjectRoot).GetComponent<UIObject_LockChain>();
                root.SetActive(true);
            }).
            SelectMany(lockPrefab => this._questInfoProperty.Where(questInfo => questInfo != null)).
			Subscribe(questInfo =>
            {
                // Disposing of the previous quest's loads and timer keeps their late callbacks
                // from overwriting the new quest's textures and label.
                if (disposable != null) { disposable.Dispose(); disposable = null; }
                disposable = new CompositeDisposable();

                var backgroundSpritePairProcess = questInfo.GetCacheFrameSpritePairObservable().
                    ForEachAsync(spritePair => spritePair.SetSprite(this._frameSprite));

                var bgTextureProcess = questInfo.GetCacheBackgroundTextureObservable().
                    ForEachAsync(texture => this._backgroundTexture.mainTexture = texture);

                var characterTextureProcess = questInfo.GetCacheCharacterTextureObservable().
                    ForEachAsync(texture => this._characterTexture.mainTexture = texture);

                this._loadingViewObject.SetActive(true);
                    
                // Merge completes only after all three streams complete, so the loading view is
                // hidden only when every asset is in place.
                Observable.Merge(backgroundSpritePairProcess, bgTextureProcess, characterTextureProcess).
                    DoOnCompleted(() => this._loadingViewObject.SetActive(false)).
                    Subscribe().
                    AddTo(disposable).
                    AddTo(this);

                this._lockObject.CacheGameObject.SetActive(!questInfo.IsUnlook);

                var questName = questInfo.QuestName;

                // Turns literal backslash-n pairs in the name into real line breaks.
                this._nameLabel.text = questName.Replace(@"\n", "\n");
                this._conditionsLabel.text = questInfo.ConditionsText;

                this._questSprite.gameObject.SetActive(!string.IsNullOrEmpty(questInfo.IconResID));

                if (!string.IsNullOrEmpty(questInfo.IconResID))
                {
                    this._questSprite.spriteName = questInfo.IconResID;
                }
                
                this._clearQuestSpriteObject.SetActive(false);

                this._limitDisplayObject.SetActive(!questInfo.IsLimitless);

                if (!questInfo.IsLimitless)
                {
                    // Seeded with RemainTime so the label is filled at once, before the first
                    // timer tick.
                    var remainTimeProperty = new ReactiveProperty<TimeSpan>(questInfo.RemainTime);

                    System.IDisposable timerDisposable = null;

                    // Every 0.5 s this recomputes RemainTime minus the time elapsed since
                    // InstanceCreateTime, measured with UtcNow. For example, 2 h remaining when
                    // the quest was created 30 min ago gives 1 h 30 min.
                    timerDisposable = 
                        Observable.Repeat(Observable.Timer(TimeSpan.FromSeconds(0.5)).Select(_ => questInfo.RemainTime - (DateTime.UtcNow - questInfo.InstanceCreateTime))).
                        Subscribe(remainTime => remainTimeProperty.Value = remainTime).
                        AddTo(disposable).
                        AddTo(this);

                    // A positive value such as 1 day 2:03:04 shows "あと1日2時間3分4秒". Zero or below
                    // shows "時間切れ" and disposes of the timer so the label stays put. This can
                    // already happen on the seeded value, since timerDisposable is assigned before
                    // this subscription.
                    remainTimeProperty.Subscribe(remainTime =>
                        {
                            if (remainTime > TimeSpan.Zero)
                            {
                                this._limitLabel.text = string.Format(LIMIT_LABEL_FORMAT, remainTime.Days, remainTime.Hours, remainTime.Minutes, remainTime.Seconds);
                            }
                            else
                            {
                                this._limitLabel.text = "時間切れ";
                                timerDisposable.Dispose();
                            }
                        }).AddTo(disposable);
                }
			});

		// The handlers are registered once, in Start. A click is ignored while no quest is set.
		this._cellButtonList.ForEach(cellButton =>
			{
				cellButton.onClick.Add(new EventDelegate(() =>
					{
						if (this._questInfoProperty.Value != null)
						{
							this._onClickButtonSubject.OnNext(this);
						}
					}));
			});
    }

	/// <summary>
	/// Part of the IScrollableCell interface; gives the scroller the cached transform.
	/// </summary>
	public Transform GetTransform ()
	{
		return this.CacheTransform;
	}

	public SelectQuestInfo GetValue ()
	{
		return this._questInfoProperty.Value;
	}

	/// <summary>
	/// Has the same effect as the QuestInfo setter: it pushes the value into the property that
	/// drives the rebind.
	/// </summary>
	public void SetValue (SelectQuestInfo value)
	{
		this._questInfoProperty.Value = value;
	}
}
