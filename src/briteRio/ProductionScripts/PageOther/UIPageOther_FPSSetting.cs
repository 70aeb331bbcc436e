/*
 * A settings page for the frame-rate level in battle and outside it, and for the post-filter
 * on/off switch. UIInit saves the current values, then puts them on two stepped sliders and a
 * toggle. The slider callbacks and the toggle handler write the new values to AccountManager at
 * once. "btOk" keeps those values and applies the out-of-battle level to the app, while "btNo"
 * restores the saved ones.
 */
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;

public class UIPageOther_FPSSetting : UIAnimatorPageAppBase
{
    /// <summary>
    /// These hold the values from when the page opened and are used only by "btNo" to undo changes.
    /// They are overwritten in UIInit, so the initial values here are replaced before use.
    /// </summary>
    AppDefine.FPS_LEVEL _defaultBattleFPS = AppDefine.FPS_LEVEL.HIGH;//!< 戦闘中FPS設定の初期値
    AppDefine.FPS_LEVEL _defaultOtherFPS = AppDefine.FPS_LEVEL.NORMAL;//!< 戦闘外FPS設定の初期値
    bool _defaultPostFilterEnable;    //!< ポストフィルター設定の初期値

    [SerializeField] UISlider _scrollBerBattleFPS = null;
    [SerializeField] UISlider _scrollBerOtherFPS = null;
    [SerializeField] public UIToggle postFilterEnableSettingToggle;

    protected override IEnumerator UIInit()
    {
        // 現在の設定値を保存して規定値に反映しておく
        _defaultBattleFPS = AccountManager.BattleFPS;
        _defaultOtherFPS = AccountManager.OtherFPS;
        _defaultPostFilterEnable = AccountManager.PostFilterEnable;

        // UIの現在値を反映
        _scrollBerBattleFPS.value = ((int)AccountManager.BattleFPS) / (float)(_scrollBerBattleFPS.numberOfSteps - 1);
        _scrollBerOtherFPS.value = ((int)AccountManager.OtherFPS) / (float)(_scrollBerOtherFPS.numberOfSteps - 1);
        postFilterEnableSettingToggle.value = _defaultPostFilterEnable;

        // The toggle handler is attached a frame later, after its starting value was set above.
        StartCoroutine(coWaitAddEventDelegate());

        yield return 0;
    }


    protected override void UIUpdate()
    {
        base.UIUpdate();
    }

    /// <summary>
    /// 戦闘中フレーム数設定スライダー
    /// </summary>
    public void ScrollBerBattleFPS()
    {
        SAAudioManager.Play("RES_ID_SE_UI_TextCursor",false,2f);
        // This is the inverse of the mapping in UIInit. With numberOfSteps 3 and the slider at
        // 0.5, the result is (int)(0.5 * 2) = 1. The new level is stored at once, not when the
        // page closes.
        AccountManager.BattleFPS = (AppDefine.FPS_LEVEL)(int)(_scrollBerBattleFPS.value * (_scrollBerBattleFPS.numberOfSteps - 1));
    }

    /// <summary>
    /// 戦闘外フレーム数設定スライダー
    /// </summary>
    public void ScrollBerOtherFPS()
    {
        SAAudioManager.Play("RES_ID_SE_UI_TextCursor",false,2f);
        AccountManager.OtherFPS = (AppDefine.FPS_LEVEL)(int)(_scrollBerOtherFPS.value * (_scrollBerOtherFPS.numberOfSteps - 1));
    }


    /// <summary>
    /// UIに登録されている定義済みのボタンを押した時のアクション
    /// </summary>
    protected override void UIButtonClicked(UIButton btn)
    {
        switch (btn.name)
        {
            case "btOk":
                ContentRoot.BackPage();
                // Only the out-of-battle level is applied to the app here. The battle level is
                // only stored in AccountManager.
                AppManager.SetFrameLate(AccountManager.OtherFPS); //閉じた時点での値をアプリに反映しておく
                break;
            case "btNo":
                // All three settings are put back to the values saved in UIInit. The app frame
                // rate is not reapplied here.
                AccountManager.BattleFPS = _defaultBattleFPS;
                AccountManager.OtherFPS = _defaultOtherFPS;
                AccountManager.PostFilterEnable = _defaultPostFilterEnable;
                ContentRoot.BackPage();
                break;

            default:
                break;
        }

    }

    /// <summary>
    /// イベントデリゲートを追加する
    /// </summary>
    IEnumerator coWaitAddEventDelegate()
    {
        yield return null;
        //ポストフィルターオンオフ設定トグル
        postFilterEnableSettingToggle.onChange.Add(new EventDelegate(this, "setPostFilterSetting"));
    }

    /// <summary>
    /// ポストフィルターオンオフ設定処理
    /// </summary>
    public void setPostFilterSetting() {
        if (AccountManager.IsEnableNotification)
        {
            SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close",false,2f);
        }
        else
        {
            SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting",false,2f);
        }
        // The stored flag is flipped rather than read from the toggle. It stays in step only while
        // every toggle change calls this once.
        AccountManager.PostFilterEnable = (AccountManager.PostFilterEnable) ? false : true;
    }

    protected override void GNaviSetting()
    {
        // テスト用
    }


}
