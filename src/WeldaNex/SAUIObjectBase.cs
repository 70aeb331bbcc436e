/*
 * State machine for a UI element, run by a coroutine started in Start. It goes through INIT with
 * UIInit, INIT_END, a wait for ShowRequest and SHOW, then IDLE with optional HIDE and RESUME
 * rounds until CloseRequest, then CLOSE and finally DESTROY. Callers only set latched flags
 * through the show, hide, resume and close request methods, and the coroutine polls them once per
 * frame. Every state change recomputes the busy flag that SAUIContentManager waits on, and
 * IsDeleteWait tells the manager when DeleteRequest may be called.
 */
using UnityEngine;
using System.Collections;
using UniRx;

namespace WeldaNex
{
    /// <summary>
    /// 子クラスでSAUIObjectBaseを継承中です
    /// </summary>
    public abstract class SAUIObjectBase : SACustomBehaviour
    {
        #region enum
        /// <summary>
        /// ステートマシンの状態
        /// </summary>
        protected enum STATE
        {
            NONE,
            INIT,
            INIT_END,
            SHOW_TRG_WAIT,
            SHOW,
            IDLE,
            HIDE,
            IDLE_HIDE,
            RESUME,
            CLOSE,
            DESTROY
        }
        #endregion
        #region Properties
        /// <summary>
        /// 初期化が完了しているかどうかを取得
        /// （派生先ターゲットが準備できているかどうかの確認用）
        /// </summary>
        public bool IsInitComplete { get { return _isInitComplete; } }
        /// <summary>
        /// コンテンツマネージャを取得
        /// </summary>
        public SAUIContentManager ContentRoot { get { return _scRoot; } protected set { _scRoot = value; } }

        /// <summary>
        /// ビジーかどうか
        /// </summary>
        public bool IsBusy { get { return _isBusy.Value; } }
        /// <summary>
        /// デリート待ち状態かどうか
        /// </summary>
        public bool IsDeleteWait { get { return _state.Value == STATE.DESTROY; } }
        #endregion
        #region Field
        SAUIContentManager _scRoot = null;

        /// <summary>
        /// ビジー状態
        /// </summary>
        ReactiveProperty<bool> _isBusy = new ReactiveProperty<bool>(true);
        /// <summary>
        /// ステートマシンの状態
        /// </summary>
        ReactiveProperty<STATE> _state = new ReactiveProperty<STATE>(STATE.NONE);

        /// <summary>
        /// Request flags are latched. Show and close are never reset, and hide and resume are reset
        /// together at the end of a resume, so a request made before the coroutine reaches the
        /// matching wait is not lost.
        /// </summary>
        [SerializeField]
        [Disable]
        bool _showRequest = false;
        [SerializeField]
        [Disable]
        bool _hideRequest = false;
        [SerializeField]
        [Disable]
        bool _resumeRequest = false;
        [SerializeField]
        [Disable]
        bool _closeRequest = false;

        /// <summary>
        /// Turns true only after UIInitEnd, so anyone waiting on IsInitComplete sees the INIT_END
        /// handlers as finished.
        /// </summary>
        bool _isInitComplete = false;
        #endregion

        #region Field
        #endregion
        #region Public Method
        /// <summary>
        /// ビジー値の更新
        /// </summary>
        protected void UpdateBusyValue()
        {
            _isBusy.Value = CheckBusyState();
        }
        /// <summary>
        /// ビジー値
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckBusyState()
        {
            // Busy in every state except IDLE, and also in IDLE when a hide or close flag is
            // already set at the moment of recomputation. Recomputation happens on state changes
            // through UpdateBusyValue, not when a flag is set.
            return ((_state.Value != STATE.IDLE) || _hideRequest || _closeRequest) ? true : false;
        }
        protected virtual void Start()
        {
            // ReactiveProperty pushes its current value on subscribe, so busy is computed once
            // right away; the coroutine is started last so every handler sees INIT.
            _state.Subscribe(prm =>
            {
                //コンテンツステートの変更を受け取る
                UpdateBusyValue();
                // Fires on every entry into IDLE, after the first show and after each resume; the
                // bool from OnStateIdle_OtherPageOpenCheck is not used here.
                if (prm == STATE.IDLE)
                {
                    // ステートマシンのIdle時に通知
                    OnStateIdle();
                    //Idle時に他のページ呼び出し要請があるかもしれないので処理を挟みます
                    OnStateIdle_OtherPageOpenCheck();
                }
            });
            _isBusy.Subscribe(b =>
                {

                });
            StartCoroutine(ObserveUIState());
        }
        void Update()
        {
            UIUpdate();
        }

