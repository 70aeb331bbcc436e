// The game's own framework (WeldaNex): the base of the talk's text field: the text of the step, sent out one letter a frame.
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

        ReactiveProperty<string> _talkTextProperty = new ReactiveProperty<string>();

        /// <summary>表示するテキスト（全文）</summary>
        public string TalkText
        {
            get { return _talkTextProperty.Value; }
            set { _talkTextProperty.Value = value; }
        }

        /// <summary>テキストの変更通知</summary>
        public IObservable<string> OnChangeTalkTextObservable { get { return _talkTextProperty; } }

        protected override void DelivedSetupOnStart()
        {
            CurrentState = STATE.WAIT;
        }
    }
}
