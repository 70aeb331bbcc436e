/*
 * Content manager that first loads and shows one persistent frame page before reporting idle, and
 * can place single pages above that frame. PageOpenOverFrame sets _skipOverFrame and always opens
 * stacked, which raises GetPanelOffset by one extra band. After each open and each completed
 * transition, checkPageCountUpdate recomputes _overPageCount, clears the skip flag once the stack
 * has shrunk, and pushes the depth and touch protection to the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex.Extensions;
namespace WeldaNex
{
    public abstract class SAUIOverFrameManager : SAUIContentManager
    {
        #region Enum
        #endregion
        #region Member Class
        #endregion
        #region Public Properties

        /// <summary>
        /// パレットイベントのページ切り替え状態がIDLEかどうか
        /// </summary>
        public override bool IsStateIdle
        {
            get
            {
                // False until OpenOverFrame has shown the frame, whatever the base state.
                if(!_isInit)
                {
                    return _isInit;
                }
                return base.IsStateIdle;
            }
        }
        /// <summary>
        /// オーバーフレームの初期化が完了しているか
        /// </summary>
        public bool IsOverflameInitComplete { get { return _overFrameObject == null ? false : _overFrameObject.IsInitComplete; } }
        #endregion
        #region Serialized Fileds
        SAUIOverFrameBase _overFrameObject = null;

        /// <summary>
        /// Set before PageOpenMain so GetPanelOffset, read inside the base open, already uses the
        /// extra band.
        /// </summary>
        [SerializeField]
        [Disable]
        bool _skipOverFrame;
        /// <summary>
        /// 現在開いているページの数
        /// （単発スワップ呼び出し時は2
        /// </summary>
        [SerializeField]
        [Disable]
        int _overPageCount;

        bool _isInit = false;
        #endregion
        #region Data fields
        #endregion
        #region Protected Field
        /// <summary>
        /// オーバーページのページリソースID（サーバーデータから上書きできます
        /// </summary>
        [SerializeField]
        [PopupResIDUIOverPage("")]
        protected string _overFramePageResourceID = string.Empty;
        #endregion

        #region Public Method
        #endregion

        #region LocalMethod
        protected override void Start()
        {
            // base.Start runs first so _transParent is set before CreatePage parents the frame.
            base.Start();

            StartCoroutine(OpenOverFrame());
        }
        IEnumerator OpenOverFrame()
        {
            Loader.Request(_overFramePageResourceID);

            while (!Loader.IsLoadEnd)
            {
                 yield return 0;
            }
            // The frame is created directly, not as _currentPage or a stack entry, so page opens,
            // backs and closes never queue it for closing.
            GameObject overFramePageOb = CreatePage(Loader.Get<object>(_overFramePageResourceID));

            _overFrameObject = overFramePageOb.GetComponent<SAUIOverFrameBase>();

            if (_overFrameObject == null)
            {
                SADebug.LogError("WeldaNex Error オーバーフレームにSAUIOverFrameBase派生ではないオブジェクトが設定されています RES_ID=" + _overFramePageResourceID);
            }

            while(!_overFrameObject.IsInitComplete)
            {
                yield return 0;
            }
            _overFrameObject.ShowRequest();
            while(_overFrameObject.IsBusy)
            {
                yield return 0;
            }

            // Set only after the frame has shown and stopped being busy.
            _isInit = true;

        }

        #region 単発ページ設定用command

        /// <summary>
        /// 単発ページをオンする
        /// 処理が完了した際にスタックは解放される
        /// </summary>
        /// <param name="ResIDName"></param>
        public bool PageOpenOverFrame(string ResIDName)
        {
            return PageOpenOverFrame(ResIDName, null);
        }

        /// <summary>
        /// 単発ページをオンする
        /// 処理が完了した際にスタックは解放される
        /// </summary>
        /// <param name="ResIDName"></param>
        /// <param name="sender"></param>
        public bool PageOpenOverFrame(string ResIDName, SAUIContentBase.SenderBase sender)
        {
            // With current page P and an empty stack, P is pushed and the new page gets (1 + 2) *
            // 1000 = 3000 instead of (1 + 1) * 1000 = 2000.
            _skipOverFrame = true;
            return PageOpenMain(ResIDName, true, sender, string.Empty,0);
        }
        /// <summary>
        /// 単発ページをオンする
        /// 処理が完了した際にスタックは解放される
        /// </summary>
        /// <param name="ResIDName"></param>
        /// <param name="faderIndex"></param>
        public bool PageOpenOverFrame(string ResIDName, int faderIndex)
        {
            _skipOverFrame = true;
            return PageOpenMain(ResIDName, true, null, string.Empty, faderIndex);
        }
        /// <summary>
        /// 単発ページをオンする
        /// 処理が完了した際にスタックは解放される
        /// </summary>
        /// <param name="ResIDName"></param>
        /// <param name="sender"></param>
        /// <param name="faderIndex"></param>
        public bool PageOpenOverFrame(string ResIDName, SAUIContentBase.SenderBase sender, int faderIndex)
        {
            _skipOverFrame = true;
            return PageOpenMain(ResIDName, true, sender, string.Empty, faderIndex);
        }

        /// <summary>
        /// 現在のコンテンツであるのか総数に応じてオフセット値が変動します
        /// </summary>
        public override int GetPanelOffset { get { return _skipOverFrame ? (_stackPageList.Count + 2) * 1000 : (_stackPageList.Count + 1) * 1000; } }



        public override bool PageOpenMain(string ResIDName, bool isStack, SAUIContentBase.SenderBase sender, string subTarget, int faderID)
        {
            if (!base.PageOpenMain(ResIDName, isStack, sender, subTarget, faderID))
            {
                // A rejected open clears the skip flag so it does not affect the next request.
                _skipOverFrame = false;
                return false;
            }

            // Runs right after the request, with the stack already updated, and again from
            // OnCompletePageChange.
            checkPageCountUpdate();
            return true;
        }

        protected override bool BackPageMain(bool backAll)
        {
            if(!base.BackPageMain(backAll))
            {
                return false;
            }

            return true;
        }

        protected override void OnCompletePageChange()
        {
            base.OnCompletePageChange();
            checkPageCountUpdate();
        }

        void checkPageCountUpdate()
        {
            // Trace: a plain page with an empty stack gives _overPageCount 2, putting the frame at
            // 2000 above the page's 1000. PageOpenOverFrame then pushes that page; with the stack
            // at 1, 2 > 1 + 1 is false, so skip stays on, the frame stays at 2000 below the new
            // page's 3000, and its protection panel is enabled. After BackPage the stack is 0, so
            // 2 > 0 + 1 clears skip and protection, and the count is recomputed on the next call.
            if (!_skipOverFrame)
            {
                //現在のページスタック数に応じて設定を行う
                _overPageCount = _stackPageList.Count + 2;
            }
            else
            {
                //ここでスタックの総数が計算汎数ならスキップを解除します
                if (_overPageCount > _stackPageList.Count + 1)
                {
                    _skipOverFrame = false;
                }
            }

            if (_overFrameObject != null)
            {
                _overFrameObject.setTouchProtection(_skipOverFrame);
                // setPageInfo only stores the root and offset here, since the frame is past
                // INIT_END; setPanelDepth applies the depth.
                _overFrameObject.setPageInfo(this, _overPageCount * 1000, string.Empty, null);
                _overFrameObject.setPanelDepth(_overPageCount * 1000);
            }
        }

        #endregion

        #endregion


    }
}
