/*
 * Shows a download-progress page for a bundle downloader handed in through Sender, and shows NPC
 * tips while the download runs. UIInit calls the start-download API; on success it fades the talk
 * view out and fills it with tips data from the response. It also starts EndWait. Each UIUpdate
 * copies the downloader's message and progress into the label and slider, and it swaps the gauge
 * for the next button once the download is complete. EndWait leaves the page only after three
 * things happen: the download completes, touch becomes enabled, and the next-button handler sets
 * _isComplete.
 */
using System.Collections;
using WeldaNex;
using UniRx;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class UIPageCommon_BootTips : UIAnimatorPageAppBase
{
    /// <summary>
    /// Carries the downloader from the opening page; this page only reads its Message, Progress and
    /// IsComplete.
    /// </summary>
    public class Sender : SAUIContentBase.SenderBase
    {
        private UIObjectBundleDownload _downloader;

        public Sender(UIObjectBundleDownload dlobj)
        {
            _downloader = dlobj;
        }

        public UIObjectBundleDownload Downloader
        {
            get { return _downloader; }
        }
    }
    [SerializeField]
    private UILabel _labelMessage;
    [SerializeField]
    private UILabel _labelNetworkTips;
    [SerializeField]
    private UISlider _slider;
    [SerializeField]
    private UIObject_WaitOption_NPCTalkView _waitOptionTalkView;
    [SerializeField]
    private UIButton _nextButton;
    [SerializeField]
    private UILabel _nextButtonLabel;
    [SerializeField]
    GameObject gaugeRoot;

    /// <summary>
    /// Set in UIInit; UIUpdate checks it and its Downloader for null before reading them.
    /// </summary>
    private Sender _sender = null;
    /// <summary>
    /// Written only by the next-button handler; EndWait polls it every frame before going back a
    /// page.
    /// </summary>
    private bool _isComplete = false;

    protected override IEnumerator UIInit()
    {
        _sender = this.GetSenderObject<Sender>();
		_labelNetworkTips.text = "データをダウンロード中　Wi-Fiに接続することをおすすめします";
        //必ずUIに入った時に呼ぶ
        var loadSequence = new LoadSequenceHandler(ContentRoot,
            new WebAPICallHandler<API_system_startSubResourceDownload.result>(
                new Dictionary<string, string>
                {
                }, result =>
                {
                    // On a nonzero error code the response is only logged, so the talk view keeps
                    // its alpha and receives no tips data.
                    if (result.errorCode != 0)
                    {
                        AppDebug.LogError("Error: ErrorCode" + result.errorCode);
                    }
                    else
                    {
                        //setting widget fadeOut
                        var widget = _waitOptionTalkView.GetComponent<UIWidget>();
                        // Tweens from 1 to 0 over 0.5 seconds with linear easing, writing each
                        // value into the widget's alpha.
                        Observable.ForEachAsync(ObservableTweener.FloatTweener(1, 0, 0.5f, SATweenCalculator.EaseType.linear, false), tweenValue =>
                        {
                            widget.alpha = tweenValue;
                        }).Subscribe();
                        //ここですべてのダウンロード終わったよって表示してもいいが、多重ダウンロードを考えてバグバグになる可能性があるので
                        //終わったよは演出層とタイミング被らないようにすべき
                        // response result/tipsInfo
                        // excelデータ読み込み-->JSON形式に変換-->API-->json解析-->変数に格納
                        _waitOptionTalkView.Data = WaitOptionNPCTalkDataMapper.ToWaitOptionNPCTalkData(result.tipsInfo, this.Loader);


                    }
                }, ContentRoot
            ));
        // The sequence is not awaited; EndWait starts alongside it and watches the downloader on
        // its own.
        loadSequence.StartSequence();
        StartCoroutine(EndWait());
        yield return 0;
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        if (_sender != null && _sender.Downloader != null)
        {
            _labelMessage.text = _sender.Downloader.Message;
            _slider.value = _sender.Downloader.Progress;
        }

        // The activeSelf test makes the button and gauge swap run once, on the first frame the
        // downloader reports completion.
        if (_sender != null && _sender.Downloader != null && _sender.Downloader.IsComplete && _nextButton.gameObject.activeSelf == false)
        {
            _nextButton.gameObject.SetActive(true);
            gaugeRoot.SetActive(false);
        }
    }

    private IEnumerator EndWait()
    {
        // The gates run in order: download complete, then touch enabled, then the label change,
        // then the wait for the next button.
        while (!_sender.Downloader.IsComplete)
        {
            yield return 0;
        }
        while (!IsTouchEnable)
        {
            yield return 0;
        }
        _nextButtonLabel.text = "Touch Start";
        while (!_isComplete) { yield return 0; }

        // Runs only after _isComplete is set, so the page closes only through the next-button
        // path.
        ContentRoot.BackPage();
    }

    protected override void GNaviSetting()
    {
    }

    protected override void UIButtonClicked(UIButton btn)
    {
        switch (btn.name)
        {
            case "NextButton":
                // With answers collected, the answer dictionary is sent as JSON under "answers",
                // and _isComplete is set only on a zero error code. On failure it stays false,
                // EndWait keeps waiting, and the button can be pressed again.
                if (_waitOptionTalkView.AnswerDic.Count > 0)
                {
                    var json = MiniJSON.Json.Serialize(_waitOptionTalkView.AnswerDic);
                    var sequence =
                        new LoadSequenceHandler(ContentRoot,
                            new WebAPICallHandler<API_system_endSubResourceDownload.result>(
                                new Dictionary<string, string>
                                {
                                    {"answers", json}
                                }, result =>
                                {
                                    if (result.errorCode != 0)
                                    {
                                        AppDebug.LogError("Error: ErrorCode" + result.errorCode);
                                    }
                                    else
                                    {
                                        _isComplete = true;
                                    }
                                }, ContentRoot
                ));
                    sequence.StartSequence();
                }
                else
                {
                    // With no answers, no API call is made and the page can close straight away.
                    _isComplete = true;
                }

                break;
        }
    }

    public void UpdateOnCenterFinish()
    {

    }
}
