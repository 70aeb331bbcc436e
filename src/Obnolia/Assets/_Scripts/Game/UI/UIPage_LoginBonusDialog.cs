/*
 * Login bonus dialog. OpenDialog puts the campaign info and a completion callback into a Sender
 * and opens the page, over the frame when the manager supports it. UIInit fills the title, message
 * and end-date labels and the character sprite from the info, and sets up one cell for each bonus
 * item. OK runs the callback and closes the page. Tapping an item cell opens the servant detail
 * page for that cell's character.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WeldaNex;

public class UIPageMypage_LoginBonusDialog : UIAnimatorPageAppBase
{
	//==============================================
	//描画用メンバ変数
	//==============================================

	/// <summary>ページメッセージラベル</summary>
	[SerializeField]
	UILabel _titleLabel;

	[SerializeField]
	UILabel _messageLabel;

	[SerializeField]
	UILabel _timeLabel;

	//キャラ絵
	[SerializeField]
	UISprite _charaSprite;

  //ボーナス分セル
  [SerializeField]
  List<UIObject_MyPageLoginBonusCell> _cellList = new List<UIObject_MyPageLoginBonusCell>();


  //=============================================
  //arguments
  //=============================================

  /// <summary>送り用クラス</summary>
  public class Sender : SAUIContentBase.SenderBase {
    /// <summary>
    /// Called when OK is pressed, before the page goes back. It is invoked directly, so the opener
    /// must pass a non-null action.
    /// </summary>
    public Action OnComplete;
    public API_user_mainPage.loginCampInfo Info;
  }

  //=============================================
  //描画メンバ変数

  /// <summary>遷移時に使用する送り値</summary>
  private Sender _sender;

  /// <summary>WebAPIを呼んだ時のレスポンス</summary>
  private API_takeover_getCode.result _apiResult;

  //=============================================
	/// <summary>
	/// ダイアログを表示
	/// </summary>
	/// <param name="mng">画面遷移処理マネージャのインスタンス</param>
  public static bool OpenDialog(SAUIContentManager mng, API_user_mainPage.loginCampInfo info, Action onComplete) {

    // The as-cast gives null for a plain content manager, and the code then falls back to a normal
    // PageOpen.
    SAUIOverFrameManager mngOverFrame = mng as SAUIOverFrameManager;
    bool isOpenSuccess = false;

    var sender = new Sender()
    {
      OnComplete = onComplete,
      Info = info
    };

    if (mngOverFrame != null)
        isOpenSuccess = mngOverFrame.PageOpenOverFrame(RES_ID_DIALOG, sender);
    else
        isOpenSuccess = mng.PageOpen(RES_ID_DIALOG, sender);

    if (isOpenSuccess == false) AppDebug.LogError("UIPageMypage_OneTimeMigrationDialog.OpenDialog: ダイアログのオープンに失敗");

    return isOpenSuccess;
  }

  private const string RES_ID_DIALOG = "RES_ID_UIPAGEMYPAGE_LOGINBONUSDIALOG";

  protected override IEnumerator UIInit()
  {
    _sender = GetSenderObject<Sender>();
    var loginInfo = _sender.Info;


    //メッセージ対応
    _messageLabel.text = loginInfo.TEXT_MESSAGE_1;
    _timeLabel.text = loginInfo.END_DATE;
    _titleLabel.text = loginInfo.CAMP_NAME;

    //キャラ

    SAResourceManager.SetSprite("RES_ID_" + _sender.Info.CHARA_IMG, _charaSprite);

    //セル内容
    foreach (var item in loginInfo.itemList) {
      // LOGIN_CNT counts from 1: an item with LOGIN_CNT 1 goes to _cellList[0], and one with 7
      // goes to _cellList[6]. The serialized list therefore needs at least as many cells as the
      // largest count.
      _cellList[item.LOGIN_CNT - 1].SetUp(item);
    }

    yield return 0;
  }

  protected override void UIButtonClicked(UIButton btn)
  {
    switch (btn.name)
    {
			case "btOK":
        _sender.OnComplete();
        ContentRoot.BackPage();
        break;

      case "itemCell":
        var cell = btn.GetComponent<UIObject_MyPageLoginBonusCell>();
        // The cell is found through the component on the pressed button, and it holds the item
        // info given to it in SetUp.
        UIPageCommon_ServantDetail.openServantDetail_charaInfo(ContentRoot, cell.ItemInfo.itemInfo.charaInfo);
        break;
    }
  }

  /// <summary>
  /// グローバルナビの表示を上書き
  /// </summary>
  protected override void GNaviSetting()
  {
  }
}
