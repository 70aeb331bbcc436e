/*
 * A continue dialog with two states held in _isGemChanged. While the flag is false, the dialog
 * asks the player to buy gems. The right button waits for the content root to go idle, sets the
 * flag and opens the gem page. When the page resumes, OnResumeStart redraws it as a continue offer
 * showing the gem cost. While the flag is true, the right button sends the continue request. On
 * success it sets and saves the retry flag in the stored battle info and changes screen. Otherwise
 * it clears the flag and redraws the purchase prompt. The left button only goes back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

public class UIPageMainGame_ContinueGem : UIAnimatorPageAppBase
{
	[SerializeField]
	private UILabel _rightText;

	[SerializeField]
	private UILabel _leftText;

	[SerializeField]
	private UILabel _text;

	[SerializeField]
	private UILabel _subText;

	[SerializeField]
	private UILabel _title;

	[SerializeField]
	private Animator _anim;

	private bool _isGemChanged;

	protected override IEnumerator UIInit()
	{
		yield return 0;
	}

	protected override void UIButtonClicked( UIButton btn )
	{
		switch (btn.name)
		{
			case "btRight":
				if (_isGemChanged)
				{
					// The continue request runs through a load sequence on the main page's content
					// root, and its result is handled in the lambda.
					var loader = new LoadSequenceHandler(MGManager.Page.ContentRoot,
															new WebAPICallHandler<API_quest_continue.result>(
																new Dictionary<string, string>(){{"continue_div", "1"}},
																(API_quest_continue.result resultContinue)=>
																{
																	if (resultContinue.successFlg == 1)
																	{
																		com.adjust.sdk.Adjust.saTrackEvent(com.adjust.sdk.Adjust.ADJUST_EVENT_CONTINUE);

																		// 再開フラグをはやくONにしておく
																		var data = Competition_Data.GetData("BATTLEINFO");
																		data.IsQuestRetry = true;
																		data.Save( "BATTLEINFO" );

																		SAUISystemManager.setScreenChange("RES_ID_UISCREENELECTION");
																	}
																	else
																	{
																		_isGemChanged = false;
																		// OnResumeStart is called directly here because no
																		// page was opened over this one. With the flag now
																		// false, the dialog redraws as the purchase prompt.
																		OnResumeStart();
																	}
																}, MGManager.Page.ContentRoot)
															);
					loader.StartSequence();
				}
				else
				{
					// The flag is set and the gem page opened only after the content root is idle.
					SAUtility.waitConditionsComplete( () => { return this.ContentRoot.IsStateIdle; }, () =>
					{
						_isGemChanged = true;
						this.ContentRoot.PageOpen( "RES_ID_UIPageGem", true );
					});
				}

				break;
			case "btLeft":
				ContentRoot.BackPage();
				break;
		}
	}

	protected override void OnResumeStart()
	{
		// The show animation is replayed every time the page resumes, whichever state it redraws
		// into.
		_anim.Play( "an_PageCommonDialog_Animation_Show" );

		if (_isGemChanged)
		{
			// ジェムで回復
			_title.text = "全ユニット回復で再挑戦";
			_text.text = "ジェムを" + MGManager.BattleData.BattleInfo.continue_cost.ToString() + "個使って\n再挑戦しますか？";
			_subText.text = "※体力以外はこのバトル開始時の状態でスタートします";
			_rightText.text = "はい";
			_leftText.text = "いいえ";
		}
		else
		{
			// ジェムの購入
			_title.text = "ジェムが足りません";
			_text.text = "ジェムを購入しますか？";
			_subText.text = string.Empty;
			_rightText.text = "はい";
			_leftText.text = "いいえ";
		}
		base.OnResumeStart();
	}

	protected override void GNaviSetting()
	{
	}
}
