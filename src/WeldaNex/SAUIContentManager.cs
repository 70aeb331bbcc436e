/*
 * Drives page transitions, keeping one current page, a stack of hidden pages that can be resumed,
 * and a list of pages being closed. An open or swap records the request in _newPageInstanceInfo
 * and asks SAResourceManager for the prefab, which CallBackPageLoaded stores. It then starts
 * stateShowWait, which can fill a fader, then closes queued pages, instantiates and shows the new
 * page, unfills the fader and marks the manager IDLE_SHOW. Update deletes closed pages once they
 * reach DESTROY, which is what lets StackCloseWait finish. While a request is pending or the
 * current page is busy, isPageChangeEnable turns away every new open, back, swap or close.
 */
using UnityEngine;
using WeldaNex.Extensions;
using System.Linq;

using System.Collections;
using System.Collections.Generic;


namespace WeldaNex
{
    /// <summary>
    /// 子クラスでSAUIContentManagerTを継承中です
    /// </summary>
    [DisallowMultipleComponent]
    public abstract class SAUIContentManager : SACustomBehaviour
    {
        #region Enum
        /// <summary>
        /// ステート
        /// </summary>
        enum STATE_ID
        {
            EMPTY,//空
            CHANGE_CALLED,//ページ切替要請があった直後
            IDLE_SHOW,//ページ切り替えが行われて、アクティブな管理であること
        }
        #endregion
        #region Member Class
        [System.Serializable]
        protected class PageInstanceInfo
        {
            /// <summary>
            /// Snapshot of one open request; LAYER is the GetPanelOffset value taken when the
            /// request is made, after the stack has been updated.
            /// </summary>
            public PageInstanceInfo(string res, string subTarget, int layer, SAUIContentBase.SenderBase sender)
            {
                RES_ID = res;
                SUB_TARGET = subTarget;
                LAYER = layer;
                SENDEROBJECT = sender;
            }
            public string RES_ID { get; private set; }
            public string SUB_TARGET { get; private set; }
            public int LAYER { get; private set; }
            public SAUIContentBase.SenderBase SENDEROBJECT { get; private set; }

        }
        #endregion
        #region Public Properties
        /// <summary>
        /// コンテントマネージャが暇かどうか？
        /// </summary>
        public virtual bool IsStateIdle
        {
            get
            {
                // CHANGE_CALLED lasts from a successful open, back, swap or close until
                // OnCompletePageChange.
                return (_state == STATE_ID.EMPTY || _state == STATE_ID.IDLE_SHOW);
            }
        }
        /// <summary>
        /// PageOpen PageChangeの呼び出し総数を取得
        /// </summary>
        public int getPageCount { get { return _pageCount; } }
        /// <summary>
        /// ページプレハブの親ノード
        /// ページはすべてここにinstanceされる
        /// </summary>
        public Transform TransParent { get { return _transParent; } }
        /// <summary>
        /// スタックに積まれた枚数をもとに現在表示を行うコンテンツの深さを算出します
        /// </summary>
        public virtual int GetPanelOffset { get { return (_stackPageList.Count + _panelOffsetFactor) * 1000; } }
        /// <summary>
        /// デフォルトローダー
        /// </summary>
        protected SAResourceLoadHelper Loader { get { return _loader; } }
        /// <summary>
        /// デフォルトスタック
        /// </summary>
        public SAStackHelper Stack { get { return _stack; } }
        /// <summary>
        /// 現在のコンテンツを取得
        /// </summary>
        protected SAUIContentBase CurrentPage { get { return _currentPage; } }

        #endregion
        #region Serialized Fileds
        /// <summary>
        /// Parent for instantiated pages; it falls back to this object's transform in Start, and
        /// SetTransRoot can replace it for later pages.
        /// </summary>
        [SerializeField]
        Transform _transParent;

        [SerializeField]
        [Disable]
        STATE_ID _state;

        [SerializeField]
        [Disable]
        int _pageCount;

        /// <summary>
        /// Null between a request and the instantiation in CurrentInstanceWait, and after
        /// ClosePageMain runs with an empty stack.
        /// </summary>
        SAUIContentBase _currentPage;

