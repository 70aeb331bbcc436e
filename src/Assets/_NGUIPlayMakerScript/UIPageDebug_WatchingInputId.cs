/*
 * Debug page for watching a match by typed ID. The decision button sends the ID, with the Watching
 * battle pattern, to the battle-info web API. On a non-null result it builds a Competition_Data,
 * saves it under the key BATTLEINFO and then requests the main game screen. An empty input or a
 * null result shows a confirmation dialog instead. The cancel button goes back a page, and the
 * navigation bar uses hero mode with a back-page button.
 */
using WeldaNex;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UnityEngine.SceneManagement;

/// <summary>
/// 観戦する試合IDの入力（デバッグ）
/// </summary>
public class UIPageDebug_WatchingInputId : UIAnimatorPageAppBase
{
	/* ========================================================================== */
	//   変数定義
	/* ========================================================================== */
    [SerializeField]
    private UIInput _battleIdInputLabel = null; // 入力した試合ID.

    /// <summary> 保持データ </summary>
    Competition_Data _battleData = null;

    protected override IEnumerator UIInit()
	{
        // Nothing is prepared here; the coroutine yields once and ends.
        yield return null;

    }

	protected override void UIInitEnd()
	{
		base.UIInitEnd();
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
    }

    protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
            // The request is sent only when the input check passes. Otherwise an OK dialog asks
            // the user to enter an ID.
            case "DecisionButton":
                // 入力したIDの確認.
                // 入力した番号が0文字ではないか？
                if (!SAUtility.IsNullOrEmpty(_battleIdInputLabel.value))
                {
                    // 送付するパラメータ.
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    // battle_div carries the integer value of the Watching pattern. battle_id
                    // carries the typed text unchanged.
                    param.Add("battle_div", ((int)Competition_Data.BattlePattern.Watching).ToString());
                    // バトルIDを送付する.
                    param.Add("battle_id", _battleIdInputLabel.value.ToString());

                    // 観戦側のバトルステータスを取得.
                    SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_battle_getBattleInfo.result>(AppWWWManager.API.BATTLE_GETBATTLEINFO, param).OnErrorRetry((Exception ex) =>
                    {
                    }, 3, TimeSpan.FromSeconds(1)).Subscribe(result =>
                    {
                        // A null result is treated as the match not existing, and the user gets a
                        // dialog instead of a screen change.
                        if (result == null)
                        {
                            //試合が存在しない場合
                            UIPageCommon_OkDialog.openDialog(ContentRoot, "確認", "試合が存在しません。");
                        }
                        else
                        {
                            // 試合情報.
                            _battleData = new Competition_Data();
                            // Steps run in order: set the type to Watching, set the typed ID,
                            // attach the returned info, save under BATTLEINFO. Only after the save
                            // is the main game screen requested.
                            _battleData.SetBattleType(Competition_Data.BattleType.Watching);
                            _battleData.SetBattleID(int.Parse(_battleIdInputLabel.value));
                            _battleData.BattleInfo = result;
                            _battleData.Save("BATTLEINFO");
                            SAUISystemManager.setScreenChange("RES_ID_UISCREENMAINGAME");
                        }
                    }
                    );
                }
                else
                {
                    //IDが入力されていない場合
                    UIPageCommon_OkDialog.openDialog(ContentRoot, "確認", "IDを入力して下さい。");
                }
                break;
            case "CancelButton":
                this.ContentRoot.BackPage();
                break;

        }
    }

	/// <summary>
	/// Switches the navigation bar to its hero draw mode and makes its back button go back a page.
	/// </summary>
	protected override void GNaviSetting()
	{
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HERO);
        SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_BackPage();
    }
}
