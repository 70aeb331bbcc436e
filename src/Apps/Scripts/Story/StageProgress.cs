/*
 * Shows progress through the stage held in the BATTLEINFO battle data. It loads cursor, line and
 * wave-pointer prefabs and gets the area list, from the tutorial manager in tutorial mode and
 * otherwise through a cached or web call. That list becomes a StageProgressInfo that fills the
 * progress, stage, party and crystal views. Button handlers later read that StageProgressInfo and
 * the battle data, so UIInit must finish first. Starting a game saves the battle data with a
 * first-wave flag and changes to the election screen; escaping either opens a give-up dialog or
 * asks whether to resign.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIPageStageProgress : UIPageAppBase
{
	private const string RES_ID_UIOBJECT_PROGRESS_CURSOR = "RES_ID_UIOBJECT_PROGRESSCURSOR";
	private const string RES_ID_UIOBJECT_STAGE_PROGRESS_LINE = "RES_ID_UIOBJECT_STAGEPROGRESSLINE";
	private const string RES_ID_UIOBJECT_WAVE_POINTER = "RES_ID_UIOBJECT_WAVEPOINTER";

	[SerializeField]
	private GameObject _showDetailButtonObject;
	[SerializeField]
	private UITexture _backgroundTexture;
	[SerializeField]
	private UIObject_StageProgressView _stageProgressView;
	[SerializeField]
	private UIObject_ProgressStageInfoView _stageInfoView;
	[SerializeField]
	private UIObject_UsingPartyInfoView _usingPartyView;
	[SerializeField]
	private UIButton _btnRec;
	[SerializeField]
	private Transform _crystalView;
	[SerializeField]
	private List<UIObject_StageCrystal> _crystalList;
	[SerializeField]
	private GameObject _btnBBS;
	[SerializeField]
	private UICommonObject_RecSettingInfo _recSettingInfo;
	[SerializeField]
	private GameObject _btnBackObj;

	/// <summary>
	/// Built once in UIInit from the area list result; the escape and start handlers read its
	/// capture counts and wave list.
	/// </summary>
	private StageProgressInfo _stageProgressInfo;
	/// <summary>
	/// Read from the BATTLEINFO key; StartGameButton writes IsFirstStage into it and saves it back
	/// under the same key.
	/// </summary>
	private Competition_Data _battleData;

	protected override IEnumerator UIInit()
	{
		_battleData = Competition_Data.GetData("BATTLEINFO");
		LobiRecManager lobiRecMng = SAManagerBase<LobiRecManager>.Instance;
		bool isLobiRecActive = lobiRecMng.isLobiRecActive();
		_btnRec.gameObject.SetActive(isLobiRecActive);
		_recSettingInfo.gameObject.SetActive(isLobiRecActive);
		if (isLobiRecActive)
		{
			_recSettingInfo.setRecInfo(lobiRecMng.IsMovieRec, lobiRecMng.IsEnableMic, lobiRecMng.IsEnableWipe);
		}
		Loader.Request(RES_ID_UIOBJECT_PROGRESS_CURSOR);
		Loader.Request(RES_ID_UIOBJECT_STAGE_PROGRESS_LINE);
		Loader.Request(RES_ID_UIOBJECT_WAVE_POINTER);
		// Cleared by whichever branch produces _stageProgressInfo; the web callback clears it
		// later, so the wait loop below also checks it.
		bool nowLoading = true;
		if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode)
		{
			// Tutorial mode converts the tutorial manager's area list at once and passes no
			// loader.
			_stageProgressInfo = StageProgressInfo.ToStageProgressInfo(SAManagerBase<AppTutorialManager>.Instance.getAPIAreaListResult, _battleData.StageInfo, null);
			nowLoading = false;
		}
		else
		{
			_battleData = Competition_Data.GetData("BATTLEINFO");
			var param = new Dictionary<string, string>
			{
				{ "stage_code", _battleData.StageInfo.StageID.ToString() }
			};
			SAManagerBase<AppWWWManager>.Instance.PreloadCacheOrWWWCall<API_quest_getAreaList.result>(param, delegate(API_quest_getAreaList.result result)
			{
				_stageProgressInfo = StageProgressInfo.ToStageProgressInfo(result, this._battleData.StageInfo, Loader);
				nowLoading = false;
			});
		}
		// Yields one frame at a time until both the prefab loads and the area-list conversion are
		// done; the Loader.Get calls and _stageProgressInfo below depend on both.
		while (!Loader.IsLoadEnd || nowLoading)
		{
			yield return null;
		}
		_showDetailButtonObject.SetActive(_battleData.StageInfo.RewardInfoList.Count > 0);
		// The texture comes through an observable, so it may be set after UIInit has returned.
		_stageProgressInfo.GetCacheBackgroundTextureObservable().Subscribe(delegate(Texture2D texture)
		{
			_backgroundTexture.mainTexture = texture;
		});
		_stageProgressView.CurrentWaveID = _stageProgressInfo.CurrentWaveID;
		_stageProgressView.CursorPrefab = Loader.Get<GameObject>(RES_ID_UIOBJECT_PROGRESS_CURSOR);
		_stageProgressView.LinePrefab = Loader.Get<GameObject>(RES_ID_UIOBJECT_STAGE_PROGRESS_LINE);
		_stageProgressView.PointerPrefab = Loader.Get<GameObject>(RES_ID_UIOBJECT_WAVE_POINTER);
		_stageProgressView.WaveInfoList = _stageProgressInfo.WaveInfoList;
		_stageInfoView.StageInfo = _stageProgressInfo.StageInfo;
		_usingPartyView.PartyInfo = _stageProgressInfo.UsingPartyInfo;
		SetCrystalInfo(_stageProgressInfo.UnusedCaptureCount, _stageProgressInfo.SuccessCaptureCount, _stageProgressInfo.FailedCaptureCount);
		// Runs after the normal setup and overrides the recording visibility set at the top.
		if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode)
		{
			_btnBackObj.SetActive(false);
			_btnBBS.SetActive(false);
			_btnRec.gameObject.SetActive(false);
			_recSettingInfo.gameObject.SetActive(false);
		}
		yield return null;
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "StageDetailButton":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
			if (base.ContentRoot is SAUIOverFrameManager)
			{
				(base.ContentRoot as SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGESTAGECHALLENGE", new UIPageStageChallenge.Sender(this._stageInfoView.StageInfo.SelectedStageInfo));
			}
			else
			{
				base.ContentRoot.PageOpen("RES_ID_UIPAGESTAGECHALLENGE", new UIPageStageChallenge.Sender(this._stageInfoView.StageInfo.SelectedStageInfo), true);
			}
			break;
		case "RecSettingButton":
			UIPageCommon_LobiRecSettingDialog.openDialog(base.ContentRoot, SAManagerBase<LobiRecManager>.Instance.IsMovieRec, SAManagerBase<LobiRecManager>.Instance.IsEnableMic, SAManagerBase<LobiRecManager>.Instance.IsEnableWipe, delegate (bool isMovieRec, bool isEnableMic, bool isEnableWipe)
			{
				SAManagerBase<LobiRecManager>.Instance.IsMovieRec = isMovieRec;
				SAManagerBase<LobiRecManager>.Instance.IsEnableMic = isEnableMic;
				SAManagerBase<LobiRecManager>.Instance.IsEnableWipe = isEnableWipe;
				_recSettingInfo.setRecInfo(isMovieRec, isEnableMic, isEnableWipe);
			});
			break;
		case "EscapeButton":
			// Any crystal at all, for example 0 unused, 1 success and 0 failed, leads to the
			// give-up dialog with the capture info; only a stage with no crystals asks the plain
			// resign question.
			if (_stageProgressInfo.UnusedCaptureCount + _stageProgressInfo.SuccessCaptureCount + _stageProgressInfo.FailedCaptureCount > 0)
			{
				UIPageGiveUpDialog.openDialog(base.ContentRoot, _stageProgressInfo.StageCaptureInfo);
			}
			else
			{
				Action<bool> onAnswer = delegate (bool isYes)
				{
					if (isYes)
					{
						// The screen change waits until this page is current again and the content
						// root is idle.
						SAUtility.waitConditionsComplete(() => ContentRoot.IsCurrent(this) && ContentRoot.IsStateIdle, delegate
						{
							// Resigning opens the result screen with resignFlg 1, using the saved
							// AreaID as the stage ID.
							SAUISystemManager.setScreenChange("RES_ID_UISCREENRESULT", new UIScreenResult.Sender
							{
								stageID = Competition_Data.GetData("BATTLEINFO").AreaID,
								resignFlg = 1,
								_battleType = Competition_Data.GetData("BATTLEINFO").BTType
							});
						});
					}
					else
					{
						ContentRoot.BackPage();
					}
				};
				UIPageCommon_YesNoDialog.openDialog(base.ContentRoot, "帰還確認", "帰還しますか？", string.Empty, onAnswer, "はい", "いいえ", null);
			}
			break;
		case "StartGameButton":
			if (!SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode)
			{
				_battleData.Save("BATTLEINFO");
			}
			// True only when the current wave is at index 0 of WaveInfoList; First throws if no
			// wave matches CurrentWaveID, so the current wave must be in the list.
			_battleData.IsFirstStage = _stageProgressInfo.WaveInfoList.Indexed().First((info) => info.Value.WaveID == _stageProgressInfo.CurrentWaveID).Index == 0;
			_battleData.Save("BATTLEINFO");
			AppSound.PlaySE(AppSound.SEID.GAME_START);
            SAUISystemManager.setScreenChange("RES_ID_UISCREENELECTION");
			break;
		case "btnBBS":
			UIPageMessageDialog_MessageView_BBS.OpenDialog(base.ContentRoot, new MessageTargetInfo(MessageTargetCodeDiv.Quest, this._battleData.StageInfo.StageID, this._battleData.StageInfo.Title));
			break;
		}
	}

	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		AppDebug.Log("OnStateIdle_OtherPageOpenCheck() -------------------------");
		if (SAManagerBase<AppTutorialManager>.Instance.isOnStateIdle_PlayTutorial(base.ContentRoot))
		{
			return true;
		}
		return base.OnStateIdle_OtherPageOpenCheck();
	}

	/// <summary>
	/// Slots are laid out as unused, then success, then failed. Indices below unused are left
	/// unchanged, the next success indices are marked success, and every later index is marked
	/// failed. With unused 2, success 3 and failed 1 on six slots, slots 0–1 stay as they are, 2–4
	/// become success and 5 becomes failed. A total of zero hides the whole crystal view instead.
	/// </summary>
	private void SetCrystalInfo(int unused, int success, int failed)
	{
		int total = unused + success + failed;
		if (total == 0)
		{
			_crystalView.gameObject.SetActive(false);
		}
		else
		{
			for (int i = 0; i < _crystalList.Count; i++)
			{
				if (i >= unused)
				{
					if (i < unused + success)
					{
						_crystalList[i].SetSuccessCrystal();
					}
					else
					{
						_crystalList[i].SetFailedCrystal();
					}
				}
			}
		}
	}

	protected override void GNaviSetting()
	{
	}
}
