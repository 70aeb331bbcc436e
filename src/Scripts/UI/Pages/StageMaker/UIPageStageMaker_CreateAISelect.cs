/*
 * Is the stage creation step where the stage's AI thought type, thinking depth and guardian are
 * chosen, each from a group of buttons that acts as a single choice. UIInit lets the base pick up
 * the shared CreateStageInfo, then lights the button at each stored index. Clicks write the chosen
 * button's value back into that info and switch off the rest of its group. Back and Next pass the
 * same info on to steps 4 and 6.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using StageMakerAPI;

public class UIPageStageMaker_CreateAISelect : UIPageStageMaker_CreateBase
{
	[SerializeField]
	private List<UIObject_StageMakerButton> _thoughtList = new List<UIObject_StageMakerButton>();
	[SerializeField]
	private List<UIObject_StageMakerButton> _thinkDepthList = new List<UIObject_StageMakerButton>();
	[SerializeField]
	private List<UIObject_StageMakerButton> _guardianList = new List<UIObject_StageMakerButton>();

	protected override IEnumerator UIInit()
	{
		yield return StartCoroutine(base.UIInit());
		// The stored values are used directly as list indexes, so each must lie within its list's
		// range. The returned value is not needed here; the call only lights the button.
		_thoughtList[_stageInfo.Thought].GetValueButtonOn();
		_thinkDepthList[_stageInfo.ThinkDepth].GetValueButtonOn();
		_guardianList[_stageInfo.Guardian].GetValueButtonOn();
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
		switch (btn.name)
		{
			// 戻りボタン
			case "BackButton":
				// _endTransition is set before the next page opens so that CloseUI plays the
				// "Back" tween, while step 4 enters with BACK_START.
				_endTransition = TRANSITION.BACK;
				ContentRoot.PageOpen(StepDic[STEP.STEP4],
					new UIPageStageMaker_CreateBase.Sender()
					{
						Transition = TRANSITION.BACK_START,
						StageInfo = _stageInfo
					}
				);
				break;
			// 次へボタン
			case "NextButton":
				// Leaves with the "Next" tween and opens step 6 with START.
				_endTransition = TRANSITION.NEXT;
				ContentRoot.PageOpen(StepDic[STEP.STEP6],
					new UIPageStageMaker_CreateBase.Sender()
					{
						Transition = TRANSITION.START,
						StageInfo = _stageInfo
					}
				);
				break;
			// 情報ボタン
			case "InfoButton":
				UIPageCommon_OkDialog.openDialog(
					ContentRoot,
					"思考とガーディアンを選択",
					"バトルでの行動思考を選びます。\n思考の深さによって「どれだけ\n相手の手を深く読むか」が決まります。",
					false,
					null,
					string.Empty
				);
				break;
		}

		// 思考ボタンを押したとき
		if (btn.name.Contains("ThoughtButton"))
		{
			// Compares button references. For example, clicking the second of three thought
			// buttons stores its value in Thought and switches the other two off.
			_thoughtList.ForEach(a =>
			{
				if (btn == a.Button)
				{
					_stageInfo.Thought = a.GetValueButtonOn();
				}
				else
				{
					a.SetButtonOff();
				}
			});
		}

		// 思考の深さボタンを押したとき
		if (btn.name.Contains("DepthButton"))
		{
			_thinkDepthList.ForEach(a =>
			{
				if (btn == a.Button)
				{
					_stageInfo.ThinkDepth = a.GetValueButtonOn();
				}
				else
				{
					a.SetButtonOff();
				}
			});
		}

		// ガーディアンボタンを押したとき
		if (btn.name.Contains("GuardianButton"))
		{
			_guardianList.ForEach(a =>
			{
				if (btn == a.Button)
				{
					_stageInfo.Guardian = a.GetValueButtonOn();
				}
				else
				{
					a.SetButtonOff();
				}
			});
		}
	}
}
