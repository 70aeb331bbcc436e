// The game's own framework (WeldaNex): the base of the pages that a content manager opens, with their resource loader and button dispatch.
using System.Collections;
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// ページの基底。リソースローダーを持ち、ボタンの押下をUIButtonClickedに渡す
	/// </summary>
	public abstract class SAUIPageBase : SAUIContentBase
	{
		SAResourceLoadHelper _loader = new SAResourceLoadHelper();

		/// <summary>
		/// ページ用のリソースローダー（UIInitでRequestし、IsLoadEndを待つ）
		/// </summary>
		public SAResourceLoadHelper Loader { get { return _loader; } }

		/// <summary>
		/// 初期化開始時（ライブラリ側）
		/// </summary>
		protected override void UIInit_LibSealed()
		{
		}

		/// <summary>
		/// 初期化完了時（ライブラリ側）：onClickの空いているボタンをこのページに結ぶ
		/// </summary>
		protected override void UIInitEnd_LibSealed()
		{
			base.UIInitEnd_LibSealed();
			updateButtonDelegate();
		}

		/// <summary>
		/// 表示開始時：ページの表示をKPIマネージャに伝える
		/// </summary>
		protected override void OnShowStart()
		{
			base.OnShowStart();
			var kpi = SAManagerBase<SAKpiManagerBase>.Instance;
			if (kpi != null)
			{
				// The page GameObject's name is what gets tracked, so renaming the object changes
				// the reported page. Tracking is skipped when no KPI manager exists.
				kpi.TrackingUiPage(name);
			}
		}

		/// <summary>
		/// ボタンの共通コールバック。タッチ可能な時だけUIButtonClickedに押されたボタンを渡す
		/// </summary>
		protected override void ButtonClickedBase()
		{
			base.ButtonClickedBase();
			// UIButton.current is NGUI's button for the click being dispatched. It is null outside
			// a click callback, so stray calls stop here.
			var btn = UIButton.current;
			// Clicks made while touch is disabled are dropped, not queued.
			if (btn == null || !IsTouchEnable)
			{
				return;
			}
			UIButtonClicked(btn);
		}

		/// <summary>
		/// ボタンが押された（派生ページで処理する）
		/// </summary>
		protected virtual void UIButtonClicked(UIButton btn)
		{
		}
	}
}
