/*
	概要：ラベルとトグルボタンを表示するオブジェクトの動作制御を行うスクリプト。

*/
using System;
using UnityEngine;

public class UICommonObject_ToggleLabel : AppCustomBehaviour
{
	public UIToggle SettingToggle
	{
		get { return this._settingToggle; }
		set { this._settingToggle = value; }
	}
	[SerializeField]
	private UIToggle _settingToggle;
	[SerializeField]
	private UILabel _labelText = null;

	private Action<LocalPush.NOTIFICATION_OPTION_TYPE> _callback;
	private LocalPush.NOTIFICATION_OPTION_TYPE _optionType;

	public LocalPush.NOTIFICATION_OPTION_TYPE OptionType
	{
		get
		{
			return _optionType;
		}
	}

	public  UILabel busyTextLabel;

	/// <summary>
	/// Binds the toggle to a notification option: shows the saved value and the option's display
	/// name, and stores the type and callback that changeState reports back.
	/// </summary>
	public void setState(LocalPush.NOTIFICATION_OPTION_TYPE type, Action<LocalPush.NOTIFICATION_OPTION_TYPE> callback )
	{
		// Client Option値を取得
		bool typeValue = AccountManager.Instance.getNotificationOptionValue( type );
		string typeName = LocalPush.NOTIFICATION_OPTION_TYPES[ type ];
		
		this.SettingToggle.value = typeValue;
		AppDebug.Log("SettingToggle.value = " + this.SettingToggle.value + " ----------------");
		// A null name leaves the label text unchanged.
		if( typeName != null )
		{
			this._labelText.text = typeName;
		}
		// 選択されたボタンのタイプを保持
		_optionType = type;
		// 設定されたコールバックを設定
		_callback = callback;
	}
	
	/// <summary>
	/// Sets only the toggle and the optional label; the stored type and callback stay as they were.
	/// </summary>
	public  void  setState( bool isEnable , string labelText = null )
	{
		_settingToggle.value = isEnable;
		if( labelText != null )
		{
			this._labelText.text = labelText;
		}
	}

	/// <summary>
	/// Does nothing until the type-based setState has supplied a callback; after that it passes the
	/// stored option type to it.
	/// </summary>
	private void changeState()
	{
		// 選択されたインスタンスが破棄されている場合はスルー
		if( this._callback == null ) return;
		
		// コールしたインスタンスにcallbackを戻す
		_callback( this._optionType );
	}
}
