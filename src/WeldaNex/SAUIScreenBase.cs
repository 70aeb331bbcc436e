// The game's own framework (WeldaNex): the base of the screens that the system manager changes between; a screen holds its own content manager and opens its first page in it.
using System.Collections;
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// スクリーンの基底。スクリーンは自分のコンテントマネージャを持ち、
	/// 指定されたページ（なければ既定のページ）をそこに開く。閉じる時はそのページを閉じる
	/// </summary>
	public abstract class SAUIScreenBase : SAUIPageBase
	{
		/// <summary>スクリーン内のページを管理するコンテントマネージャ（未設定なら子から探す）</summary>
		[SerializeField]
		SAUIContentManager _pageContentManager;

		/// <summary>ページ指定がない時に開くページのリソースID</summary>
		[SerializeField]
		string _defaultPageResID = string.Empty;

		/// <summary>
		/// Set by setPageTarget before init. When non-empty it takes priority over
		/// _defaultPageResID. Null is stored as empty.
		/// </summary>
		string _pageTarget = string.Empty;

		/// <summary>
		/// スクリーン内のページを管理するコンテントマネージャ
		/// </summary>
		public SAUIContentManager PageContentManager
		{
			get
			{
				if (_pageContentManager == null)
				{
					// Inactive children are included, so a manager under a disabled object is
					// still found. The result is cached once it is non-null.
					_pageContentManager = GetComponentInChildren<SAUIContentManager>(true);
				}
				return _pageContentManager;
			}
		}

		/// <summary>
		/// 最初に開くページ（setScreenChangeのサブターゲット）
		/// </summary>
		public override void setPageTarget(string target)
		{
			_pageTarget = target ?? string.Empty;
		}

		/// <summary>
		/// 初期化：最初のページを開く（ページのボタンはページ自身が結ぶので、その初期化は待たない）
		/// </summary>
		protected override IEnumerator UIInit()
		{
			var manager = PageContentManager;
			var pageResID = string.IsNullOrEmpty(_pageTarget) ? _defaultPageResID : _pageTarget;
			if (manager == null || string.IsNullOrEmpty(pageResID))
			{
				// With no manager or no page ID, the screen opens with no page.
				yield break;
			}
			// マネージャのStartを待つ
			yield return 0;
			manager.PageOpen(pageResID, GetSenderObject<SenderBase>());
		}

		/// <summary>
		/// 閉じる：スクリーン内のページをすべて閉じる
		/// </summary>
		protected override IEnumerator CloseUI()
		{
			var manager = PageContentManager;
			if (manager != null)
			{
				// スタックも含めて、どのページも再開させずに閉じる（戻して再開したページが、閉じるスクリーンの上に次のページを開かないように）
				var pages = new System.Collections.Generic.List<SAUIContentBase>();
				foreach (var page in manager.GetComponentsInChildren<SAUIContentBase>(true))
				{
					// Only pages rooted directly in this manager are closed. Pages held by nested
					// managers are left to those managers.
					if (page.ContentRoot == manager)
					{
						page.CloseRequest();
						// A page destroyed while waiting becomes null and counts as closed, so the
						// wait cannot hang on it.
						pages.Add(page);
					}
				}
				// 閉じ終わるまで待つ
				while (pages.Exists(page => page != null && !page.IsDeleteWait))
				{
					yield return 0;
				}
			}
			// The screen itself closes only after every one of its pages has reached delete wait.
			yield return base.CloseUI();
		}
	}
}
