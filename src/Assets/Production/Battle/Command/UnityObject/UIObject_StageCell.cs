/*
 * Shows one stage in a scrolling stage list and reports taps on it. SetValue stores a stage info
 * in a reactive property, and Start subscribes to it so that each new non-null info refreshes the
 * labels, the clear marks and the sprites. Assigning ThumbnailPrefab builds two character
 * thumbnails. Setup that depends on those thumbnails waits until they exist, so the prefab and the
 * stage info may arrive in either order. Button and thumbnail taps are forwarded to subjects that
 * callers observe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIObject_StageCell : SACustomBehaviour, IScrollableCell<SelectStageInfo>
{
    const string STAGE_LABEL_FORMAT = "ステージ{0}-{1}";

    [SerializeField] UISprite _backgroundSprite;
    [SerializeField] UISprite _detailButtonSprite;
    [SerializeField] UISprite _separatorSprite;
    [SerializeField] UILabel _stageLabel;
    [SerializeField] UILabel _ticketLabel;
    [SerializeField] UISprite _ticketSprite;
    [SerializeField] UILabel _difficultyLabel;
    [SerializeField] UILabel _getLabel;

    [SerializeField] UIButton _cellStageButton;
    [SerializeField] UIButton _cellDetailButton;

    [SerializeField] List<UISprite> _cleardMarkList;
    [SerializeField] UIWidget _targetThumbnailRoot;
    UICommonObject_CharacterThumbnail _thumbnail;
    UICommonObject_CharacterThumbnail _skinThumbnail;
    [SerializeField] GameObject _capturedMark;
    [SerializeField] GameObject _hasNotSkinMark;
    [SerializeField] GameObject _missionMark;


    /// <summary>
    /// Start subscribes to this, and the current value is replayed on subscribe, so a value set
    /// before Start still gets rendered.
    /// </summary>
    ReactiveProperty<SelectStageInfo> _stageInfoProperty = new ReactiveProperty<SelectStageInfo>();
    ReactiveProperty<GameObject> _thumbnailPrefabProperty = new ReactiveProperty<GameObject>();

    Subject<SelectStageInfo> _onClickStageButtonSubject = new Subject<SelectStageInfo>();
    public IObservable<SelectStageInfo> OnClickStageButtonObservable
    { get { return _onClickStageButtonSubject; } }

    Subject<SelectStageInfo> _onClickDetailButtonSubject = new Subject<SelectStageInfo>();
    public IObservable<SelectStageInfo> OnClickDetailButtonObservable
    { get { return _onClickDetailButtonSubject; } }

    Subject<CharacterThumbnailInfo> _onClickThumbnailSubject = new Subject<CharacterThumbnailInfo>();
    public IObservable<CharacterThumbnailInfo> OnClickThumbnailObservable
    { get { return _onClickThumbnailSubject; } }

    Subject<CharacterThumbnailInfo> _onClickSkinThumbnailSubject = new Subject<CharacterThumbnailInfo>();
    public IObservable<CharacterThumbnailInfo> OnClickSkinThumbnailObservable
    { get { return _onClickSkinThumbnailSubject; } }

    /// <summary>
    /// Assigning the same prefab again does not rebuild the thumbnails, because the reactive
    /// property only emits changed values.
    /// </summary>
    public GameObject ThumbnailPrefab
    {
        get { return _thumbnailPrefabProperty.Value; }
        set { _thumbnailPrefabProperty.Value = value; }
    }

    public SelectStageInfo StageInfo
    {
        get { return _stageInfoProperty.Value; }
    }

    void Start()
    {
        // Each new prefab destroys the previous pair of thumbnails and creates two fresh ones from
        // identical arguments under _targetThumbnailRoot.
        _thumbnailPrefabProperty.WhereNotNull().Subscribe(prefab =>
        {
            if (_thumbnail != null)
            {
                Destroy(_thumbnail.CacheGameObject);
            }
            if (_skinThumbnail != null)
            {
                Destroy(_skinThumbnail.CacheGameObject);
            }
            _thumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(prefab, _targetThumbnailRoot, true, true, false, false, false, true);
            _skinThumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(prefab, _targetThumbnailRoot, true, true, false, false, false, true);
        });

        // Holds the subscriptions made for the current stage info. It is shared across updates so
        // that the next update can cancel them.
        CompositeDisposable disposable = null;

        var showDetailButtonObject = _cellDetailButton.gameObject;
        _stageInfoProperty.Where(stageInfo => stageInfo != null).Subscribe(stageInfo =>
        {
            // Disposing here stops a slow sprite load or a thumbnail wait for the previous stage
            // from writing into this cell after it shows a new stage.
            if (disposable != null)
            {
                disposable.Dispose();
                disposable = null;
            }
            disposable = new CompositeDisposable();

            _stageLabel.text = stageInfo.Title;
            // A cost of 3 shows "×3". A cost of 0 or less leaves the label empty.
            _ticketLabel.text = stageInfo.Cost > 0 ? "×" +stageInfo.Cost : string.Empty;
            if (stageInfo.Cost > 0)
            {
                _ticketSprite.gameObject.SetActive(true);
                stageInfo.GetCacheCostSpritePairObservable()
                .Subscribe(spritePair => spritePair.SetSprite(_ticketSprite));
            }
            _difficultyLabel.text = stageInfo.Difficulty.ToString();

            // All marks are hidden first, so that marks left over from a stage with more rewards
            // do not stay visible.
            _cleardMarkList.ForEach(cleardMark => cleardMark.cachedGameObject.SetActive(false));
            _cleardMarkList.WrapedZip(stageInfo.RewardInfoList).ForEach(zipedValue =>
            {
                zipedValue.First.cachedGameObject.SetActive(true);
                // A cleared reward (IsClear > 0) shows its mark in full white. Any other reward
                // shows it dimmed to 0.3 grey.
                zipedValue.First.color = zipedValue.Second.IsClear > 0 ? new Color(1f, 1f, 1f) : new Color(0.3f, 0.3f, 0.3f);
            });

            _cellStageButton.isEnabled = stageInfo.IsUnlock;

            //画像系
            stageInfo.GetCacheBackgroundSpritePairObservable()
                .Subscribe(spritePair => spritePair.SetSprite(_backgroundSprite))
                .AddTo(_backgroundSprite)
                .AddTo(disposable);

            stageInfo.GetCacheDetailButtonSpritePairObservable()
                .Subscribe(spritePair => spritePair.SetSprite(_detailButtonSprite))
                .AddTo(_detailButtonSprite)
                .AddTo(disposable);

            stageInfo.GetCacheSeparatorSpritePairObservable()
                .Subscribe(spritePair => spritePair.SetSprite(_separatorSprite))
                .AddTo(_separatorSprite)
                .AddTo(disposable);
            // The detail button is hidden for every stage.
            showDetailButtonObject.SetActive(false);

            _capturedMark.SetActive(stageInfo.CaptureTargetThumbnailInfo != null);
            _getLabel.gameObject.SetActive(!stageInfo.IsCaptured);
            // The first reward that carries a thumbnail drives the mission mark, the skin
            // thumbnail and the not-yet-obtained mark.
            var hasSkinRewardInfo = stageInfo.RewardInfoList.FirstOrDefault(i => i.ThumbnailInfo != null);
            _missionMark.SetActive(hasSkinRewardInfo != null);

            // Shown only when such a reward exists and IsClear is 0.
            _hasNotSkinMark.SetActive(hasSkinRewardInfo != null && hasSkinRewardInfo.IsClear == 0);

            // The thumbnail may not exist yet if the prefab has not been assigned, so this waits
            // for it. The wait is tied to the disposable so that a newer stage cancels it.
            SAUtility.waitConditionsCompleteObservable(() => _thumbnail != null).Subscribe(_ =>
            {
                _thumbnail.CacheGameObject.SetActive(stageInfo.CaptureTargetThumbnailInfo != null);
                _thumbnail.CharacterInfo = stageInfo.CaptureTargetThumbnailInfo;
                // The handler is replaced on each update rather than added to, so a tap raises one
                // event.
                _thumbnail.OnClick = info => _onClickThumbnailSubject.OnNext(info);
            })
            .AddTo(disposable);

            SAUtility.waitConditionsCompleteObservable(() => _skinThumbnail != null).Subscribe(_ =>
            {
                _skinThumbnail.CacheGameObject.SetActive(hasSkinRewardInfo != null);
                if (hasSkinRewardInfo == null)
                {
                    return;
                }
                _skinThumbnail.CharacterInfo = hasSkinRewardInfo.ThumbnailInfo;
                _skinThumbnail.OnClick = info => _onClickSkinThumbnailSubject.OnNext(info);
            })
            .AddTo(disposable);
        });

        if (_stageInfoProperty.Value != null)
        {
            // Each handler reads the property when clicked, so it reports the stage that is shown
            // at that moment rather than the stage at registration.
            _cellStageButton.onClick.Add(new EventDelegate(() => _onClickStageButtonSubject.OnNext(_stageInfoProperty.Value)));
            _cellDetailButton.onClick.Add(new EventDelegate(() => _onClickDetailButtonSubject.OnNext(_stageInfoProperty.Value)));
        }
    }

    public Transform GetTransform()
    {
        return CacheTransform;
    }

    public SelectStageInfo GetValue()
    {
        return _stageInfoProperty.Value;
    }

    /// <summary>
    /// Called by the scroll list when it reuses this cell. A non-null value triggers the refresh in
    /// Start, while null leaves the previous display in place.
    /// </summary>
    public void SetValue(SelectStageInfo value)
    {
        _stageInfoProperty.Value = value;
    }
}