        /// <summary>
        /// Set by CallBackPageLoaded; CurrentInstanceWait polls until it is non-null and clears it
        /// together with _newPageInstanceInfo.
        /// </summary>
        object _newPageInstancePrefab;
        PageInstanceInfo _newPageInstanceInfo;
        
        /// <summary>
        /// Indexed in registration order through AddFader; GetFader maps a faderID onto this list.
        /// </summary>
        List<SAUIFaderObjectBase> _faderObjects = new List<SAUIFaderObjectBase>();
        #endregion
        #region Data fields
        /// <summary>
        /// Hidden pages in push order; the last entry is the one BackPage resumes, and the first is
        /// the one BackPageAll keeps.
        /// </summary>
        protected List<SAUIContentBase> _stackPageList = new List<SAUIContentBase>();

        /// <summary>
        /// Pages that were sent CloseRequest or are about to be; UpdateBackgroundPageList removes
        /// each one once it reaches DESTROY.
        /// </summary>
        List<SAUIContentBase> _removePageList = new List<SAUIContentBase>();
        
        #endregion
        #region Protected Field
        /// <summary>
        /// Added to the stack count in GetPanelOffset: with factor 1 and two stacked pages, the
        /// next page gets offset (2 + 1) * 1000 = 3000.
        /// </summary>
        [SerializeField]
        int _panelOffsetFactor = 1;

        /// <summary>
        /// リソースローダー
        /// </summary>
        SAResourceLoadHelper _loader = new SAResourceLoadHelper();
        /// <summary>
        /// スタック
        /// </summary>
        SAStackHelper _stack = new SAStackHelper();
        #endregion

        #region Public Method
        /// <summary>
        /// ローカルの初期化処理
        /// </summary>
        protected virtual void Start()
        {
            if (_transParent == null)
            {
                _transParent = CacheTransform;
            }
        }
        /// <summary>
        /// Runs every frame, independent of transitions, so StackCloseWait's wait on
        /// _removePageList can end; without it, a transition that has pages to close never
        /// completes.
        /// </summary>
        protected void Update()
        {
            UpdateBackgroundPageList();
        }

        #region 新規追加
        /// <summary>
        /// いろいろなページオープンの関数
        /// </summary>
        /// <param name="ResIDName">  リソースID コンテンツの場合はフルネームパス</param>
        /// <param name="faderID">  フェーダーが必要な時にフェーダーIDを入れる</param>
        /// <param name="isStack">ページをスタックするかどうか　trueでスタック</param>
        /// <param name="sender">  コンテンツ内で使われる単発イベントの送信先を示すオブジェクト</param>
        /// <returns>trueで切替が完了した</returns>
        public bool PageOpen(string ResIDName)
        {
            // All PageOpen overloads pass an empty subTarget. Without further arguments the page
            // is not stacked and faderID is 0, which uses the first registered fader if there is
            // one.
            return PageOpenMain(ResIDName, false, null, string.Empty, 0);
        }
        public bool PageOpen(string ResIDName, SAUIContentBase.SenderBase sender)
        {
            return PageOpenMain(ResIDName, false, sender, string.Empty, 0);
        }
        public bool PageOpen(string ResIDName, SAUIContentBase.SenderBase sender, bool isStack)
        {
            return PageOpenMain(ResIDName, isStack, sender, string.Empty, 0);
        }
        public bool PageOpen(string ResIDName, SAUIContentBase.SenderBase sender, int faderID)
        {
            return PageOpenMain(ResIDName, false, sender, string.Empty, faderID);

        }
        public bool PageOpen(string ResIDName, int faderID)
        {
            return PageOpenMain(ResIDName, false, null, string.Empty, faderID);
        }
        public bool PageOpen(string ResIDName, bool isStack)
        {
            return PageOpenMain(ResIDName, isStack, null, string.Empty, 0);
        }

