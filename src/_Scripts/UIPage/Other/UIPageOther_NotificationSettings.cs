/*
 * Shows the notification settings page: one master toggle plus one toggle row per notification
 * option type. UIInit waits for the row prefab to load, sets the master toggle from the stored
 * flag and builds the rows. It starts coWaitAddEventDelegate, which attaches the change handlers
 * one frame later. Each handler saves its value to AccountManager, flushes PlayerPrefs and asks
 * LocalPush to reschedule notifications. While LocalPush is busy, UIUpdate hides the toggles and
 * shows a loading object instead.
 */
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;

public class UIPageOther_NotificationSettings : UIAnimatorPageAppBase
{
    [SerializeField]
    public UILabel
        iOS_CautionText;

    [SerializeField]
    public GameObject
        toggleParent;

    [SerializeField]
    private GameObject
        _objLoading;    

    [SerializeField]
    public UIToggle
        allNotificationsSettingToggle;

    [SerializeField]
    private UITable
        _contentTabletMaster;

    [SerializeField]
    private UITable
        _contentTableOptions;

    /// <summary>
    /// Maps each option type to its row. It is filled once in UIInit from the keys of
    /// NOTIFICATION_OPTION_TYPES, so each type has exactly one row.
    /// </summary>
    private Dictionary<LocalPush.NOTIFICATION_OPTION_TYPE, UICommonObject_ToggleLabel>
        _pushOptionList;								//! プッシュ表示オプションリスト

    private const string RES_ID_UICOMMONOBJECT_TOGGLELABEL = "RES_ID_UICOMMONOBJECT_TOGGLELABEL";

    //! 通知通知オブジェクトクラス
    private FelloPush _pushObject;

    #region UIPageAppBase Routines

    /// <summary>
    /// 非同期内部初期化関数.
    /// </summary>
    protected override IEnumerator UIInit()
    {
        _pushObject = LocalPush.Instance.PushObject;
        iOS_CautionText.gameObject.SetActive(false);
        _contentTabletMaster.Reposition();
        // The prefab must finish loading before GetResource can return it, so the loop below polls
        // IsLoadEnd once per frame.
        ContentRoot.LoadRequest( RES_ID_UICOMMONOBJECT_TOGGLELABEL );
        while( !ContentRoot.IsLoadEnd ) yield return 0;

        allNotificationsSettingToggle.value = AccountManager.IsEnableNotification;
        var prefPushOption = ContentRoot.GetResource<GameObject>( RES_ID_UICOMMONOBJECT_TOGGLELABEL );
        _pushOptionList = new Dictionary<LocalPush.NOTIFICATION_OPTION_TYPE, UICommonObject_ToggleLabel> ();

        foreach (LocalPush.NOTIFICATION_OPTION_TYPE optKey in LocalPush.NOTIFICATION_OPTION_TYPES.Keys) {
            var pushOption = SACustomBehaviour.CreateWork(
                prefPushOption, _contentTableOptions.transform)
                .GetComponent<UICommonObject_ToggleLabel>();
            // The row gets its option key and setNotificationSetting as its callback, so the row
            // can report changes for its own type.
            pushOption.setState(optKey, setNotificationSetting);
            // The current row count becomes a name prefix, so the first row is named "_0_..." and
            // the second "_1_...".
            pushOption.name = "_" + _pushOptionList.Count + "_" + pushOption.name;
            _pushOptionList.Add (optKey, pushOption);
        }

        _contentTableOptions.Reposition ();

        // The change handlers are attached in a separate coroutine rather than here, so the values
        // above are set before any handler is listening.
        StartCoroutine (coWaitAddEventDelegate ());

        yield return 0;
    }

    /// <summary>
    /// UIUpdates this instance.
    /// </summary>
    protected override void UIUpdate()
    {
        base.UIUpdate();
        toggleParent.SetActive(!LocalPush.Instance.isBusy);
        _objLoading.gameObject.SetActive(LocalPush.Instance.isBusy);
    }
    
