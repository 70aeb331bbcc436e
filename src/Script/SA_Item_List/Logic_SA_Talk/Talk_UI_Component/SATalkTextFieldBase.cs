// The game's own framework (WeldaNex): the base of the talk's text field: the speaker's name and the text of the step, sent out one letter a frame.
namespace WeldaNex
{
    using System;
    using UniRx;
    using UnityEngine;

    /// <summary>
    /// トークのテキスト欄の基底。TalkTextが変わるとOnChangeTalkTextObservableに流す
    /// </summary>
    public abstract class SATalkTextFieldBase : SATalkSystemObjectBase
    {
        [SerializeField, Tooltip("トーク表示用UILabel")]
        protected UILabel _talkTextLabel;

        [SerializeField, Tooltip("話者名表示用UILabel")]
        protected UILabel _charaNameLabel;

        ReactiveProperty<string> _talkTextProperty = new ReactiveProperty<string>();

        /// <summary>表示するテキスト（全文）</summary>
        public string TalkText
        {
            get { return _talkTextProperty.Value; }
            set { _talkTextProperty.Value = value; }
        }

        /// <summary>話者の名前</summary>
        public string CharaName
        {
            get { return _charaNameLabel == null ? string.Empty : _charaNameLabel.text; }
            set { if (_charaNameLabel != null) _charaNameLabel.text = value; }
        }

        /// <summary>テキストの変更通知</summary>
        public IObservable<string> OnChangeTalkTextObservable { get { return _talkTextProperty; } }

        protected override void DelivedSetupOnStart()
        {
            CurrentState = STATE.WAIT;
        }
    }
}