        /// <summary>
        /// ページオープン実コード
        /// </summary>
        /// <param name="ResIDName"></param>
        /// <param name="isStack"></param>
        /// <param name="sender"></param>
        /// <param name="subTarget"></param>
        /// <param name="faderID"></param>
        public virtual bool PageOpenMain(string ResIDName, bool isStack, SAUIContentBase.SenderBase sender, string subTarget, int faderID)
        {

            if (!isPageChangeEnable())
            {
                OutLogError("PageOpenに失敗  page=" + ResIDName);
                return false;
            }

            _state = STATE_ID.CHANGE_CALLED;
            OutLog("ページ切替を開始:PageOpen  page=" + ResIDName);

            if (_currentPage != null)
            {
                // Stacking keeps the old page alive and hides it; otherwise the old page and every
                // stacked page are queued for closing, and the stack is emptied.
                if (isStack)
                {//ページスタックすると登録する
                    _stackPageList.Add(_currentPage);
                    _currentPage.HideRequest();
                }
                else
                {
                    //積んでるの含めて、REMOVEページリストに積む
                    _removePageList.Add(_currentPage);
                    foreach (var sPage in _stackPageList)
                    {
                        _removePageList.Add(sPage);
                    }
                    _stackPageList = new List<SAUIContentBase>();
                }
            }

            // OnPageOpenStart runs while CurrentPage still returns the outgoing page.
            OnPageOpenStart(ResIDName, sender, subTarget);

            _currentPage = null;
            // Read after the stack update, so the offset counts the page just pushed. With current
            // page A, PageOpen(B, true) and factor 1, B gets (1 + 1) * 1000 = 2000, while a
            // non-stacked open gives 1000.
            _newPageInstanceInfo = new PageInstanceInfo(ResIDName, subTarget, GetPanelOffset, sender);

            SAResourceManager.GetObject(ResIDName, typeof(GameObject), CallBackPageLoaded);

            // isStack is passed as faderSkip: a stacked open skips only the fill-and-wait at the
            // start, and the rest of the fader branch still runs.
            StartCoroutine(stateShowWait(faderID, isStack));
            return true;
        }


        /// <summary>
        /// 一個前のページに戻る
        /// </summary>
        public void BackPage()
        {
            BackPageMain(false);
        }

        /// <summary>
        /// スタックされたすべてのページを開放しホームに戻る
        /// </summary>
        public void BackPageAll()
        {
            BackPageMain(true);
        }

        /// <summary>
        /// ページ戻し実行コード
        /// </summary>
        /// <param name="backAll"></param>
        protected virtual bool BackPageMain(bool backAll)
        {
            if (!isPageChangeEnable())
            {
                OutLogError("BackPageに失敗 ページ切り替えが出来ない状態で、BackPage/BackPageAllがコールされました");
                return false;
            }
            // Going back needs something to return to; with an empty stack the call fails and
            // nothing changes.
            if (_stackPageList.Count == 0)
            {
                OutLogError("BackPageに失敗 スタックされているページがありません");
                return false;
            }
            _state = STATE_ID.CHANGE_CALLED;
            OutLog("ページ切替を開始:BackPage backAll=" + backAll);

            if (_currentPage != null)
            {
                _removePageList.Add(_currentPage);
            }

            // Example: stack [A, B] with current C. BackPageAll queues C and B for closing and
            // makes A current; BackPage queues C and makes B current, leaving [A].
            if (backAll)
            {
                //すべて開放しますよ
                //スタックされた最初のページを現在のページにして
                //それ以外のスタックページとカレントページは開放
                _currentPage = _stackPageList.First();
                _stackPageList.Remove(_currentPage);

                //他のスタックはすべて開放
                foreach (var sPage in _stackPageList)
                {
                    _removePageList.Add(sPage);
                }
                _stackPageList = new List<SAUIContentBase>();
            }
            else
            {
                _currentPage = _stackPageList.Last();
                //カレントからスタックを外す
                _stackPageList.Remove(_currentPage);
            }

            if (_currentPage)
            {
                // The revived page is waiting in IDLE_HIDE; ResumeRequest lets its state machine
                // run the resume step and return to IDLE.
                _currentPage.ResumeRequest();
                OutLog("ページ切替を開始:BackPage 現在のページ=" + _currentPage.name + ", state=" + _state);
            }

            // -1 selects no fader. CurrentInstanceWait returns at once because no request is
            // pending, so only the closing and the revived page's busy wait remain.
            StartCoroutine(stateShowWait(-1));
            return true;
        }


