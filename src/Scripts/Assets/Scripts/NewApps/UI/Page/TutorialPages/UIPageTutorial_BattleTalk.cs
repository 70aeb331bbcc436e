/*
 * Runs the battle tutorial's talk steps and carries out the comma-separated step commands that
 * drive the battle. Each command's first field selects an action. Some actions complete at once;
 * phase_wait and input_wait disable touch advancing and start coroutines that set _stepComplete
 * when MGManager reaches the awaited state. Focus boards are created or reused per command and
 * removed by StepStart once they survive a step without being requested again. The tips bubble
 * stores a tips ID that picks which tips page opens, and battle touches are blocked while that
 * page is open until the page returns to idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using WeldaNex;

/// <summary>戦闘チュートリアルの会話ページ</summary>
public class UIPageTutorial_BattleTalk : UIPageTalk_AppTalk
{

  #region UI変数宣言
  /// <summary>
  /// Hidden on init and at each step completion; only the show_tips command turns it on.
  /// </summary>
  [SerializeField]
  private GameObject _fukidashiObject;
  #endregion

  #region ユーザー変数
  /// <summary>フキダシのチュートリアル説明ID</summary>
  private int _fukidashiTipsID;

  /// <summary>フォーカスボードリスト用</summary>
  private List<UIObjectTutorial_focusBoard> _focusBoardList = new List<UIObjectTutorial_focusBoard>();

  #endregion

  #region ユーザー関数定義

  protected override void InitBehavior()
  {
    base.InitBehavior();
    _fukidashiObject.SetActive(false);
  }

  protected override void StepStart()
  {
    //使い終わったフォーカスボード削除
    _focusBoardList.RemoveAll((UIObjectTutorial_focusBoard a) =>
    {
      // A board still flagged from the previous pass was not re-requested in between, so it is
      // destroyed; fresh or reused boards are flagged now and survive this pass. A board therefore
      // goes away at the second StepStart without a Setup or ReUse.
      if (a.isUsed == true)
      {
        UnityEngine.Object.Destroy(a.gameObject);
        return true;
      }
      else
      {
        a.isUsed = true;
        return false;
      }
    });
    // Cleanup runs before the base step start so that boards requested by the new step's commands
    // are judged on the next pass, not this one.
    base.StepStart();
  }

  /// <summary>ステップ完了時に処理</summary>
  protected override void StepComplete()
  {
    _fukidashiObject.SetActive(false);
    //親のステップ完了したか判定
    base.StepComplete();
  }

  /// <summary>ステップ別コマンド処理</summary>
  protected override IObservable<Unit> ExecuteStepCommandObservable(string command)
  {
    SADebug.Log("Command : " + command);
    // Fields are positional; int.Parse throws on a missing or non-numeric field, so each command
    // needs its full field count.
    string[] strs = command.Split(',');
    string option = strs[0];
    switch (option)
    {
      case "phase_wait":
        // Touch advancing is turned off so the step can only end when the coroutine sets
        // _stepComplete.
        setTouchStepEnable(false);
        StartCoroutine(phaseWait(strs));
        break;
      case "input_wait":
        setTouchStepEnable(false);
        StartCoroutine(unitMoveInputWait(strs));
        break;
      case "focus_board":
        {
          FocusBoardUpdate(strs);
        }
        break;
      case "set_enemy_move":
        SAManagerBase<AppTutorialManager>.Instance.Input.setBattleEnemyInput(int.Parse(strs[1]), int.Parse(strs[2]));
        break;
      case "set_item":
        if (MGManager.StageInfo != null)
        {
          // Format is set_item,side,a,b, where the side is enemy only when it is exactly "E".
          MGManager.StageInfo.DropFieldItem(int.Parse(strs[2]), int.Parse(strs[3]), (strs[1] == "E"));
        }
        break;
      case "panel_fill":
        // Passes the fixed indexes 0 to 7 every time; the command takes no further fields.
        List<int> posList = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7 };
        if (MGManager.StageInfo != null)
        {
          MGManager.StageInfo.updateFieldRideEvenOnceFlg(posList);
        }
        break;
      case "show_tips":
        _fukidashiObject.SetActive(true);
        // The ID is read only when the bubble button is clicked; 2 and 3 choose specific tips, any
        // other value falls back to the first.
        _fukidashiTipsID = int.Parse(strs[1]);
        break;
      case "popit_action":
        // A second field other than DAMAGE or GOOD does nothing and still completes the command.
        switch (strs[1])
        {
          case "DAMAGE":
            MGManager.MiniChara.setStatus(false, MGMiniCharaManager.STATUS.DAMAGE);
            break;
          case "GOOD":
            MGManager.MiniChara.setStatus(false, MGMiniCharaManager.STATUS.GOOD);
            break;
        }
        break;
      default:
        // Unknown commands are left to the base talk page, which supplies its own observable.
        return base.ExecuteStepCommandObservable(command);
    }
    // Every command handled here completes immediately; waiting is done through _stepComplete
    // rather than this observable.
    return Observable.Return(Unit.Default);
  }

  /// <summary>フェーズ待ち</summary>
  private IEnumerator phaseWait(string[] commands)
  {
    // PhaseManager is only read after initialisation ends. An unrecognised target finishes the
    // step as soon as initialisation is done.
    while (!MGManager.InitEnd)
    {
      yield return 0;
    }
    switch (commands[1])
    {
      case "input":
        while (MGManager.PhaseManager.NowPhase != MGDef.PHASE.INPUT)
        {
          yield return 0;
        }
        break;
      case "battleend":
        while (MGManager.PhaseManager.IsBattleFinished == false)
        {
          yield return 0;
        }
        break;
    }
    _stepComplete = true;
  }

  /// <summary>入力待ち</summary>
  private IEnumerator unitMoveInputWait(string[] commands)
  {
    //入力設定
    if (commands[1].Equals("unitmove"))
    {
      //移動が入ったらOK
      SAManagerBase<AppTutorialManager>.Instance.Input.setBattlePlayerInput(int.Parse(commands[2]), int.Parse(commands[3]));
      // The exact player move comes from fields 2 and 3, for example input_wait,unitmove,1,4.
      SAManagerBase<AppTutorialManager>.Instance.Input.setBattleInputMode(AppTutorialManager.BATTLE_INPUT_MODE.UNIT_MOVE);
    }
    else if (commands[1].Equals("crossfire"))
    {
      //クロスファイアしたらOK
      MGManager.StageInfo.setMotion(MGDef.FIELD_MOTION.ENEMY_SELECT_IN);
      // crossfire and hunt both take a single target from field 2 and differ only in the input
      // mode set next.
      SAManagerBase<AppTutorialManager>.Instance.Input.setBattleCrossfireInput(int.Parse(commands[2]));
      SAManagerBase<AppTutorialManager>.Instance.Input.setBattleInputMode(AppTutorialManager.BATTLE_INPUT_MODE.CROSSFIRE);
    }else if (commands[1].Equals("hunt"))
    {
      //捕獲したらOK
      MGManager.StageInfo.setMotion(MGDef.FIELD_MOTION.ENEMY_SELECT_IN);
      SAManagerBase<AppTutorialManager>.Instance.Input.setBattleCrossfireInput(int.Parse(commands[2]));
      SAManagerBase<AppTutorialManager>.Instance.Input.setBattleInputMode(AppTutorialManager.BATTLE_INPUT_MODE.CAPTURE);
    }

    //入力外れたら
    while (MGManager.InitEnd == false)
    {
      yield return 0;
    }
    // The step ends once the phase leaves INPUT, meaning the configured input was carried out.
    while (MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT)
    {
      yield return 0;
    }
    _stepComplete = true;

    // The enemy-select motion opened for crossfire and hunt is closed again, and the tutorial
    // input mode is reset for every kind.
    if (commands[1].Equals("crossfire") || commands[1].Equals("hunt"))
    {
      MGManager.StageInfo.setMotion(MGDef.FIELD_MOTION.ENEMY_SELECT_OUT);
    }
    SAManagerBase<AppTutorialManager>.Instance.Input.setBattleInputMode(AppTutorialManager.BATTLE_INPUT_MODE.NONE);
  }

  /// <summary>フォーカスボード更新</summary>
  private void FocusBoardUpdate(string[] commands)
  {
    // Any side field containing "E" means enemy. A command of focus_board,E,3 gives enemy, panel 3
    // and a destination of -1, which sets up a board with no arrow.
    bool isEnemy = commands[1].Contains("E");
    int panel = int.Parse(commands[2]);
    int to = (commands.Length) > 3 ? int.Parse(commands[3]) : -1;
    //同じフォーカスボードを探してみて、なければ作成、あったらそれのフラグを外す
    List<UIObjectTutorial_focusBoard> panelList = _focusBoardList.Where(a => a.isSame(isEnemy, panel, to)).ToList();
    // Only the first matching board is reused, and an existing match keeps its current animation.
    if (panelList.Count == 0)
    {
      //同じ座標差分がない
      GameObject prefab = SACustomBehaviour.CreateWork(Loader.Get<GameObject>("RES_ID_UIOBJECTTUTORIAL_FOCUSBOARD"), CacheTransform);
      // The new board is parented under this page's transform and joins the list that StepStart
      // prunes.
      UIObjectTutorial_focusBoard focusboard = prefab.GetComponent<UIObjectTutorial_focusBoard>();
      focusboard.Setup(isEnemy, panel, to);
      _focusBoardList.Add(focusboard);
    }
    else
    {
      //同じ座標差分物を見つけた
      panelList[0].ReUse();
    }
  }

  /// <summary>UIボタンのクリック時処理</summary>
  protected override void UIButtonClicked(UIButton btn)
  {
    base.UIButtonClicked(btn);
    switch (btn.name)
    {
      case "btFukidasi":
        UIPageTutorial_TipsDisp.MODE mode = UIPageTutorial_TipsDisp.MODE.TIPS_TUTORIAL_0020_01;
        // Tips IDs other than 2 and 3, including the default 0, open the first tips mode.
        if (_fukidashiTipsID == 2)
        {
          mode = UIPageTutorial_TipsDisp.MODE.TIPS_TUTORIAL_0020_02;
        }
        if (_fukidashiTipsID == 3)
        {
          mode = UIPageTutorial_TipsDisp.MODE.TIPS_TUTORIAL_0020_03;
        }
        var sender = new UIPageTutorial_TipsDisp.Sender(mode);
        ContentRoot.PageOpen("RES_ID_UIPAGETUTORIAL_TIPSDISP", sender);
        // Battle touches stay blocked until OnStateIdle runs again after the tips page closes.
        MGManager.BattleInfo.IsForceNoTouch = true;
        break;
    }
  }

  protected override void OnStateIdle()
  {
    base.OnStateIdle();
    if(MGManager.Instance != null)
    {
      // The manager check avoids touching battle info when no battle is loaded.
      MGManager.BattleInfo.IsForceNoTouch = false;
    }
  }

  #endregion

}
