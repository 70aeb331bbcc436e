/*
 * Slides a rival-battle banner on screen whenever a new RivalBattleNotificationInfo is assigned.
 * It holds the banner for five seconds, or until isForceClose is set, then slides it back out.
 * Each assignment rewires the banner button to a yes/no dialog; on yes, it fetches the battle info
 * from the web API, stores it and switches to the main game screen for watching.
 * isPopWatchingSelect links the two paths, because the slide-out waits while the dialog is open.
 * The four subjects report when each open and close stage begins and ends.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;
using UniRx;

public class UIObject_MypageRivalBattleNotification : AppCustomBehaviour
{
	public UILabel _messageLabel;

    public UIButton _notificationButton;

    [Disable]
    public SAUIContentManager _contentRoot;

	/// <summary>
	/// True while the watch dialog is open; the close stage polls it and slides out only once it is
	/// false again.
	/// </summary>
	[SerializeField, Disable]
	bool isPopWatchingSelect = false;
	/// <summary>
	/// Set true from outside to cut the five-second hold short.
	/// </summary>
	[Disable]
	public bool isForceClose = false;

	/// <summary>
	/// Assigning a value through RivalBattleNotificationInfo triggers a banner; null values are
	/// ignored by the subscription in Start.
	/// </summary>
	ReactiveProperty<RivalBattleNotificationInfo> _rivalBattleNotificationInfoProperty = new ReactiveProperty<RivalBattleNotificationInfo>();
    Subject<Unit> _onOpenStartSubject = new Subject<Unit>();
    Subject<Unit> _onOpenEndSubject = new Subject<Unit>();
    Subject<Unit> _onCloseStartSubject = new Subject<Unit>();
    Subject<Unit> _onCloseEndSubject = new Subject<Unit>();

	static readonly Vector3 OPEN_POS = new Vector3(-88f, 297f);
	static readonly Vector3 CLOSE_POS = new Vector3(-560f, 297f);

	public RivalBattleNotificationInfo RivalBattleNotificationInfo {
		get { return this._rivalBattleNotificationInfoProperty.Value; }
		set { this._rivalBattleNotificationInfoProperty.Value = value; }
	}

	public IObservable<Unit> OnOpenStartObservable {
		get { return this._onOpenStartSubject; }
	}

	public IObservable<Unit> OnOpenEndObservable {
		get { return this._onOpenEndSubject; }
	}

	public IObservable<Unit> OnCloseStartObservable {
		get { return this._onCloseStartSubject; }
	}

	public IObservable<Unit> OnCloseEndObservable {
		get { return this._onCloseEndSubject; }
	}

	/*========== unity method ==========*/

	void Start()
	{
        this.CacheTransform.localPosition = CLOSE_POS;

        this._rivalBattleNotificationInfoProperty
            .WhereNotNull()
			.Subscribe(rivalBattleNotificationInfo => {
				// Clearing first leaves only the handler for the newest info instead of stacking
				// one per assignment.
				this._notificationButton.onClick.Clear();
				this._notificationButton.onClick.Add(new EventDelegate(() => {
					// A watched-table row for this battle ID means it was seen before; this
					// decides unviewed_flg and whether a row is inserted later.
					bool isWatched = null != AppDataParser_WatchedBattleTbl.Instance.ParseSearchList("BATTLE_ID", rivalBattleNotificationInfo.BattleID.ToString()).FirstOrDefault();
                    isPopWatchingSelect = true;

                    Action<bool> onEndCloseDialog = (isYes) =>
                    {
                        isPopWatchingSelect = false;

                        if (isYes)
                        {
                            new LoadSequenceHandler(
                                this._contentRoot,
				                new WebAPICallHandler<API_battle_getBattleInfo.result>(
					                new Dictionary<string, string>() {
						                { "battle_div", ((int)Competition_Data.BattlePattern.Watching).ToString() },
						                { "battle_id", rivalBattleNotificationInfo.BattleID.ToString() },
						                { "unviewed_flg", (isWatched ? 0 : 1).ToString() }
					                }, result => {
						                // The battle data is marked as a watching battle with this
						                // object as owner and saved under the BATTLEINFO key
						                // before the screen changes.
						                var competitionData = new Competition_Data();
						                competitionData.SetBattleType(Competition_Data.BattleType.Watching);
						                competitionData.SetBattleID(rivalBattleNotificationInfo.BattleID);
						                competitionData.IsOwner = true;
						                competitionData.BattleInfo = result;
						                competitionData.Save("BATTLEINFO");

						                SAUISystemManager.setScreenChange("RES_ID_UISCREENMAINGAME");

						                // The battle is recorded as watched only after a
						                // successful fetch, so a later tap sends unviewed_flg 0.
						                if(!isWatched) {
							                var watchedBattleInfo = new AppParsedInfo_WatchedBattleInfo {
								                _watchedBattleID = rivalBattleNotificationInfo.BattleID,
							                };
							                watchedBattleInfo.Insert();
						                }
					                }, this._contentRoot)).StartSequence();
                        }
                    };
                    // A null or empty DispMessage falls back to a built-in question naming
                    // RivalName.
                    UIPageCommon_YesNoDialog.openDialog(this._contentRoot, "観戦",
												rivalBattleNotificationInfo.DispMessage.IsNullOrEmpty() ?
													string.Format("フォロー{0}が試合中です。観戦しますか？", rivalBattleNotificationInfo.RivalName) : rivalBattleNotificationInfo.DispMessage,
                                                string.Empty, onEndCloseDialog, "はい", "いいえ");
                }));

				// Same fallback rule as the dialog: DispTitle is used when non-empty, otherwise a
				// sentence built from RivalName.
				this._messageLabel.text = rivalBattleNotificationInfo.DispTitle.IsNullOrEmpty() ? 
					string.Format("{0}さんが対戦を開始しました。", rivalBattleNotificationInfo.RivalName) : rivalBattleNotificationInfo.DispTitle;

				// Concat finishes the open stage before subscribing the close stage; both tweens
				// start from the current position and take 0.5 seconds.
				Observable.Concat(
					ObservableTweener.Vector3Tweener(this.CacheTransform.localPosition, UIObject_MypageRivalBattleNotification.OPEN_POS, 0.5f, SATweenCalculator.EaseType.easeInOutCirc)
					.ForEachAsync(tweenValue => {
						this.CacheTransform.localPosition = tweenValue;
					})
					.DoOnSubscribe(() => {
						this._onOpenStartSubject.OnNext(Unit.Default);
					})
					.DoOnCompleted(() => {
						this._onOpenEndSubject.OnNext(Unit.Default);
					}),
					Observable.Amb(
						Observable.Timer(TimeSpan.FromSeconds(5)).AsUnitObservable(),
						SAUtility.waitConditionsCompleteObservable(() => this.isForceClose)
					).Do(_ => {
						// Amb passes whichever comes first, the timer or isForceClose turning
						// true; the flag is reset here so the next banner is not closed at once.
						this.isForceClose = false;
					}).SelectMany(_ => SAUtility.waitConditionsCompleteObservable(() => !this.isPopWatchingSelect))
					.SelectMany(_ => ObservableTweener.Vector3Tweener(this.CacheTransform.localPosition, UIObject_MypageRivalBattleNotification.CLOSE_POS, 0.5f, SATweenCalculator.EaseType.easeInOutCirc))
					.ForEachAsync(tweenValue => {
						this.CacheTransform.localPosition = tweenValue;
					})
					.DoOnSubscribe(() => {
						// Close-start is raised when Concat subscribes this stage, right after the
						// open tween ends and before the hold; close-end follows the slide-out.
						this._onCloseStartSubject.OnNext(Unit.Default);
					})
					.DoOnCompleted(() => {
						this._onCloseEndSubject.OnNext(Unit.Default);
					})
				)
				.Subscribe()
				.AddTo(this);
			});
	}
}