        /// <summary>
        /// スワップする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ResIDName"></param>
        public void SwapPage(string ResIDName, SAUIContentBase.SenderBase sender)
        {

            // Shorthand with an empty subTarget and faderID 0.
            SwapPage(ResIDName,string.Empty, sender);
        }
        /// <summary>
        /// 新しいページを呼び出し、登録されているフェーダーの枚数と同じ数のスタックされているコンテンツをすべて開放しスワップする
        /// </summary>
        public void SwapPage(string ResIDName, string subTarget = "", SAUIContentBase.SenderBase sender = null , int faderID = 0)
        {

            if (!isPageChangeEnable())
            {
                OutLogError("SwapPageに失敗");
                return;
            }

            _state = STATE_ID.CHANGE_CALLED;
            OutLog("ページ切替を開始:SwapPage ResId=" + ResIDName);

            //Removeするに入れる
            if (_currentPage != null)
            {
                // Only the current page is queued for closing; stacked pages stay, and the new
                // page's offset is computed from the unchanged stack.
                _removePageList.Add(_currentPage);
            }
            OnPageOpenStart(ResIDName, sender, subTarget);

            _currentPage = null;
            _newPageInstanceInfo = new PageInstanceInfo(ResIDName, subTarget, GetPanelOffset, sender);

            SAResourceManager.GetObject(ResIDName, typeof(GameObject), CallBackPageLoaded);

            StartCoroutine(stateShowWait(faderID));
        }

        /// <summary>
        /// ページを開くことを通知する
        /// （派生クラスで使われる予定）
        /// </summary>
        /// <param name="pageName"></param>
        protected abstract void OnPageOpenStart(string resID, SAUIContentBase.SenderBase Sender, string subTarget);




        /// <summary>
        /// ページを閉じて、すべてのスタックを解放
        /// </summary>
        public void ClosePage()
        {
            ClosePageMain();
        }

        /// <summary>
        /// ページ閉じ実コード
        /// </summary>
        protected virtual bool ClosePageMain()
        {
            if (!isPageChangeEnable())
            {
                OutLogError("BackPageに失敗 ページ切り替えが出来ない状態で、BackPage/BackPageAllがコールされました");
                return false;
            }

            // With stacked pages, closing means going back one page; BackPage re-runs the same
            // checks, which pass here.
            if (_stackPageList.Count > 0)
            {
                //スタックがあるなら戻す
                BackPage();
                return true;
            }


            _state = STATE_ID.CHANGE_CALLED;
            OutLog("ページ切替を開始:ClosePageMain");

            if (_currentPage != null)
            {
                _removePageList.Add(_currentPage);

            }
            // With no stack the manager ends up with no current page; the transition still
            // completes and leaves the state IDLE_SHOW.
            _currentPage = null;


            StartCoroutine(stateShowWait(-1));
            return true;
        }

        /// <summary>
        /// ページ切替できる状態か？
        /// （これがFalseの時にページを開こうとしても無効）
        /// </summary>
        /// <returns></returns>
        bool isPageChangeEnable()
        {
            // A non-null request means a load or instantiation is still in flight;
            // CurrentInstanceWait clears it when done.
            if (_newPageInstanceInfo != null)
            {
                OutLogError("PageChangeに失敗: reason=_newPageInstanceInfoが存在する為 RES_ID=" + _newPageInstanceInfo.RES_ID + ", subTarget=" + _newPageInstanceInfo.SUB_TARGET+ ", layer=" + _newPageInstanceInfo.LAYER);
                return false;
            }
            if (_currentPage != null && _currentPage.IsBusy)
            {
                OutLogError("PageChangeに失敗: reason=ページ表示待ち中の為 " + (_newPageInstanceInfo != null ? _newPageInstanceInfo.RES_ID : string.Empty));
                return false;
            }
            return true;
        }
        #endregion
        


