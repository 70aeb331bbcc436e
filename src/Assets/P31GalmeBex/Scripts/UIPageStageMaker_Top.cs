/*
 * Top page of the stage maker. On init it fetches maker info from the API to decide whether stage
 * creation is allowed and whether a contest banner is shown. The Make button queries that API
 * again before opening the creation page. Play and MyStage open their pages once this page is
 * current. Show and close animations use the Tweener fetched in UIInit, so UIInit must run before
 * ShowUI or CloseUI.
 */
using System;
using System.Collections;
using LitJson;
using WeldaNex;
using UnityEngine;

public class UIPageStageMaker_Top : UIPageAppBase
{
	private Tweener _tweener = null;

	[SerializeField]
	private UIButton _createButton;

	[SerializeField]
	private UILabel _createButtonLabel;

	[SerializeField]
	private UIButton _contestButton;

	/// <summary>
	/// UIInit builds this from the API base URL plus the contest's TRANSITION_URL. It stays empty
	/// if the info request failed or has not finished.
	/// </summary>
	private string _contestUrl = string.Empty;

	protected override IEnumerator UIInit()
	{
		_tweener = GetComponent<Tweener>();

		GetComponent<UIPanel>().alpha = 0.0f;

		var loadSequence = new LoadSequenceHandler(ContentRoot,
			new WebAPICallHandler<API_maker_getInfo.result>(
				new System.Collections.Generic.Dictionary<string, string>(),
				result =>
				{
					if (result.errorCode != 0)
					{
						AppDebug.LogError("Error: ErrorCode" + result.errorCode);
					}
					else
					{
						// A CREATE_ENABLE_STATUS of 0 enables the create button; any other value
						// disables it and shows CREATE_DIALOG_MESSAGE in the label instead.
						_createButton.isEnabled = result.makerInfo.CREATE_ENABLE_STATUS == 0;
						_createButtonLabel.gameObject.SetActive(result.makerInfo.CREATE_ENABLE_STATUS != 0);
						_createButtonLabel.text = result.makerInfo.CREATE_DIALOG_MESSAGE;

						// The contest button is shown only when TRANSITION_URL is not empty.
						_contestButton.gameObject.SetActive(!String.IsNullOrEmpty(result.contestInfo.TRANSITION_URL));
						_contestUrl = SAGameSettings.Instance.GetCurrentApiBaseURL() + result.contestInfo.TRANSITION_URL;
					}
				}, ContentRoot)
		);

		loadSequence.StartSequence();

		yield return 0;
	}

	protected override void GNaviSetting()
	{
		SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.GENERAL);
		SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_ScreenMoveTarget("RES_ID_UISCREENMYPAGE");
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		SAAudioManager.Play("RES_ID_SE_UI_Button_Main");

		switch (btn.name)
		{
			case "MakeButton":
				// The status is fetched again on each click, so creation is decided on the latest
				// result. When the status is nonzero, the message appears in an OK dialog instead
				// of the creation page.
				var loadSequence = new LoadSequenceHandler(ContentRoot,
					new WebAPICallHandler<API_maker_getInfo.result>(
						new System.Collections.Generic.Dictionary<string, string>(),
						result =>
						{
							if (result.errorCode != 0)
							{
								AppDebug.LogError("Error: ErrorCode" + result.errorCode);
							}
							else if (result.makerInfo.CREATE_ENABLE_STATUS != 0)
							{
								UIPageCommon_OkDialog.openDialog(ContentRoot, "確認",
									result.makerInfo.CREATE_DIALOG_MESSAGE);
							}
							else
							{
								// Opening waits until this page is current, and StageId 0 is
								// passed to the create field page.
								SAUtility.waitConditionsComplete(() => ContentRoot.IsCurrent(this), () =>
								{
									ContentRoot.PageOpen("RES_ID_UIPageStageMaker_CreateField",
										new UIPageStageMaker_CreateBase.Sender() {StageId = 0});
								});
							}
						}, ContentRoot)
				);
				loadSequence.StartSequence();
				break;

			case "PlayButton":
				SAUtility.waitConditionsComplete(() => ContentRoot.IsCurrent(this), () =>
				{
					ContentRoot.PageOpen("RES_ID_UIPageStageMaker_PlayTop");
				});
				break;

			case "MyStageButton":
				SAUtility.waitConditionsComplete(() => ContentRoot.IsCurrent(this), () =>
				{
					ContentRoot.PageOpen("RES_ID_UIPageStageMaker_MyStageTop");
				});
				break;

			case "BannerButton":
				UIPageCommon_WebViewDialog.openDialog(ContentRoot, _contestUrl);
				break;
		}
	}

	protected override IEnumerator ShowUI()
	{
		yield return StartCoroutine(_tweener.PlayAndEndWait("State0"));
	}

	protected override IEnumerator CloseUI()
	{
		yield return StartCoroutine(_tweener.PlayAndEndWait("State99"));
	}
}
