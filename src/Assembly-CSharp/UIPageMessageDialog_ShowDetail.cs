/*
 * Shows one message in detail and routes the page's buttons to operations on its MessageInfo. The
 * message fields are written once in UIInit. Favourite counts, favourite state and the follow,
 * report and block button states follow MessageInfo observables for the page's lifetime. A
 * reactive bool opens and closes a popup menu with scale and alpha tweens. Block and report first
 * ask for yes/no confirmation. After the operation reports back, the code waits until ContentRoot
 * is idle and then opens an OK dialog.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using WeldaNex;
using static WeldaNex.SAUIContentBase;
using WeldaNex.UITween;

public class UIPageMessageDialog_ShowDetail : UIAnimatorPageAppBase
{
    [SerializeField]
    UILabel _ownerNameLabel;
    [SerializeField]
    UILabel _destinationNameLabel;
    [SerializeField]
    GameObject _toMarkObject;
    [SerializeField]
    GameObject _recentlyMarkObject;
    [SerializeField]
    UILabel _messageLabel;
    [SerializeField]
    GameObject _unFavoritedView;
    [SerializeField]
    GameObject _favoritedView;
    [SerializeField]
    UILabel _favoriteNumLabel;
    [SerializeField]
    UILabel _favoritedNumLabel;
    [SerializeField]
    UIButton _followButton;
    [SerializeField]
    UIButton _deleteButton;
    [SerializeField]
    UIButton _blockButton;
    [SerializeField]
    UIButton _reportButton;
    [SerializeField]
    UIButton _replyButton;
    [SerializeField]
    UIWidget _menuRootWidget;

    /// <summary>
    /// The only argument is the message to display. All labels and actions read from it.
    /// </summary>
    public class Sender : SenderBase
    {
        public MessageInfo MessageInfo { get; private set; }

        public Sender(MessageInfo messageInfo)
        {
            this.MessageInfo = messageInfo;
        }
    }

    private Sender _sender;
    /// <summary>
    /// MenuButton toggles this value. The subscription in UIInit turns each change into a tween.
    /// </summary>
    ReactiveProperty<bool> _isOpenMenu = new ReactiveProperty<bool>(false);


    protected override System.Collections.IEnumerator UIInit()
    {
        _sender = GetSenderObject<Sender>();

        // The menu starts hidden. Subscribing emits the initial false at once, which runs a
        // closing tween toward zero scale and ends with the menu inactive again.
        _menuRootWidget.cachedGameObject.SetActive(false);
        // The closure keeps the running tween here, so a new toggle cancels it before starting
        // another. Without this, two tweens would write scale and alpha at the same time.
        System.IDisposable menuTweenDisposable = null;
        _isOpenMenu
            .Subscribe(isOpen =>
            {
                if (menuTweenDisposable != null)
                {
                    menuTweenDisposable.Dispose();
                    menuTweenDisposable = null;
                }

                // The menu is activated before an opening tween so it is visible while growing.
                // Closing deactivates it only in DoOnCompleted, after both merged tweens finish.
                if (isOpen)
                {
                    _menuRootWidget.cachedGameObject.SetActive(true);
                }

                // Both tweens start from the widget's current scale and alpha, so reversing
                // mid-animation continues from where it stopped. They run 0.5 seconds with
                // ease-in-out-back and end when the merge completes.
                menuTweenDisposable = Observable.Merge(
                    ObservableTweener.Vector3Tweener(
                        _menuRootWidget.cachedTransform.localScale,
                        isOpen ? Vector3.one : Vector3.zero,
                        0.5f,
                        SATweenCalculator.EaseType.easeInOutBack
                    ).ForEachAsync((tweenValue) =>
                    {
                        _menuRootWidget.cachedTransform.localScale = tweenValue;
                    }),
                    ObservableTweener.FloatTweener(
                        _menuRootWidget.alpha,
                        isOpen ? 1 : 0,
                        0.5f,
                        SATweenCalculator.EaseType.easeInOutBack
                    ).ForEachAsync((tweenValue) =>
                    {
                        _menuRootWidget.alpha = tweenValue;
                    })
                ).DoOnCompleted(() =>
                {
                    if (!isOpen)
                    {
                        _menuRootWidget.cachedGameObject.SetActive(false);
                    }
                })
                .Subscribe()
                .AddTo(_menuRootWidget);
            });


        _ownerNameLabel.text = _sender.MessageInfo.OwnerName;
        _destinationNameLabel.text = _sender.MessageInfo.DestinationName;
        // The destination label and its marker are hidden when the destination name is null or
        // empty.
        _destinationNameLabel.cachedGameObject.SetActive(!string.IsNullOrEmpty(_sender.MessageInfo.DestinationName));
        _toMarkObject.SetActive(!string.IsNullOrEmpty(_sender.MessageInfo.DestinationName));
        _recentlyMarkObject.SetActive(_sender.MessageInfo.IsRecently);
        // Reply is disabled when the owner is the current user. int.Parse throws if UserID is not
        // numeric.
        _replyButton.isEnabled = !(_sender.MessageInfo.OwnerID == int.Parse(AccountManager.UserID));
        _messageLabel.text = _sender.MessageInfo.MessageText;

        // The favourite count goes into two labels, presumably one for each of the favourited and
        // unfavourited views toggled below.
        _sender.MessageInfo.OnChangeFovoriteNumObservable
            .Subscribe(favoriteNum =>
            {
                _favoriteNumLabel.text = favoriteNum.ToString();
                _favoritedNumLabel.text = favoriteNum.ToString();
            })
            .AddTo(this);

        _sender.MessageInfo.OnChangeIsFavoritedObservable
            .Subscribe(isFavorited =>
            {
                _unFavoritedView.SetActive(!isFavorited);
                _favoritedView.SetActive(isFavorited);
            })
            .AddTo(this);

        _sender.MessageInfo.OnChangeOwnerFollowStatus
            .Subscribe(followStatus => {
                // The emitted status is ignored. The button reads IsCanFollow from MessageInfo
                // instead.
                _followButton.isEnabled = _sender.MessageInfo.IsCanFollow;
            })
            .AddTo(this);
        _sender.MessageInfo.OnChangeIsCanReportObservable
            .Subscribe(isCanReport => {
                _reportButton.isEnabled = isCanReport;
            })
            .AddTo(this);
        _sender.MessageInfo.OnChangeIsCanBlockObservable
            .Subscribe(isCanBlock => {
                _blockButton.isEnabled = isCanBlock;
            })
            .AddTo(this);

        // Delete is set only here. Block and report are also set directly, then updated by their
        // observables above.
        _deleteButton.isEnabled = _sender.MessageInfo.IsCanDelete;
        _blockButton.isEnabled = _sender.MessageInfo.IsCanBlock;
        _reportButton.isEnabled = _sender.MessageInfo.IsCanReport;

        yield return null;
    }

    protected override void UIInitEnd()
    {
        base.UIInitEnd();
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();
    }

    protected override void UIButtonClicked(UIButton btn)
    {
        switch (btn.name)
        {
            case "CloseButton":
                ContentRoot.BackPage();
                break;
            case "FollowButton":
                _sender.MessageInfo.FollowOwner(ContentRoot);
                break;
            case "BlockButton":
                UIPageCommon_YesNoDialog.openDialog(ContentRoot,
                    "ブロックしますか？",
                    "※ブロックしたプレイヤーは\r\n" +
				    "\t\t\t\tあなたの通信板に発信ができなくなります\r\n\r\n" +
				    "\t\t\t\t※ブロックの解除はオプション内の\r\n" +
				    "\t\t\t\tブロック管理から実行できます",
                    string.Empty,
                    OnClickYesNoDialog, "はい", "キャンセル");
                break;
            case "ReportButton":
                UIPageCommon_YesNoDialog.openDialog(ContentRoot,
                    "通報しますか？",
                    "※一定数の通報を受けたコメントは\r\n" +
				    "\t\t\t\t自動的に削除されます\r\n\r\n" +
				    "\t\t\t\t※一定数の通報を受けたプレイヤーは\r\n" +
				    "\t\t\t\tコメント停止期間が適用されます",
                    string.Empty,
                    OnClickReportDialog, "はい", "キャンセル");
                break;
            case "DeleteButton":
                // BackPage is passed as the completion callback, so the page closes after the
                // delete finishes.
                _sender.MessageInfo.DeleteMessage(ContentRoot, ContentRoot.BackPage);
                break;
            case "ReplyButton":
                // The reply dialog targets the message owner as a User target, built from the
                // owner's ID and name.
                ContentRoot.PageOpen(
                    "RES_ID_UIPageMessageDialog_Write",
                    new UIPageMessageDialog_Write.Sender(
                        new MessageTargetInfo(
                            MessageTargetCodeDiv.User,
                            _sender.MessageInfo.OwnerID,
                            _sender.MessageInfo.OwnerName
                        ),
                        0
                    ),
                    true
                );
                break;
            case "FavoriteButton":
                _sender.MessageInfo.SwitchFovorite(ContentRoot);
                break;
            case "MenuButton":
                // Each press flips the bool, and the subscription in UIInit animates open or
                // closed.
                _isOpenMenu.Value = !_isOpenMenu.Value;
                break;
        }
    }

    /// <summary>
    /// Blocking runs only on a yes answer. Cancel does nothing.
    /// </summary>
    private void OnClickYesNoDialog(bool isYes)
    {
        // OKの場合は
        if (isYes)
        {
            // The OK dialog is opened only once ContentRoot reports idle, after BlockOwner invokes
            // this callback.
            _sender.MessageInfo.BlockOwner(ContentRoot, () => SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () => {
                UIPageCommon_OkDialog.openDialog(
                    ContentRoot,
                    "ブロック",
                    _sender.MessageInfo.OwnerName + "さんをブロックしました"
                );
            }));
        }
    }

    /// <summary>
    /// Reporting runs only on a yes answer. The confirmation dialog then echoes the reported
    /// message text.
    /// </summary>
    private void OnClickReportDialog(bool isYes)
    {
        if (isYes)
        {
            _sender.MessageInfo.ReportMessage(ContentRoot, () => SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () => {
                UIPageCommon_OkDialog.openDialog(
                    ContentRoot,
                    "通報",
                    "このコメントを通報しました\n\n" + _sender.MessageInfo.MessageText
                );
            }));
        }
    }

	/// <summary>
	/// Left empty, so no global navigation is set for this page.
	/// </summary>
	protected override void GNaviSetting()
	{
	}
}