        #endregion
        #region LocalMethod
        void CallBackPageLoaded(string resIdName, object newObj)
        {

            // resIdName is not checked; whatever object arrives is taken as the prefab for the
            // pending request.
            _newPageInstancePrefab = newObj;
        }
        protected GameObject CreatePage(object prefabObject)
        {

            // A prefab that is not a GameObject is passed on as null through the as cast.
            var result = CreateWork(prefabObject as GameObject, _transParent);

            if (result == null)
            {
                OutLogError("インスタンス化に失敗");
                return null;
            }

            // Cuts the name at "(Clone)", e.g. "ShopTop(Clone)" becomes "ShopTop", so
            // IsCurrent(string) compares against plain names.
            result.name = result.name.Substring(0, result.name.IndexOf("(Clone)"));
            return result;
        }
        /// <summary>
        /// 表示状態への移行状態を管理する
        /// </summary>
        protected virtual IEnumerator stateShowWait(int faderID, bool faderSkip = false)
        {
            var fader = GetFader(faderID);

            // With a fader the order is fill and wait, close queued pages, instantiate, wait for
            // show, then unfill and wait. Without one, the new page is instantiated before the old
            // ones are closed.
            if (!faderSkip && fader)
            {
                fader.setFaderModeFill(true);

                //カーテンが閉まるのを待つ
                while (!fader.isIdle())
                {
                    // Waits until the fader reports idle again; setFaderModeFill has just marked
                    // it not idle.
                    yield return 0;
                }
            }
            // フェーダーがない場合は見切り発車OK
            if(fader != null)
            {
                //スタックされているコンテンツをクローズ
                yield return StartCoroutine(StackCloseWait());

                //カレントインスタンスが完了
                yield return StartCoroutine(CurrentInstanceWait());

                //カレントページインスタンスが表示し終わるのを待つ
                yield return StartCoroutine(CurrentShowWait());

                fader.setFaderModeFill(false);

                //カーテンが開くのを待つ
                while (!fader.isIdle())
                {
                    yield return 0;
                }
            }
            else
            {
                //カレントインスタンスが完了
                yield return StartCoroutine(CurrentInstanceWait());

                //スタックされているコンテンツをクローズ
                yield return StartCoroutine(StackCloseWait());

                //カレントページインスタンスが表示し終わるのを待つ
                yield return StartCoroutine(CurrentShowWait());
            }



            // Reached only after the new or resumed page has stopped being busy.
            OnCompletePageChange();

        }
        protected virtual void OnCompletePageChange()
        {
            OutLog("ページ切替が完了しました " + (_newPageInstanceInfo != null ? _newPageInstanceInfo.RES_ID : string.Empty));
            // _pageCount counts completed transitions of any kind, including back and close.
            _state = STATE_ID.IDLE_SHOW;
            _pageCount++;
        }

        #region Page
        /// <summary>
        /// 現在のコンテンツをインスタンス化する
        /// </summary>
        /// <returns></returns>
        IEnumerator CurrentInstanceWait()
        {
            // Back and close set the current page themselves and leave the pending info null, so
            // nothing is instantiated for them.
            if (_currentPage != null || _newPageInstanceInfo == null)
            {
                yield break;
            }

            while (_newPageInstancePrefab == null)
            {
                yield return 0;
            }

            var inst = CreatePage(_newPageInstancePrefab);

            // A failed instantiation clears the pending request, so later page changes are
            // accepted again; the transition then completes with no current page.
            if (inst == null) { _newPageInstanceInfo = null; _newPageInstancePrefab = null; yield break; }

            // If the prefab has no SAUIContentBase, _currentPage stays null, and the pending
            // request is still cleared below.
            _currentPage = inst.GetComponent<SAUIContentBase>();
            if (_currentPage != null)
            {



                // Layer and sender are handed over before the page's init completes, so INIT_END
                // rebases its depth with this layer.
                _currentPage.setPageInfo(this, _newPageInstanceInfo.LAYER, _newPageInstanceInfo.SUB_TARGET, _newPageInstanceInfo.SENDEROBJECT);

                while (!_currentPage.IsInitComplete)
                {
                    yield return 0;
                }

                // Show is requested only after init completes; CurrentShowWait then waits for the
                // page to reach IDLE.
                _currentPage.ShowRequest();
            }

            _newPageInstanceInfo = null;
            _newPageInstancePrefab = null;
        }
        /// <summary>
        /// 現在のコンテンツの表示が終わるのを待つ
        /// </summary>
        /// <returns></returns>
        IEnumerator CurrentShowWait()
        {
            //注視先ページが終わるのを待つ
            while (_currentPage != null && _currentPage.IsBusy)
            {
                yield return 0;
            }
        }
        /// <summary>
        /// スタックされるコンテンツをクローズしてページを削除する
        /// </summary>
        /// <returns></returns>
        IEnumerator StackCloseWait()
        {
            // バックグラウンドから削除
            // クローズリクエスト投げて
            foreach (var work in _removePageList)
            {
                // Stacked pages waiting in IDLE_HIDE leave that wait on close without resuming, so
                // they go straight to CloseUI.
                work.CloseRequest();
            }

            //バックグラウンドが空になるのを待つ
            while (_removePageList.Count != 0) yield return 0;

        }
        /// <summary>
        /// バックグラウントからDeleteWaitの表記がある物を排除する
        /// </summary>
        void UpdateBackgroundPageList()
        {
            if (_removePageList.Count > 0)
            {
                //配置換えします
                List<SAUIContentBase> removeList = new List<SAUIContentBase>();


                foreach (var page in _removePageList)
                {
                    // Pages still closing are kept for a later frame. Deletions are collected
                    // first so the list is not changed while it is being enumerated.
                    if (!page.IsDeleteWait)
                    {
                        continue;
                    }
                    page.DeleteRequest();
                    removeList.Add(page);
                }

                foreach (var rr in removeList)
                {
                    _removePageList.Remove(rr);
                }


            }
        }

