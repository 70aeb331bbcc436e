/*
 * Shows an NPC who speaks a series of lines while a match is searched for, asking optional yes/no
 * questions and recording the answers. The first non-null Data fades the view in over 0.5 seconds,
 * loads the character sprite and starts talkSeq. Talk text goes through a property whose changes
 * are revealed piece by piece in the label. When IsMatching turns true the talk stops, the success
 * text is shown, and the view fades out and calls OnClose. talkSeq does the same fade and OnClose
 * after its last line.
 */
using System.Linq;
using System.Collections;
using UnityEngine;
using UniRx;
using System;
using WeldaNex;

/// <summary>
/// ロード画面の「NPCのおしゃべり」のUI
/// ※プロフィールなどの外部との連携はdataの外側から行ってください
/// </summary>
public class UIObject_WaitOption_NPCTalkView : UIObject_WaitOption_Base<WaitOptionNPCTalkData>
{
    [SerializeField]
    private UIWidget _rootWidget;
    [SerializeField]
    private UISprite _characterTexture;
    [SerializeField]
    private UIWidget _selectrRootWidget;
    [SerializeField]
    private UIButton _yesButton;
    [SerializeField]
    private UIButton _noButton;
    [SerializeField]
    private UILabel _yesButtonLabel;
    [SerializeField]
    private UILabel _noButtonLabel;
    [SerializeField]
    private UILabel _characterNameLabel;
    [SerializeField]
    private UILabel _talkTextLabel;

    /// <summary>
    /// Backing Data with a reactive property lets Start react to the first non-null value even if
    /// Data was set before Start ran.
    /// </summary>
    private ReactiveProperty<WaitOptionNPCTalkData> _dataProperty = new ReactiveProperty<WaitOptionNPCTalkData>();
    /// <summary>
    /// Emits true for the yes button and false for the no button; talkSeq takes one value per
    /// question.
    /// </summary>
    private Subject<bool> _onAnswerQuestionSubject = new Subject<bool>();
    private ReactiveProperty<string> _talkTextProperty = new ReactiveProperty<string>();
    /// <summary>
    /// Maps tips code to answer, 2 for yes and 1 for no; it fills as questions are answered and
    /// callers read it through AnswerDic.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, int> _answerDic = new System.Collections.Generic.Dictionary<int, int>();

    public override WaitOptionNPCTalkData Data
    {
        get { return _dataProperty.Value; }
        set { _dataProperty.Value = value; }
    }

    public override IObservable<WaitOptionNPCTalkData> OnChangeDataObservable
    {
        get { return _dataProperty; }
    }

    public System.Collections.Generic.Dictionary<int, int> AnswerDic
    {
        get { return this._answerDic; }
    }

    void Start()
    {
        //----------会話テキスト表示------------
        {
            // Each new talk text disposes the previous reveal, so two texts never append into the
            // label at once, and then rebuilds the shown text from empty.
            IDisposable disposable = null;
            var _displayTalkTextProperty = new ReactiveProperty<string>();
            _talkTextProperty.Where(talkText => talkText != null).Subscribe((talkText) =>
            {
                if (disposable != null)
                {
                    disposable.Dispose();
                    disposable = null;
                }

                _displayTalkTextProperty.Value = string.Empty;
                disposable = talkText.ForEachAsync(str => 
                {
                    _displayTalkTextProperty.Value += str;
                });
            });

            _displayTalkTextProperty.Subscribe((text) =>
            {
                _talkTextLabel.text = text;
            });
        }

        _rootWidget.alpha = 0;
        // Holds the coroutine started by the first non-null data. Take(1) means later Data changes
        // do not restart the talk.
        Coroutine c = null;

        //----------登録処理------------
        _dataProperty.Where(data => data != null).Take(1).Do(data =>
        {
            //----------出る演出------------
            ObservableTweener.FloatTweener(0, 1, 0.5f, SATweenCalculator.EaseType.easeInCirc)
            .Subscribe(tweenValue =>
            {
                _rootWidget.alpha = tweenValue;
            }
            );
        }).
        Subscribe(data =>
        {
            _characterNameLabel.text = data.CharacterName;

            data.GetCharacterSpritePairObservable().Subscribe(spritePair =>
            {
                spritePair.SetSprite(_characterTexture);
            });

            c = StartCoroutine(talkSeq(data));
        });

        //----------選択肢------------
        _yesButton.onClick.Add(new EventDelegate(() =>
        {
            _onAnswerQuestionSubject.OnNext(true);
        }));

        _noButton.onClick.Add(new EventDelegate(() =>
        {
            _onAnswerQuestionSubject.OnNext(false);
        }));

        //----------対戦相手が決まった時の処理------------
        _isMatchingProperty.Where(isMathching => isMathching).Subscribe(isMathching =>
        {
            //コルーチン停止
            StopCoroutine(c);

            //選択肢非表示
            _selectrRootWidget.cachedGameObject.SetActive(false);

            // Without data the label is cleared instead of showing the success text. The fade-out
            // below starts one second later, and OnClose runs when it completes.
            _talkTextProperty.Value = _dataProperty.Value != null ? _dataProperty.Value.MatchingSuccessText : string.Empty;

            //----------下がる演出------------
            ObservableTweener.FloatTweener(1, 0, 0.5f, SATweenCalculator.EaseType.easeInCirc).DelaySubscription(TimeSpan.FromSeconds(1))
            .Subscribe(tweenValue =>
            {
                _rootWidget.alpha = tweenValue;
            }, () => { if (OnClose != null) OnClose(); });
        });
    }

    /// <summary>
    /// For each line: show it, wait one second plus the line's WaitTime, and for a question show
    /// the buttons, wait for one answer, show the reply and wait one more second. Example: WaitTime
    /// 3 keeps a plain line up for 4 seconds.
    /// </summary>
    IEnumerator talkSeq(WaitOptionNPCTalkData data)
    {
        //会話
        foreach (var info in data.TalkDataList)
        {
            _talkTextProperty.Value = info.TalkText;

            yield return new WaitForSeconds(1);

            foreach (var waitseconds in new[] { info.WaitTime })
            {
                yield return new WaitForSeconds(waitseconds);

            }

            //選択肢の文章があるなら表示
            if (info.IsQuestion)
            {
                _selectrRootWidget.cachedGameObject.SetActive(true);
                _yesButtonLabel.text = info.YesButtonText;
                _noButtonLabel.text = info.NoButtonText;

                //返答待ち
                bool isWate = true;
                // Take(1) consumes a single button press, so each question gets exactly one answer
                // and the subscription ends with it.
                _onAnswerQuestionSubject.Take(1).Subscribe(isYes =>
                {
                    _talkTextProperty.Value = isYes ? info.AnswerYesText : info.AnswerNoText;

                    isWate = false;

                    _answerDic.Add(info.TipsCode, isYes ? 2 : 1);
                });

                // Holds the coroutine until the answer callback clears the flag; the buttons are
                // hidden before the next line starts.
                yield return new WaitWhile(() => isWate);
                _selectrRootWidget.cachedGameObject.SetActive(false);
                yield return new WaitForSeconds(1);
            }
        }

        //----------下がる演出------------
        ObservableTweener.FloatTweener(1, 0, 0.5f, SATweenCalculator.EaseType.easeInCirc)
        .Subscribe(tweenValue =>
        {
            _rootWidget.alpha = tweenValue;
        }, () => { if (OnClose != null) OnClose(); });
    }
}
