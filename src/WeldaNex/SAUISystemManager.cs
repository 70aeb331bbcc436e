// The game's own framework (WeldaNex): the screen-change manager; takes screen change requests and swaps screens through the root content manager, opening the boot screen first.
using System.Collections;
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// 画面（スクリーン）遷移のマネージャ。
	/// setScreenChangeで受けた要求を、ルートのコンテントマネージャが暇になったらSwapPageで実行する。
	/// 起動時はBootSceneNameのスクリーンを開く
	/// </summary>
	public abstract class SAUISystemManager : SAManagerBase<SAUISystemManager>
	{
		/// <summary>
		/// スクリーン遷移の要求
		/// </summary>
		class ScreenRequest
		{
			/// <summary>
			/// The resource ID of the screen to open; it is never empty, because Request rejects an
			/// empty ID.
			/// </summary>
			public string ResID;
			public string SubTarget;
			public SAUIContentBase.SenderBase Sender;
		}

		/// <summary>
		/// Static, so a request made before the manager exists or while it is busy is kept until
		/// Update can run it; only one request is held at a time.
		/// </summary>
		static ScreenRequest _request;

		/// <summary>
		/// True from Execute until the root content manager reports idle again, and while it is set
		/// Update starts no other request.
		/// </summary>
		bool _isExecuting;

		SAUIContentManager _stackManager;

		/// <summary>起動時に開くスクリーンのリソースID</summary>
		public string BootSceneName { get; set; }

		/// <summary>現在のスクリーンのリソースID</summary>
		public string CurrentSceneName { get; private set; }

		/// <summary>
		/// スクリーンを積むルートのコンテントマネージャ（同じオブジェクト、なければシーンから探す）
		/// </summary>
		public SAUIContentManager CacheStackManager
		{
			get
			{
				if (_stackManager == null)
				{
					// Prefers a content manager on this same object and only then searches the
					// scene; whichever is found is cached.
					_stackManager = GetComponent<SAUIContentManager>();
					if (_stackManager == null)
					{
						_stackManager = FindObjectOfType<SAUIContentManager>();
					}
				}
				return _stackManager;
			}
		}

		/// <summary>
		/// スクリーン遷移の要求があるか、実行中ならtrue
		/// </summary>
		public static bool IsExecOpenReqest
		{
			get
			{
				// A pending request counts even when no manager instance exists yet.
				if (_request != null)
				{
					return true;
				}
				var inst = Instance;
				return inst != null && inst._isExecuting;
			}
		}

		#region 遷移要求
		public static void setScreenChange(string resID)
		{
			Request(resID, string.Empty, null, false);
		}

		public static void setScreenChange(string resID, bool isForce)
		{
			Request(resID, string.Empty, null, isForce);
		}

		public static void setScreenChange(string resID, SAUIContentBase.SenderBase sender, bool isForce = false)
		{
			Request(resID, string.Empty, sender, isForce);
		}

		/// <summary>
		/// スクリーンを切り替える
		/// </summary>
		/// <param name="resID">スクリーンのリソースID</param>
		/// <param name="subTarget">スクリーン内で最初に開くページのリソースID（空ならスクリーンの既定）</param>
		/// <param name="sender">スクリーン（とその最初のページ）に渡すオブジェクト</param>
		/// <param name="isForce">先に出ている要求を置き換える</param>
		public static void setScreenChange(string resID, string subTarget, SAUIContentBase.SenderBase sender = null, bool isForce = false)
		{
			Request(resID, subTarget, sender, isForce);
		}

		static void Request(string resID, string subTarget, SAUIContentBase.SenderBase sender, bool isForce)
		{
			if (string.IsNullOrEmpty(resID))
			{
				SADebug.LogError("setScreenChange: リソースIDが空です");
				return;
			}
			// Without isForce, a second request is dropped while the first one waits, so the
			// earliest request wins; isForce overwrites the pending one. A swap already running
			// does not block this check, because only Update waits for it.
			if (_request != null && !isForce)
			{
				SADebug.LogWarning("setScreenChange: 遷移要求中のため無視します resID=" + resID + " (要求中=" + _request.ResID + ")");
				return;
			}
			// A null sub-target is stored as an empty string, so the screen falls back to its
			// default page.
			_request = new ScreenRequest { ResID = resID, SubTarget = subTarget ?? string.Empty, Sender = sender };
		}
		#endregion

		/// <summary>
		/// スクリーンが切り替わる際（遷移先の名前）
		/// </summary>
		protected virtual void OnScreenChageExecute(string screenName)
		{
		}

		/// <summary>
		/// Polls every frame until BootSceneName is set, then opens that screen unless some request
		/// was already made, which takes precedence over the boot screen.
		/// </summary>
		protected virtual IEnumerator Start()
		{
			// 起動スクリーンの指定を待って開く
			while (string.IsNullOrEmpty(BootSceneName))
			{
				yield return null;
			}
			if (_request == null)
			{
				setScreenChange(BootSceneName);
			}
		}

		protected virtual void Update()
		{
			if (_isExecuting)
			{
				// A missing content manager also ends the executing state, so Update cannot wait
				// forever.
				if (CacheStackManager == null || CacheStackManager.IsStateIdle)
				{
					_isExecuting = false;
				}
				return;
			}
			if (_request == null)
			{
				return;
			}
			var manager = CacheStackManager;
			// The request stays pending until the root content manager is idle, so screens are not
			// swapped while another transition is still running.
			if (manager == null || !manager.IsStateIdle)
			{
				return;
			}
			// The request is cleared before Execute runs, so a setScreenChange made during the
			// swap is held as a new request instead of being ignored.
			var request = _request;
			_request = null;
			Execute(manager, request);
		}

		void Execute(SAUIContentManager manager, ScreenRequest request)
		{
			SADebug.Log("スクリーン遷移 : " + request.ResID + (string.IsNullOrEmpty(request.SubTarget) ? string.Empty : " / " + request.SubTarget));
			_isExecuting = true;
			// The hook runs before CurrentSceneName changes, so an override still sees the
			// previous screen there.
			OnScreenChageExecute(request.ResID);
			CurrentSceneName = request.ResID;
			var kpi = SAManagerBase<SAKpiManagerBase>.Instance;
			if (kpi != null)
			{
				kpi.TrackingUiScreen(request.ResID);
			}
			// The swap itself happens inside the content manager, and Update keeps _isExecuting
			// set until that manager is idle again.
			manager.SwapPage(request.ResID, request.SubTarget, request.Sender, 0);
		}

		protected override void OnDestroy()
		{
			// Clears the static request so it does not outlive this manager and get run by the
			// next instance.
			_request = null;
			base.OnDestroy();
		}
	}
}
