/*
 * Base for a page managed by SAUIContentManager, which calls setPageInfo on it, after which the
 * inherited state machine drives it. Start hooks the inherited State and Busy streams.
 * UIInit_LibSealed runs when the state becomes INIT, and at INIT_END the panel depth is rebased
 * before UIInitEnd_LibSealed runs. The busy flag gates touches through IsTouchEnable and also
 * toggles the optional touch-protection panel. The button helpers act on every UIButton below this
 * object, inactive ones included.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using WeldaNex.Extensions;

namespace WeldaNex
{
    /// <summary>
    /// レイヤーベース型、コンテンツ基底クラス
    /// </summary>
    [RequireComponent(typeof(UIPanel))]
	public abstract class SAUIContentBase: SAUIObjectBase 
{

		#region Public Properties
		/// <summary>
		/// タッチ可能かどうかを取得
		/// </summary>
		public bool IsTouchEnable { get {return !IsBusy;}}
		#endregion

		#region Protected Serialized Fields
		/// <summary>
		/// 表示オフセット基本値（コンテンツはStack数に応じて調整される）
		/// </summary>
		int _panelDepthOffset = 0;
		/// <summary>
		/// 単発イベントの呼び出し元オブジェクト
		/// </summary>
		SenderBase _senderObject;
		/// <summary>
		/// タップ時の透明パネル
		/// </summary>
		protected GameObject _protectionColliderObject;
		#endregion

		#region Public Method	
		/// <summary>
		/// 送られてきたオブジェクトを取得
		/// Senderクラスを継承していることが前提
		/// </summary>
		/// <returns>送られてきたオブジェクト</returns>
		protected virtual T GetSenderObject<T>()
		{
			// The cast goes through object, so T must be a type the stored sender really is; a
			// mismatched reference type throws InvalidCastException.
			return (T)(object)_senderObject;
		}

        /// <summary>
        /// パレット・イベントのコンテンツ内ステート監視（呼ばれたらいじるな絶対）
        /// </summary>
        protected override void Start()
        {
            // This handler is registered before base.Start starts the state machine, so it sees
            // the INIT and INIT_END values the machine sets. UIInit_LibSealed therefore runs as
            // soon as the state becomes INIT, ahead of the UIInit coroutine.
            State.Subscribe(prm =>
            {
                switch (prm)
                {
                    case STATE.INIT:
                        UIInit_LibSealed();
                        break;

                    case STATE.INIT_END:
                        // Depth is rebased before IsInitComplete turns true, so the manager's wait
                        // for init already sees the final depth.
                        UpdatePanelDepth();
                        UIInitEnd_LibSealed();
                        break;

                }

                // busy更新
                UpdateBusyValue();
            });
            Busy.Subscribe(b =>
                {
                    // Null until CreateTouchProtectionPanel or a subclass sets it; until then busy
                    // changes toggle nothing.
                    if (_protectionColliderObject)
                    {
                        _protectionColliderObject.SetActive(b);
                    }
                });
            base.Start();
        }
        /// <summary>
        /// コンテンツ用の初期化関数（ここでボタン追加してね）
        /// </summary>
        protected abstract void UIInit_LibSealed();
		#endregion

		#region Local Method
        /// <summary>
        /// パレット・イベントのUpdate
        /// </summary>
        void Update()
        {
            UIUpdate();
        }


		#endregion

		#region Callbacks and other functions triggered by unity
        /// <summary>
        /// The manager calls this on the page. layer becomes the offset added in UpdatePanelDepth,
        /// and sender is what GetSenderObject returns.
        /// </summary>
        public void setPageInfo(SAUIContentManager manager, int layer, string subTarget, SenderBase sender)
        {
            ContentRoot = manager;
            setPageTarget(subTarget);
            _panelDepthOffset = layer;
            _senderObject = sender;
        }

        public virtual void setPageTarget(string target)
        {

        }



        /// <summary>
        /// ページを破棄する
        /// </summary>
        public override void DeleteRequest()
        {
            //デリートリクエストを受けたときに、UIOnDeleteをコール
            UIOnDelete();
            // UIOnDelete runs before Destroy is queued; Unity carries out the destruction at the
            // end of the current frame.
            Destroy(gameObject);

        }


        /// <summary>
        /// オブジェクトの初期化（初期化完了時にコール
        /// </summary>
        protected virtual void UIInitEnd_LibSealed()
        {

        }

		/// <summary>
		/// 一括でボタン有効無効、名前が指定されている場合はその名前のボタンが対象
		/// </summary>
		/// <param name="flag">有効ならばtrue、無効ならばfalse</param>
		/// <param name="names">ボタンの名称</param>
		protected virtual void setButtonActive(bool flag, params string[] names)
		{

			var btList = GetComponentsInChildren<UIButton>(true);

			// Null or empty names targets every button; otherwise each name is matched against
			// GameObject names, e.g. setButtonActive(false, "Ok", "Back") disables only buttons
			// named Ok or Back.
			if (names == null || names.Length == 0)
			{
				btList.ForEach(btn =>
				{
					btn.isEnabled = flag;
				});
			}
			else
			{
				names.ForEach(name =>
				{
					btList.Where(btn => btn.name == name)
					.ForEach(btn =>
					{
						btn.isEnabled = flag;
					});
				});
			}

		}

		/// <summary>
		/// 該当する名称のボタンを有効無効にします
		/// </summary>
		/// <param name="name">コンテンツ内のボタンの名称</param>
		/// <param name="flag">有効or無効</param>
		protected virtual void setButtonActive(string name, bool flag)
		{
			var bt = GetComponentsInChildren<UIButton>(true);
			bt
				.Where(btn => btn.name == name)
				.ForEach(btn =>
				{
					btn.isEnabled = flag;
				});
		}

		/// <summary>
		/// コンテンツボタン基底クラスへのコールバック
		/// （このクラスの中にも同一関数作成できるため、この関数がavailableかは保証できないので注意
		/// </summary>
		protected virtual void ButtonClickedBase()
		{

		}
		/// <summary>
		/// オブジェクトを使ったコールバック（オブジェクトは文字列と関数を渡せる
		/// </summary>
		/// <param name="obj">コールバック先に送るオブジェクト</param>
		public virtual void ButtonCallbackWithObject(object obj)
		{

		}

        /// <summary>
        /// デリゲート自動設定
        /// </summary>
        public void updateButtonDelegate()
        {
            var bt = GetComponentsInChildren<UIButton>(true);

            foreach (var btn in bt)
            {
                // Only buttons without any click handler get the default, so calling this again
                // adds no second delegate.
                if (btn.onClick.Count == 0)
                {
                    btn.onClick.Add(new EventDelegate(this, "ButtonClickedBase"));
                }
            }
        }

        public void UpdatePanelDepth()
        {
            UIPanel[] panelList = GetComponentsInChildren<UIPanel>(true);
            foreach (var pnl in panelList)
            {
                // Keeps the depth within its 1000-wide band and adds the offset: depth 5 with
                // offset 2000 gives 2005, and a later rebase to 3000 gives 3005, not 5005.
                pnl.depth = (pnl.depth % 1000) + _panelDepthOffset;
            }

        }

        /// <summary>
        /// タッチパネルの作成
        /// </summary>
        protected void CreateTouchProtectionPanel()
        {
            if (_protectionColliderObject == null)
            {
                // The new child panel gets depth 999, the top of the band; if this runs before
                // INIT_END, UpdatePanelDepth adds the page offset to it like any other panel.
                var curPanel = NGUITools.AddChild<UIPanel>(this.gameObject);
                curPanel.depth = 999;
                var protectionNode = NGUITools.AddChild<UIWidget>(curPanel.gameObject);

                var col = protectionNode.gameObject.AddComponent<BoxCollider>();

                // A fixed-size collider on a widget under that panel; the created panel object is
                // what the Busy subscription shows and hides.
                col.size = new Vector3(680, 1280, 0);
                _protectionColliderObject = curPanel.gameObject;
                _protectionColliderObject.name = "UITouchProtectionPanel";

            }
        }
		#endregion
		#region Member Class
		/// <summary>
		/// 単発イベントの呼び出し元を示すオブジェクト
		/// （どんなデータが来るか分からないので、それぐらいのことは自分で宣言してねパターン
		/// </summary>
		public class SenderBase { }
		#endregion

    }
}
