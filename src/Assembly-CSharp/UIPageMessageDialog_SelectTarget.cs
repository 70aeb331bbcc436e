/*
 * Shows a dialog where the user picks a message target from three lists: recommended, followed and
 * recent. UIInit queues two resource loads and a load sequence whose web API call takes the base
 * target's code division and code. Its result callback turns each returned list into cell infos
 * built against that same base target. InitBehaviour ties a reactive show type to the scroll view,
 * so each tab change rebuilds the cells from the matching list. A cell click closes the page and
 * passes the chosen target to the opener's OnSelect callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using WeldaNex;
using static WeldaNex.SAResourceManager;
using static WeldaNex.SAUIContentBase;
using WeldaNex.UITween;

public class UIPageMessageDialog_SelectTarget : UIAnimatorPageAppBase
{
    /// <summary>
    /// Resource ids are requested in UIInit and read back with Loader.Get each time the scroll view
    /// is rebuilt.
    /// </summary>
    private const string RES_ID_SCROLL_BAR = "RES_ID_COMMONUI_DECO_SCROLL_01";
    private const string RES_ID_UIOBJECT_MESSAGETARGETCELL = "RES_ID_UIOBJECT_MESSAGETARGETCELL";

    [SerializeField]
	private UILabel _titleLabel;
    [SerializeField]
    private UITemplate_ScrollViewGenerator _scrollViewGenerator;
    [SerializeField]
    private Transform _tabSelectorTransform;

    /// <summary>
    /// Holds the opener's arguments. BaseTargetInfo feeds the API parameters and every cell
    /// conversion, IsBBS picks the title and recommended tab, and OnSelect receives the picked
    /// target.
    /// </summary>
    public class Sender : SenderBase
    {
        public MessageTargetInfo BaseTargetInfo { get; private set; }
        public bool IsBBS { get; private set; }
        public Action<MessageTargetInfo> OnSelect { get; private set; }

        public Sender(
            MessageTargetInfo baseTargetInfo,
            bool isBBS,
            Action<MessageTargetInfo> onSelect)
        {
            this.BaseTargetInfo = baseTargetInfo;
            this.IsBBS = isBBS;
            this.OnSelect = onSelect;
        }
    }

    /// <summary>
    /// None is only the initial value and is filtered out. RecommendAddress and RecommendBBS both
    /// display the recommended list.
    /// </summary>
    private enum ShowType
    {
        None,
        RecommendAddress,
        RecommendBBS,
        Follow,
        Latest,
    }

    private Sender _sender;
    /// <summary>
    /// ReactiveProperty skips values equal to the current one, so pressing the active tab again
    /// does not rebuild the list.
    /// </summary>
    ReactiveProperty<ShowType> _showTypeProperty = new ReactiveProperty<ShowType>(ShowType.None);

    /// <summary>
    /// These stay null until the API result callback assigns them. The subscription reads them
    /// directly.
    /// </summary>
    List<MessageTargetCellInfo> _recommendAddressList;
    List<MessageTargetCellInfo> _followAddressList;
    List<MessageTargetCellInfo> _recentlyAddressList;


    protected override System.Collections.IEnumerator UIInit()
    {
        _sender = GetSenderObject<Sender>();

        Loader.Request<GameObject>(RES_ID_UIOBJECT_MESSAGETARGETCELL);
        Loader.Request<SpritePair>(RES_ID_SCROLL_BAR);

        // bbs_type is sent as the integer value of the TargetCodeDiv enum, not its name.
        var loadSequence = new LoadSequenceHandler(
            ContentRoot,
            InitBehaviour,
            new WebAPICallHandler<API_bbs_getAddressList.result>(
                new Dictionary<string, string>() {
                    { "bbs_type", ((int)_sender.BaseTargetInfo.TargetCodeDiv).ToString() },
                    { "target_cd", _sender.BaseTargetInfo.TargetCode.ToString() }
                },
                (result) => {
                    _recommendAddressList = result.RecommendAddressList
                        .Select(info => info.ToMessageTargetCellInfo(_sender.BaseTargetInfo))
                        .ToList();
                    _followAddressList = result.FollowAddressList
                        .Select(info => info.ToMessageTargetCellInfo(_sender.BaseTargetInfo))
                        .ToList();
                    _recentlyAddressList = result.RecentlyAddressList
                        .Select(info => info.ToMessageTargetCellInfo(_sender.BaseTargetInfo))
                        .ToList();
                },
                ContentRoot));

        loadSequence.StartSequence();

        yield return null;
    }

    /// <summary>
    /// The subscription must exist before Value is set at the end of this method. Subscribing emits
    /// the current None at once, which the Where filter drops.
    /// </summary>
    private void InitBehaviour()
    {
        // 表示を切り替えれるようにする
        _showTypeProperty
            .Where(showType => showType != ShowType.None)
            .Subscribe(showType =>
            {
                // The switch covers every non-None value, so this empty list is always replaced.
                var targetInfomations = new List<MessageTargetCellInfo>();
                switch (showType)
                {
                    case ShowType.RecommendAddress:
                    case ShowType.RecommendBBS:
                        targetInfomations = _recommendAddressList;
                        break;
                    case ShowType.Follow:
                        targetInfomations = _followAddressList;
                        break;
                    case ShowType.Latest:
                        targetInfomations = _recentlyAddressList;
                        break;
                }

                _scrollViewGenerator.SetUp(
                    Loader.Get<GameObject>(RES_ID_UIOBJECT_MESSAGETARGETCELL),
                    targetInfomations.Cast<object>().ToList(),
                    Loader.Get<SpritePair>(RES_ID_SCROLL_BAR)
                );

                // Each cell's click subscription is tied to both the cell and the page. It ends
                // when either one is destroyed, and each rebuild subscribes the newly generated
                // cells.
                _scrollViewGenerator.ScrollCellGenerator.CellList
                    .Select(cell => cell as UIObject_MessageTargetCell)
                    .ForEach(cell =>
                    {
                        cell.OnClickCellButtonObservable
                            .Subscribe(OnClickCellButton)
                            .AddTo(cell)
                            .AddTo(this);
                    });
            });

        _titleLabel.text = _sender.IsBBS ? "閲覧通信板の選択" : "送信先の選択";
        // Setting the value triggers the first rebuild. For example, IsBBS true sets RecommendBBS,
        // which shows _recommendAddressList.
        _showTypeProperty.Value = _sender.IsBBS ? ShowType.RecommendBBS : ShowType.RecommendAddress;
    }

    /// <summary>
    /// The page is popped first, then the callback runs with the clicked target.
    /// </summary>
    private void OnClickCellButton(MessageTargetInfo messageTargetInfo)
    {
        ContentRoot.BackPage();
        _sender.OnSelect(messageTargetInfo);
    }

	protected override void UIInitEnd()
	{
		base.UIInitEnd ();
	}
	protected override void UIUpdate()
	{
		base.UIUpdate ();
	}
	protected override void UIButtonClicked( UIButton btn )
	{
        // Buttons are matched by GameObject name. Each tab moves the selector to the button's x,
        // keeps its y and resets z to 0, because the two-argument Vector3 constructor leaves z at
        // 0.
        switch (btn.name)
        {
            case "SelectRecommendButton":
                _tabSelectorTransform.position = new Vector3(
                    btn.transform.position.x,
                    _tabSelectorTransform.position.y
                );
                _showTypeProperty.Value = _sender.IsBBS ? ShowType.RecommendBBS : ShowType.RecommendAddress;
                break;
            case "SelectFollowButton":
                _tabSelectorTransform.position = new Vector3(
                    btn.transform.position.x,
                    _tabSelectorTransform.position.y
                );
                _showTypeProperty.Value = ShowType.Follow;
                break;
            case "SelectLatestButton":
                _tabSelectorTransform.position = new Vector3(
                    btn.transform.position.x,
                    _tabSelectorTransform.position.y
                );
                _showTypeProperty.Value = ShowType.Latest;
                break;
            case "CloseButton":
                ContentRoot.BackPage();
                break;
        }
	}
	/// <summary>
	/// Left empty, so this page adds no global navigation settings.
	/// </summary>
	protected override void GNaviSetting()
	{
	}
}