        /// <summary>
        /// 表示要求をコンテントマネージャのステートマシンに受け渡します
        /// </summary>
        public void ShowRequest()
        {
            _showRequest = true;
        }
        /// <summary>
        /// 待機要求をコンテントマネージャのステートマシンに受け渡します
        /// </summary>
        public void HideRequest()
        {
            _hideRequest = true;
        }
        /// <summary>
        /// 再表示要求をコンテントマネージャのステートマシンに受け渡します
        /// </summary>
        public void ResumeRequest()
        {
            _resumeRequest = true;
        }
        /// <summary>
        /// 閉じるが指示をコンテントマネージャのステートマシンに受け渡します
        /// </summary>
        public void CloseRequest()
        {
            _closeRequest = true;
        }

        /// <summary>
        /// 完全開放を要請する
        /// </summary>
        public virtual void DeleteRequest()
        {

        }
        #endregion
        #region Private Method
        /// <summary>
        /// ステートマシン（基本的に触るな 
        /// </summary>
        IEnumerator ObserveUIState()
        {
            //初期化
            _state.Value = STATE.INIT;
            yield return StartCoroutine(UIInit());

            //初期化完了
            _state.Value = STATE.INIT_END;
            UIInitEnd();
            _isInitComplete = true;

            //表示命令を待つ
            _state.Value = STATE.SHOW_TRG_WAIT;
            // Only _showRequest is checked here; a CloseRequest made earlier takes effect after
            // the page has shown and reached IDLE.
            while (!_showRequest)
            {
                yield return 0;
            }

            // 表示
            _state.Value = STATE.SHOW;
            OnShowStart();
            yield return StartCoroutine(ShowUI());
            //待機
            OnShowEnd();
            _state.Value = STATE.IDLE;


            // 閉じ命令が出るまでループ
            while (!_closeRequest)
            {
                // 待機移行命令が出たら待機状態に移行
                if (_hideRequest)
                {
                    // 待機状態に移行
                    _state.Value = STATE.HIDE;
                    OnHideStart();
                    yield return StartCoroutine(HideUI());
                    
                    OnHideEnd();
                    // From IDLE_HIDE, a close skips the resume step entirely and goes on to
                    // CloseUI.
                    _state.Value = STATE.IDLE_HIDE;
                    // 閉じ命令 or 再表示命令が出るまで待つ
                    while (!_resumeRequest && !_closeRequest)
                    {
                        yield return 0;
                    }

                    // 閉じ命令確認
                    if (!_closeRequest)
                    {
                        // 再表示状態に移行
                        _state.Value = STATE.RESUME;
                        OnResumeStart();
                        yield return ResumeUI();                        
                        OnResumeEnd();
                        // フラグをリセット
                        _resumeRequest = false;
                        // Clearing both flags here lets a later HideRequest start another hide
                        // round.
                        _hideRequest = false;
                        _state.Value = STATE.IDLE;



                    }
                }
                else
                {
                    // Otherwise the loop polls once per frame while the page stays in IDLE.
                    yield return 0;
                }
            }

            // 閉じ状態に移行
            _state.Value = STATE.CLOSE;
            OnCloseStart();
            yield return StartCoroutine(CloseUI());
            OnCloseEnd();
            // DESTROY makes IsDeleteWait true; a managing SAUIContentManager then calls
            // DeleteRequest from UpdateBackgroundPageList.
            _state.Value = STATE.DESTROY;
        }
        protected abstract IEnumerator UIInit();
        protected virtual void UIInitEnd() { }
        protected virtual void UIUpdate() { }
        protected virtual void UIOnDelete() { }
        protected virtual IEnumerator ShowUI() { yield return 0; }
        protected virtual IEnumerator HideUI() { yield return 0; }
        protected virtual IEnumerator ResumeUI() { yield return 0; }
        protected virtual IEnumerator CloseUI() { yield return 0; }



        protected virtual void OnShowStart()
        {

        }
        protected virtual void OnShowEnd()
        {

        }
        protected virtual void OnStateIdle()
        {

        }
        protected virtual void OnHideStart()
        {

        }
        protected virtual void OnHideEnd()
        {

        }

        protected virtual void OnResumeStart()
        {

        }
        protected virtual void OnResumeEnd()
        {

        }
        protected virtual void OnCloseStart()
        {

        }
        protected virtual void OnCloseEnd()
        {

        }

        protected virtual bool OnStateIdle_OtherPageOpenCheck()
        {
            return false;
        }
        #endregion
        /// <summary>
        /// Exposed so subclasses can subscribe, as SAUIContentBase does for INIT, INIT_END and busy
        /// changes.
        /// </summary>
        protected UniRx.ReactiveProperty<STATE> State { get { return _state; } }
        protected UniRx.ReactiveProperty<bool> Busy { get { return _isBusy; } }
    }
}