    private IEnumerator coWaitAddEventDelegate ()
    {
        // Waits one frame before the onChange lists receive their delegates.
        yield return null;

        //全体設定
        allNotificationsSettingToggle.onChange.Add (new EventDelegate (this, "setAllNotificationSetting")); 

        //詳細設定
        foreach (LocalPush.NOTIFICATION_OPTION_TYPE type in _pushOptionList.Keys) {
            // Each row's toggle calls that row's own changeState, not a method on this page.
            _pushOptionList [type].SettingToggle.onChange.Add (new EventDelegate (_pushOptionList [type], "changeState"));
        }
    }
    
    /// <summary>
    /// 設定チェンジ ハンドラ
    /// </summary>
    public void setAllNotificationSetting ()
    {
        // The sound depends on the stored value before it is overwritten. If notifications were
        // enabled, this change turns them off, so the close sound plays.
        if (AccountManager.IsEnableNotification) {
            SAAudioManager.Play( "RES_ID_SE_UI_Button_Back_or_Close",false,2.0f);
        } else {
            SAAudioManager.Play( "RES_ID_SE_UI_Button_Selecting",false,2.0f);
        }
        var enabled = allNotificationsSettingToggle.value;
        AccountManager.IsEnableNotification = enabled;		
        // The rows are updated before PlayerPrefs.Save. Turning notifications off clears every
        // option value, and those cleared values are saved in the same flush.
        updatePushOptionState (enabled);
        PlayerPrefs.Save ();
        
        // The push object receives the flag just stored, which equals the master toggle's value.
        _pushObject.SetNotificationsEnabled (AccountManager.IsEnableNotification);
        
        LocalPush.Instance.appointomentNotification ();
    }

    /// <summary>
    /// 設定チェンジ ハンドラ
    /// </summary>
    public void setNotificationSetting (LocalPush.NOTIFICATION_OPTION_TYPE optType)
    {		
        // This reads the stored option value before it is replaced, so a true value means the
        // option is being switched off.
        if (AccountManager.Instance.getNotificationOptionValue (optType)) {
            SAAudioManager.Play( "RES_ID_SE_UI_Button_Back_or_Close",false,2.0f);        
        } else {
            SAAudioManager.Play( "RES_ID_SE_UI_Button_Selecting",false,2.0f);        
        }
        // The new value is read from the row's toggle for this type.
        AccountManager.Instance.setNotificationOptionValue (optType, _pushOptionList [optType].SettingToggle.value);
        PlayerPrefs.Save ();
        
        LocalPush.Instance.appointomentNotification ();
    }
    
    /// <summary>
    /// 詳細ボタンの更新
    /// </summary>
    private void updatePushOptionState (bool isEnabled)
    {
        foreach (LocalPush.NOTIFICATION_OPTION_TYPE optKey in _pushOptionList.Keys) {
            UICommonObject_ToggleLabel option = _pushOptionList [optKey];
            // Enabling makes the rows clickable and fully opaque again but leaves their values as
            // they are. Disabling forces each row to false, locks it, dims it to 30% alpha and
            // stores false for that option.
            if (isEnabled) {
                option.SettingToggle.enabled = true;
                option.gameObject.GetComponent<UIWidget> ().alpha = 1f;
            } else {
                option.SettingToggle.value = false;
                option.SettingToggle.enabled = false;
                option.gameObject.GetComponent<UIWidget> ().alpha = 0.3f;
                AccountManager.Instance.setNotificationOptionValue (optKey, option.SettingToggle.value );
            }
        }
    }
    
    protected override void UIButtonClicked (UIButton btn)
    {
        switch (btn.name) {
        // Clicks on these buttons do nothing here; setting changes arrive through the toggles'
        // onChange handlers.
        case "btSwitch" :
            break;

        case "btToggleLabel" :
            break;

        case "btOk" :
            ContentRoot.BackPage ();
            break;
        }
    }

    /// <summary>
    /// GNavigationセットアップ
    /// </summary>
    protected override void GNaviSetting ()
    {
    }

    protected override bool OnStateIdle_OtherPageOpenCheck ()
    {
        // Each idle check reapplies the enabled or dimmed look of the rows from the stored master
        // flag.
        updatePushOptionState( AccountManager.IsEnableNotification);
        return base.OnStateIdle_OtherPageOpenCheck ();
    }

    #endregion
}
