/*
 * App-wide page base that plays button sounds chosen by sprite name and frees unused assets after
 * a page is deleted. It plays tips when idle outside tutorial mode. It also refreshes global
 * navigation through the subclass's GNaviSetting before each show or resume.
 */
using WeldaNex;

public abstract class UIPageAppBase : SAUIPageBase
{
    #region プロパティ

    // すべてのタブ情報を送る瞬間
    protected abstract void GNaviSetting();

    #endregion

    #region 抜き出し
    
    /// <summary>
    /// UIButtonを使用したボタンのプレス時に各ボタンイベントより前に呼ばれるメソッド
    /// </summary>
    protected sealed override void ButtonClickedBase()
    {
        // The sound is skipped while the page is busy, but the base click handling always runs.
        // This override is sealed, so subclasses change sounds through PlaySE_ButtonPressed.
        if (!IsBusy)
        {
            PlaySE_ButtonPressed(UIButton.current);
        }
        base.ButtonClickedBase();
    }
	
    /// <summary>
    /// ボタンタイプによって再生するSEをカスタマイズする場合は、本メソッドをオーバーライドする
    /// </summary>
    /// <param name="btn"></param>
    protected virtual void PlaySE_ButtonPressed(UIButton btn)
    {
        if (btn.tweenTarget == null) return;

        UISprite sprite = btn.tweenTarget.GetComponent<UISprite>();
        if (sprite == null) return;
        
        // Only these four sprite names play a sound. Any other name plays none, as does a button
        // with no tween target or no UISprite.
        switch (sprite.spriteName)
		{
            case "CommonUI_btn_05":
            case "MaingameScreen_btn_09":
                AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
                break;
            case "CommonUI_btn_04":
            case "MaingameScreen_btn_08":
                AppSound.PlaySE(AppSound.SEID.BUTTON_NO);
                break;
		}
    }

    #endregion

    #region 画面シーケンス（状態）

    /// <summary>
    /// ページが削除時
    /// </summary>
    protected override void UIOnDelete()
    {
        base.UIOnDelete();
        UnityEngine.Resources.UnloadUnusedAssets();
        System.GC.Collect();
        UIDrawCall.ReleaseInactive();
    }

    /// <summary>
    /// 待機状態の時にの別の画面への動作があるかどうかチェックする
    /// </summary>
    /// <returns>The state idle_ other page open check.</returns>
    protected override bool OnStateIdle_OtherPageOpenCheck()
    {
        // In tutorial mode no tips are looked up. Otherwise a tips resource keyed by this
        // GameObject's name is played and true is returned, skipping the base check.
        if (!AppTutorialManager.Instance.IsTutorialMode)
        {
            string resourceID = AppTipsManager.Instance.GetTipsTalkResourceID(base.gameObject.name);
            if (!string.IsNullOrEmpty(resourceID))
            {
                AppTipsManager.Instance.PlayTips(resourceID, ContentRoot);
                return true;
            }
        }
        return base.OnStateIdle_OtherPageOpenCheck();
    }

    #endregion

    #region

    /// <summary>
    /// バックキー押下時。btBack/bt_Backボタンが無いためスキップする
    /// </summary>
    /// <returns>The tap back button.</returns>
    bool OnTapBackButton()
    {
        // Always reports the key as not handled.
        AppDebug.Log("バックキーが押されましたが、btBack/bt_Backボタンが無いためスキップします");
        return false;
    }

    #endregion

    #region グローバルナビゲーション通知

    /// <summary>
    /// UIページの表示開始
    /// </summary>
    protected override void OnShowStart()
    {
        // The confirm dialog is hidden and the subclass sets up navigation before the base show
        // sequence begins. OnResumeStart does the same before resuming.
        AppGNaviStaticParam.Instance.SetConfirmDlgHide();
        GNaviSetting();

        base.OnShowStart();
    }

    /// <summary>
    /// UIページの再開開始
    /// </summary>
    protected override void OnResumeStart()
    {
        AppGNaviStaticParam.Instance.SetConfirmDlgHide();
        GNaviSetting();
        
		base.OnResumeStart();
    }

    #endregion
}
