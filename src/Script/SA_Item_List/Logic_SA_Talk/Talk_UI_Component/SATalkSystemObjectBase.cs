// The game's own framework (WeldaNex): the base of the talk system's parts (background, characters, text field): a playing/waiting state and the animations it can cut short.
namespace WeldaNex
{
    using System;
    using UniRx;

    /// <summary>
    /// トークシステムの部品（背景、キャラクター、テキスト欄）の基底。
    /// 再生中/待機の状態と、スキップ時に打ち切る演出（CompositeDisposable）を持つ
    /// </summary>
    public abstract class SATalkSystemObjectBase : SACustomBehaviour
    {
        /// <summary>部品の状態</summary>
        public enum STATE
        {
            /// <summary>準備中</summary>
            NONE,
            /// <summary>演出を再生中</summary>
            PLAYING,
            /// <summary>次の指示待ち</summary>
            WAIT,
        }

        CompositeDisposable _compositeDisposable = new CompositeDisposable();

        /// <summary>現在の状態</summary>
        public STATE CurrentState { get; protected set; }

        /// <summary>演出を再生中か</summary>
        public bool IsPlaying { get { return CurrentState == STATE.PLAYING; } }

        /// <summary>打ち切り可能な演出の置き場</summary>
        protected CompositeDisposable CompositeDisposable { get { return _compositeDisposable; } }

        protected virtual void Start()
        {
            DelivedSetupOnStart();
        }

        /// <summary>
        /// 派生クラスの初期化（Startで呼ばれる）
        /// </summary>
        protected virtual void DelivedSetupOnStart()
        {
        }

        /// <summary>
        /// 再生中の演出を打ち切り、最終状態を即時に反映する
        /// </summary>
        public void Skip()
        {
            ReGenerateCompositeDisposable();
        }

        /// <summary>
        /// 演出を破棄して置き場を作り直す。再生中だったならExecuteDisposeで最終状態にして待機に戻す
        /// </summary>
        protected void ReGenerateCompositeDisposable()
        {
            var wasPlaying = CurrentState == STATE.PLAYING;
            _compositeDisposable.Dispose();
            _compositeDisposable = new CompositeDisposable();
            if (wasPlaying)
            {
                ExecuteDispose();
                CurrentState = STATE.WAIT;
            }
        }

        /// <summary>
        /// 演出が打ち切られた時に、最終状態を即時に反映する
        /// </summary>
        protected abstract void ExecuteDispose();

        protected override void OnDestroySafety()
        {
            _compositeDisposable.Dispose();
        }
    }
}
