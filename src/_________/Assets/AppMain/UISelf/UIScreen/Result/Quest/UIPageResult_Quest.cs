// The game's own page, missing from the first commit, written from its callers: the quest result (RES_ID_UIPAGERESULT_QUEST)
// that the result background opens with the battle's outcome and quest/getReward's answer (the tutorial's and the novice
// missions' from their managers): the crystals of the captured units (LWF_EXPRESULT), each captured unit's meeting
// (UIPageCommon_CharaMix, QUEST), then the experience (UIPageCommon_GetExp, QUEST) or the tutorial's next step.
using System.Collections;
using UnityEngine;
using WeldaNex;

/// <summary>
/// クエスト結果
/// </summary>
public class UIPageResult_Quest : UIPageAppBase
{
	/// <summary>取得クリスタル演出</summary>
	[SerializeField]
	private LwfObject_ExpResult _lwfObject;

	private UIScreenResult.Sender _sender;
	private API_quest_getReward.result _result;
	private bool _isCaptureShow;		//!< 捕獲クリーチャー表示中？

	/// <summary>
	/// UI初期化
	/// </summary>
	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<UIScreenResult.Sender>();
		switch (_sender._battleType)
		{
		case Competition_Data.BattleType.Novice:
		case Competition_Data.BattleType.Capture:
			_result = SAManagerBase<AppNoviceMissionManager>.Instance.getAPIRewardResult;
			break;
		case Competition_Data.BattleType.Tutorial:
			_result = SAManagerBase<AppTutorialManager>.Instance.getAPIReqwardResult;
			break;
		default:
			_result = _sender._result;
			break;
		}
		_lwfObject.SetUp(_result.captureList);
		_lwfObject.openQuestMapCode = _result.openQuestMapCode;

		while (!_lwfObject.IsInitialEnd)
		{
			yield return 0;
		}
		StartCoroutine(WaitLwfEnd());
	}

	/// <summary>
	/// 演出終了待ち
	/// </summary>
	private IEnumerator WaitLwfEnd()
	{
		while (!_lwfObject.isPlayEnd || IsBusy)
		{
			yield return 0;
		}
		if (_result.captureList.Count > 0)
		{
			_isCaptureShow = true;
			ContentRoot.Stack.set(new GetCreatureInfo(_result.captureList));
			UIPageCommon_CharaMix.OpenLWF(ContentRoot, LwfObject_CharaMix.SCREEN_PATTERN.QUEST);
		}
		else
		{
			NextPage();
		}
	}

	/// <summary>
	/// ステート初期化_他に開くページ確認（捕獲クリーチャーの出会いから戻った）
	/// </summary>
	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		if (_isCaptureShow)
		{
			if (ContentRoot.Stack.get<GetCreatureInfo>().GetCurrentUnitData() != null)
			{
				UIPageCommon_CharaMix.OpenLWF(ContentRoot, LwfObject_CharaMix.SCREEN_PATTERN.QUEST);
			}
			else
			{
				_isCaptureShow = false;
				NextPage();
			}
			return true;
		}
		return base.OnStateIdle_OtherPageOpenCheck();
	}

	/// <summary>
	/// 次へ：チュートリアルは次のステップ、それ以外は獲得経験値からクエスト選択へ
	/// </summary>
	private void NextPage()
	{
		if (_sender._battleType == Competition_Data.BattleType.Tutorial)
		{
			SAManagerBase<AppTutorialManager>.Instance.CallNextStep(ContentRoot);
			return;
		}
		ContentRoot.PageOpen("RES_ID_UIPAGECOMMON_GETEXP", new UIPageCommon_GetExp.Sender
		{
			DispMode = UIPageCommon_GetExp.DISP_MODE.QUEST,
			ShowTargetQuestID = _lwfObject.openQuestMapCode,
			OpenQuestMapDivGroup = _result.openQuestMapDivGroup,
		});
	}

	protected override void UIButtonClicked(UIButton btn)
	{
	}

	protected override void GNaviSetting()
	{
		SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HIDE);
	}
}
