/*
 * Shows the device battery percentage, level icon and charging icon, refreshing from Update once
 * per UPDATE_SPAN_SEC through BatteryInfoBinding. A level of -1 hides all battery widgets; any
 * other level picks a sprite from a threshold table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIObjectCommon_PhoneInfo : WeldaNex.SACustomBehaviour
{
    public const float UPDATE_SPAN_SEC = 1f;
    /// <summary>
    /// Entries are listed from the highest threshold down, and getBatteryIconSpriteName depends on
    /// this order.
    /// </summary>
    private Dictionary<float, string> BATTERY_ICON_SPRITE_NAME = new Dictionary<float, string>()
    {
        { 0.85f, "CommonUI_phone_info_04" },
        { 0.60f, "CommonUI_phone_info_03" },
        { 0.35f, "CommonUI_phone_info_02" },
        { 0.10f, "CommonUI_phone_info_01" },
        { 0.00f, "CommonUI_phone_info_00" },
    };
	
    [SerializeField]
    private UISprite _networkIcon;
    [SerializeField]
    private UILabel _labelNetwork;
	
    [SerializeField]
    private UILabel _labelTime;
	
    [SerializeField]
    private UISprite _batteryIcon;
    [SerializeField]
    private UISprite _chargeIcon;
    [SerializeField]
    private UILabel _labelBatteryInfo;
    
    /// <summary>
    /// Seconds until the next refresh; starting at 0 makes the first Update refresh at once.
    /// </summary>
    private float counter;
    
    private void Update()
    {
        counter -= Time.deltaTime;
        if (counter <= 0f)
        {
            counter = UPDATE_SPAN_SEC;
            // Errors from the native binding are logged, so one failure does not stop later
            // refreshes.
            try
            {
                updateBatteryInfo();
            }
            catch (Exception ex)
            {
                AppDebug.LogError("UIObjectCommon_PhoneInfo Update() : " + ex);
            }
        }
    }
    
    private void updateBatteryInfo()
    {
        float batteryLevel = BatteryInfoBinding.GetBatteryLevel();
        int batteryState = BatteryInfoBinding.GetBatteryState();
        
        bool visible = batteryLevel != -1f;
        this._labelBatteryInfo.gameObject.SetActive(visible);
        this._batteryIcon.gameObject.SetActive(visible);
        this._chargeIcon.gameObject.SetActive(visible);
        if (!visible)
        {
            return;
        }
        
        // Floors the percentage, so a level of 0.876 shows 87%.
        this._labelBatteryInfo.text = Mathf.FloorToInt(100f * batteryLevel) + "%";
        this._batteryIcon.spriteName = this.getBatteryIconSpriteName(batteryLevel);
        
        // 充電中かどうか
        bool charging =
        //NOTE: 以下のステータスだった際に充電中とする
            batteryState == 1;// Full or Charging
        // Only state 1 counts as charging; any other state hides the icon that was shown above.
        this._chargeIcon.gameObject.SetActive(charging);
    }
    
    private string getBatteryIconSpriteName(float batteryLevel)
    {
        // バッテリー残量に応じたスプライトをセットする
        KeyValuePair<float, string> pair = this.BATTERY_ICON_SPRITE_NAME
            .FirstOrDefault(info => info.Key <= batteryLevel);
        // The match is the first threshold at or below the level, so 0.5 passes 0.85 and 0.60 and
        // gets the 0.35 sprite; no match yields the default pair and falls through to the 0 entry.
        if (!pair.Equals(default(KeyValuePair<float, string>)))
        {
            return pair.Value;
        }
        
        //取得出来なかったらNoneを設定
        return this.BATTERY_ICON_SPRITE_NAME[0f];
    }
    
    // ネットワークの情報（アンテナ、機内モード）を設定するのを停止
    private void updateNetworkInfo()
    {
        bool isAirplaneMode = true;
        this._networkIcon.gameObject.SetActive(isAirplaneMode);
        this._labelNetwork.gameObject.SetActive(!isAirplaneMode);
        
        //アンテナ状態、
        //取得した情報に合わせてUI反映する。機内モードの場合は表示しない
        if (isAirplaneMode)
        {
            this._networkIcon.spriteName = string.Empty;
        }
        else
        {
            this._labelNetwork.text = string.Empty;
        }
    }
    
    private void updateDateInfo()
    {
        //ステータスが不要のためスルー
        this._labelTime.text = string.Empty;
    }
}
