/*
 * A debug page that plays a guardian cut-in animation for the guardian picked in a popup list.
 * btPlay raises the frame rate, waits until the content root is idle and opens the cut-in viewer
 * page. Once the viewer is ready, subscriptions set the guardian ID from the popup's display text
 * and pick the enemy or player movie from the toggle. When the animation ends, the frame rate goes
 * back to normal. btBack opens the debug title page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using WeldaNex;
using UniRx;

/// <summary>
/// ガーディアンカットインテスト
/// </summary>
public class UIPageDebug_GuardianTest : SAUIPageBase
{

	[SerializeField]
	UIPopupList _popList;

	[SerializeField]
	UIToggle _toggle;

	/// <summary>
	/// Keys are the popup's item texts, because the selected text is used as the lookup key; a text
	/// missing from this table throws KeyNotFoundException.
	/// </summary>
	Dictionary<string, string> _guardianList = new Dictionary<string, string>()
	{
		{ "たまご騎士", "50201001" },
		{ "パワーファイター", "50201002" },
		{ "アーチャー", "50201003" },
		{ "ウィザード", "50201004" },
		{ "アマゾネス", "50201005" },
		{ "プリースト", "50201006" },
		{ "サムライ", "50201007" },
		{ "パラディン", "50201008" },
		{ "ダークナイト", "50201009" },
		{ "ランサー", "50201010" },
		{ "ヴァイキング", "50201012" },
		{ "敵専用", "50202001" }
	};

	protected override IEnumerator UIInit()
	{
		yield return 0;
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
			case "btPlay":
				{
					this.PlayLWF();
					break;
				}
			case "btBack":
				{
					this.ContentRoot.PageOpen("RES_ID_UIPageDebug_Title");
					break;
				}
		}
	}

	void PlayLWF()
	{
		AppManager.SetFrameLate(AppDefine.FPS_LEVEL.HIGH);
		SAUtility.waitConditionsComplete(() => this.ContentRoot.IsStateIdle, () =>
		{
			this.ContentRoot.PageOpen("RES_ID_UIPAGECOMMON_GUARDIANCUTIN", new SAUIPageCommon_LWFViewer.Sender()
			{
				_onLWFViewerInitEnd = viewer =>
				{
					var lwfObj = viewer.GetLFWObject<LwfObject_GuardianCutin>();

					lwfObj.OnInitLWFAsObservable()
						.Subscribe(_ =>
						{
							lwfObj.SetGuardianID(_guardianList[_popList.value]);
						});

					lwfObj.OnPlayLWFAsObservable()
						.Subscribe(_ =>
						{
							// With the toggle on, the enemy-side movie plays on _root; with it
							// off, the player-side movie plays.
							lwfObj.GotoAndPlayMovie("_root", _toggle.value ? "cutin_enemy" : "cutin_player", true);
						});

					lwfObj.OnEndEventAsObservable()
						.Subscribe(_ =>
						{
							AppManager.SetFrameLate(AppDefine.FPS_LEVEL.NORMAL);
						});
				}
			}, true);
		});
	}

}
