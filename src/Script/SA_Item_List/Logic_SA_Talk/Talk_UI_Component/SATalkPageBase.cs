// The game's own framework (WeldaNex): the base of the talk pages: reads a talk scenario (JSON, step by step), shows each step through the background, characters and text field, and goes on at a tap.
namespace WeldaNex
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UniRx;
    using UnityEngine;

    /// <summary>
    /// トークページの基底。
    /// シナリオ（ステップごとのJSON）を読み、背景・キャラクター・テキスト欄で各ステップを表示し、
    /// タップ（またはコマンドの完了）で次のステップへ進む。最後まで進むとFinishを呼ぶ
    /// </summary>
    public abstract class SATalkPageBase : SAUIPageBase
    {
        /// <summary>ステップを進めるボタンの名前</summary>
        public const string NEXT_BUTTON_NAME = "btNext";

        /// <summary>
        /// トークページへの送り物の基底（シナリオのJSON本文、またはそのTextAssetのリソースID）
        /// </summary>
        public class SenderLibBase : SenderBase
        {
            /// <summary>シナリオのJSON本文</summary>
            protected string _jsonBody = string.Empty;
            /// <summary>シナリオのTextAssetのリソースID</summary>
            protected string _jsonName = string.Empty;

            /// <summary>
            /// UIInit reads JsonBody first; the TextAsset named by JsonName is requested and read
            /// only when the body is empty. Both start as empty strings, so a sender that sets
            /// neither gives an empty scenario.
            /// </summary>
            public string JsonBody { get { return _jsonBody; } }
            public string JsonName { get { return _jsonName; } }
        }

        /// <summary>
        /// Each of these references may be left unassigned. Every use below checks it for null, and
        /// Parts() leaves the missing ones out of the playing and skip checks.
        /// </summary>
        [SerializeField]
        SATalkTextFieldBase _textField;
        [SerializeField]
        SATalkBackgroundBase _background;
        [SerializeField]
        Transform _characterRoot;

        /// <summary>コマンドの処理が終わった（タップ不可のステップで立てる）</summary>
        protected bool _stepComplete;

        /// <summary>
        /// TalkSequence sets this back to true at the start of every step, before StepStart. A call
        /// to setTouchStepEnable(false) therefore lasts only until the next step begins.
        /// </summary>
        bool _touchStepEnable = true;
        /// <summary>
        /// A tap on btNext sets this flag. It is cleared at each step start and again before the
        /// wait for the next signal, so a tap that cut the animations short does not also advance
        /// the step.
        /// </summary>
        bool _nextRequest;
        /// <summary>
        /// UIInit captures this from the layout, so each offset is measured from the same base.
        /// </summary>
        Vector3 _textFieldBasePosition;
        /// <summary>
        /// Maps step ID to that step's data.
        /// </summary>
        Dictionary<int, SATalkData> _talkDataList = new Dictionary<int, SATalkData>();
        /// <summary>
        /// Characters are created on first use, keyed by CharaID, and reused in later steps.
        /// </summary>
        Dictionary<int, SATalkCharacterBase> _characters = new Dictionary<int, SATalkCharacterBase>();
        SATalkData _currentData;

        /// <summary>キャラクターのプレハブ</summary>
        protected virtual GameObject TalkCharacterPrefab { get { return null; } }

        /// <summary>初期化でロードするリソースID</summary>
        protected virtual string[] LoadResourceID { get { return new string[0]; } }

        /// <summary>タップでステップを進められるか</summary>
        public bool IsTouchStepEnable { get { return _touchStepEnable; } }

        /// <summary>現在のステップのテキスト</summary>
        protected string CurrentText { get { return _currentData == null ? string.Empty : _currentData.Text; } }

        /// <summary>タップでステップを進められるかを設定する（falseの時は_stepCompleteで進む）</summary>
        protected void setTouchStepEnable(bool enable)
        {
            _touchStepEnable = enable;
        }

        /// <summary>テキスト欄の位置をずらす</summary>
        protected void SetTalkTextFieldOffset(Vector3 offset)
        {
            if (_textField != null)
            {
                // Offsets replace each other rather than adding up: calling with (0,20,0) twice
                // leaves the field 20 above its base, and Vector3.zero puts it back.
                _textField.CacheTransform.localPosition = _textFieldBasePosition + offset;
            }
        }

        protected override IEnumerator UIInit()
        {
            foreach (var resID in LoadResourceID)
            {
                Loader.Request(resID);
            }
            var sender = GetSenderObject<SenderLibBase>();
            string json = sender == null ? string.Empty : sender.JsonBody;
            if (string.IsNullOrEmpty(json) && sender != null && !string.IsNullOrEmpty(sender.JsonName))
            {
                Loader.Request<TextAsset>(sender.JsonName);
            }
            // The scenario TextAsset loads in the same wait as the resources in LoadResourceID.
            yield return StartCoroutine(Loader.LoadWait());
            if (string.IsNullOrEmpty(json) && sender != null && !string.IsNullOrEmpty(sender.JsonName))
            {
                var asset = Loader.Get<TextAsset>(sender.JsonName);
                json = asset == null ? string.Empty : asset.text;
            }
            // A missing or empty scenario leaves the step list empty, so TalkSequence calls Finish
            // straight away.
            ParseScenario(json);
            if (_textField != null)
            {
                _textFieldBasePosition = _textField.CacheTransform.localPosition;
            }
            InitBehavior();
        }

        /// <summary>
        /// 初期化の最後に呼ばれる（派生ページの準備）
        /// </summary>
        protected virtual void InitBehavior()
        {
        }

        void ParseScenario(string json)
        {
            _talkDataList.Clear();
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            // The top level is an object keyed by step ID, such as {"1":{...},"2":{...}}. Entries
            // whose key is not an integer or whose value is not an object are skipped without a
            // message.
            var root = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
            if (root == null)
            {
                SADebug.LogError("トークのシナリオが読めません");
                return;
            }
            foreach (var pair in root)
            {
                int stepID;
                var data = pair.Value as Dictionary<string, object>;
                if (data != null && int.TryParse(pair.Key, out stepID))
                {
                    _talkDataList[stepID] = new SATalkData(stepID, data);
                }
            }
        }

        protected override void OnShowEnd()
        {
            base.OnShowEnd();
            // The talk starts only once the page has finished showing.
            StartCoroutine(TalkSequence());
        }

        IEnumerator TalkSequence()
        {
            // The first step is the smallest ID, whatever the order in the JSON. The value -1
            // makes the loop below fail at once when the list is empty.
            int stepID = _talkDataList.Count == 0 ? -1 : _talkDataList.Keys.Min();
            // The talk ends when NextStep names an ID that is not in the scenario. For example,
            // with steps 1 and 2, where step 2 points to 0, the talk ends after step 2.
            while (_talkDataList.TryGetValue(stepID, out _currentData))
            {
                _stepComplete = false;
                _nextRequest = false;
                _touchStepEnable = true;
                StepStart();
                ShowStep(_currentData);

                // 部品の演出が終わるか、タップで打ち切られるのを待つ
                while (true)
                {
                    // First phase: wait until no part is playing. A tap, when allowed, skips every
                    // playing part at once.
                    if (!IsPartsPlaying())
                    {
                        break;
                    }
                    if (_nextRequest && _touchStepEnable)
                    {
                        _nextRequest = false;
                        SkipParts();
                        break;
                    }
                    yield return null;
                }

                // 次へ進む合図を待つ
                _nextRequest = false;
                // Second phase: with touch enabled, wait for a new tap. Otherwise wait for
                // _stepComplete, which nothing in this class sets, so a derived page must raise it
                // or the talk stays on this step.
                while (_touchStepEnable ? !_nextRequest : !_stepComplete)
                {
                    yield return null;
                }
                StepComplete();
                stepID = _currentData.NextStep;
            }
            _currentData = null;
            Finish();
        }

        void ShowStep(SATalkData data)
        {
            // BGM and background change only when the step names them; otherwise the previous ones
            // carry on.
            if (!string.IsNullOrEmpty(data.BGMID))
            {
                SAAudioManager.Play("RES_ID_" + data.BGMID.ToUpper());
            }
            if (_background != null && !string.IsNullOrEmpty(data.BGImage))
            {
                // The texture arrives asynchronously, so it may appear after the step's text has
                // started.
                SAResourceManager.LoadResource<Texture2D>("RES_ID_" + data.BGImage.ToUpper(), texture => _background.Texture = texture);
            }
            foreach (var chara in data.TalkCharaInfoList)
            {
                var character = GetCharacter(chara.CharaID);
                if (character != null)
                {
                    // The character's command runs without being awaited here. The step waits only
                    // on the parts' IsPlaying.
                    character.ApplyCharaInfo(chara).Subscribe();
                }
            }
            if (_textField != null)
            {
                _textField.CharaName = data.CharaName;
                _textField.TalkText = data.Text;
            }
            foreach (var command in data.Command)
            {
                if (!string.IsNullOrEmpty(command))
                {
                    // Step commands also run unawaited. They can hold the step only by leaving
                    // touch disabled until they set _stepComplete.
                    ExecuteStepCommandObservable(command).Subscribe();
                }
            }
        }

        SATalkCharacterBase GetCharacter(int charaID)
        {
            SATalkCharacterBase character;
            // Unity's null check also catches a destroyed character, which is then created again.
            if (_characters.TryGetValue(charaID, out character) && character != null)
            {
                return character;
            }
            // With the default null prefab, characters are never created and the steps' character
            // info is ignored.
            var prefab = TalkCharacterPrefab;
            if (prefab == null)
            {
                return null;
            }
            // The character is parented to _characterRoot when one is set, or else to the page
            // itself.
            var obj = CreateWork(prefab, _characterRoot != null ? _characterRoot : CacheTransform);
            obj.name = "chara" + charaID;
            character = obj.GetComponent<SATalkCharacterBase>();
            _characters[charaID] = character;
            return character;
        }

        IEnumerable<SATalkSystemObjectBase> Parts()
        {
            if (_textField != null) yield return _textField;
            if (_background != null) yield return _background;
            foreach (var character in _characters.Values)
            {
                if (character != null) yield return character;
            }
        }

        bool IsPartsPlaying()
        {
            return Parts().Any(part => part.IsPlaying);
        }

        void SkipParts()
        {
            foreach (var part in Parts())
            {
                if (part.IsPlaying)
                {
                    part.Skip();
                }
            }
        }

        protected override void UIButtonClicked(UIButton btn)
        {
            // The base handling runs before the next-step request is flagged.
            base.UIButtonClicked(btn);
            if (btn.name == NEXT_BUTTON_NAME)
            {
                _nextRequest = true;
            }
        }

        /// <summary>ステップの独自コマンドを実行する</summary>
        protected virtual IObservable<Unit> ExecuteStepCommandObservable(string command)
        {
            return Observable.Return(Unit.Default);
        }

        /// <summary>ステップの開始時</summary>
        protected virtual void StepStart()
        {
        }

        /// <summary>ステップの完了時</summary>
        protected virtual void StepComplete()
        {
        }

        /// <summary>トークの終了時（既定は前のページに戻る）</summary>
        protected virtual void Finish()
        {
            // Derived pages override Finish to go somewhere other than the previous page.
            ContentRoot.BackPage();
        }
    }
}