        #endregion
        /// <summary>
        /// Transformの親ノードです
        /// </summary>
        /// <param name="trs"></param>
        public void SetTransRoot(Transform trs)
        {
            _transParent = trs;
        }

        /// <summary>
        /// -1 and any index past the registered faders give null, which selects the no-fader path
        /// in stateShowWait. With two faders, 1 is the second and 2 gives null; a destroyed fader
        /// also gives null through Unity's == check.
        /// </summary>
        SAUIFaderObjectBase GetFader(int index)
        {
            if (_faderObjects == null) return null;
            if (index < 0) return null;
            if (_faderObjects.Count <= index) return null;

            if (_faderObjects[index] == null) return null;


            return _faderObjects[index];
        }
        public void AddFader(SAUIFaderObjectBase fader)
        {
            _faderObjects.Add(fader);
        }
        #region コンテンツ制御用メソッド
        /// <summary>
        /// 対象のコンテンツがカレントコンテンツかどうか
        /// </summary>
        /// <param name="cont"></param>
        /// <returns></returns>
        public bool IsCurrent(SAUIContentBase cont)
        {
            return _currentPage == cont;
        }
        /// <summary>
        /// 現在のコンテンツと対象の名前が同じならtrue
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsCurrent(params string[] name)
        {
            // Compares GameObject names; an empty name list or no current page gives false.
            if (_currentPage != null)
            {
                foreach (var n in name)
                {
                    if (_currentPage.name == n)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
        #region Loader
        /// <summary>
        /// 指定したパスのアセットをロード開始
        /// 
        /// </summary>
        public void LoadRequest(string ResID)
        {
            // Loader calls forward to this manager's own SAResourceLoadHelper, separate from the
            // SAResourceManager used for pages.
            _loader.Request(ResID);
        }
        public void LoadRequest<T>(string ResID) where T : class
        {
            _loader.Request<T>(ResID);
        }
        /// <summary>
        /// <para>リクエストしたらロードをスタートする</para>
        /// <para>アセットローダー側の正式な読み込みが完了している場合にGETできる</para>
        /// </summary>
        public T GetResource<T>(string ResID) where T : class
        {
            return _loader.Get<T>(ResID);
        }
        /// <summary>
        /// ロードが終わっている場合はこのflgがたちます
        /// </summary>
        public bool IsLoadEnd
        {
            get { return _loader.IsLoadEnd; }
        }
        #endregion
        #endregion
        #region LOG
        /// <summary>
        /// Informational logging is a no-op; only errors reach SADebug.
        /// </summary>
        void OutLog(string log)
        {
        }
        void OutLogError(string log)
        {
            SADebug.LogError(log);
        }
        #endregion
    }
}
