/*
 * Plays the tutorial opening animation: UIInit fades out any BGM over two seconds, waits for the
 * animation object to finish initialising and hides the loading indicator, OnShowEnd starts the
 * opening BGM, and a coroutine started at init end backs out of the page once playback ends.
 * Button clicks are ignored, so the page cannot be skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

/// <summary>チュートリアルのオープニングのページ</summary>
public class UIPageTutorial_Opening : SAUIPageBase
{

  #region UI変数宣言
  [SerializeField]
  private LwfObject_Tutorial _lwfObject; //!< Lwfオブジェクト
  #endregion

  #region ユーザー関数定義

  /// <summary>UIの初期化</summary>
  protected override IEnumerator UIInit()
  {
    SAAudioManager.StopAllAtType(AUDIO_TYPE.BGM, false, 2f);
    while (_lwfObject.IsInitialEnd == false)
    {
      yield return 0;
    }
    UIMaskLoadingIndicator.IsLoadIndicatorEnable = false;
    yield return 0;
  }

  protected override void UIInitEnd()
  {
    //スキップ処理を実行しない
    base.UIInitEnd();
    StartCoroutine(LWFEndWait());
  }

  protected override void OnShowEnd()
  {
    SAAudioManager.Play("RES_ID_BGM_MYSTERY",false,2f);
    base.OnShowEnd();
  }

  /// <summary>UIボタンのクリック時処理</summary>
  protected override void UIButtonClicked(UIButton btn)
  {
    //無効
  }

  /// <summary>
  /// Polls once per frame, so the page stays open for as long as playback is not flagged as ended.
  /// </summary>
  private IEnumerator LWFEndWait()
  {
    while(_lwfObject.isPlayEnd == false)
    {
      yield return 0;
    }
    ContentRoot.BackPage();
  }

  #endregion

}
