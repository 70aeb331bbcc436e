/*
 * Shows three recording settings (movie recording, microphone and wipe) and hands their final
 * values to the caller when the dialog goes away. openDialog stores the starting values and the
 * close callback in a Sender. UIInit copies the values into reactive bool properties whose
 * subscriptions keep the on-marks and the dimming in step. Button clicks only flip those
 * properties. The wipe option is hidden and disabled when face capture is not supported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Kayac.Lobi.SDK;
using WeldaNex;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

/// <summary>
/// Lobiレック設定ダイアログ
/// </summary>
public class UIPageCommon_LobiRecSettingDialog : UIAnimatorPageAppBase
{
	const string RES_ID_DIALOG = "RES_ID_UIPAGECOMMON_LOBIRECSETTINGDIALOG";

	Sender sender;

	/// <summary>
	/// Seeded from the Sender in UIInit and flipped by the buttons; their Value at destroy time is
	/// what the caller receives.
	/// </summary>
	BoolReactiveProperty _isMovieRecProperty;
	BoolReactiveProperty _IsEnableMicProperty;
	BoolReactiveProperty _IsEnableWipeProperty;

	[SerializeField] GameObject _movieRecOnMark;
	[SerializeField] UIWidget _movieRecToggle;

	[SerializeField] GameObject _enableMicOnMark;
	[SerializeField] UIWidget _enableMicToggle;
	
	[SerializeField] GameObject _enableWipeOnMark;
	[SerializeField] UIWidget _enableWipeToggle;
	[SerializeField] UIButton _btEnableWipe;

	/// <summary>
	/// Read once from LobiRecBridge; it decides whether the wipe button is shown and whether btWipe
	/// can change the wipe value.
	/// </summary>
	bool isEnableFaceCapture;


	protected override IEnumerator UIInit()
	{
		sender = GetSenderObject<Sender>();

		_isMovieRecProperty = new BoolReactiveProperty(sender.IsMovieRec);
		_IsEnableMicProperty = new BoolReactiveProperty(sender.IsEnableMic);
		_IsEnableWipeProperty = new BoolReactiveProperty(sender.IsEnableWipe );

		isEnableFaceCapture = LobiRecBridge.IsFaceCaptureSupported();

		_btEnableWipe.gameObject.SetActive( isEnableFaceCapture );

		// A UniRx ReactiveProperty pushes its current value on Subscribe, so the marks and alphas
		// match the starting state right away. The mic and wipe toggles are only dimmed to 0.5
		// while recording is off; their values can still be flipped.
		_isMovieRecProperty.Subscribe(isMovieRec =>
		{
			_movieRecOnMark.SetActive(isMovieRec);

			_enableMicToggle.alpha = (isMovieRec ? 1f : 0.5f);

			// The wipe alpha is changed only when face capture is supported, so the fixed 0.5 set
			// below for unsupported devices is not overwritten.
			if (isEnableFaceCapture)
				_enableWipeToggle.alpha = (isMovieRec ? 1f : 0.5f);
		});

		_IsEnableMicProperty.Subscribe(isEnableMic =>
		{
			_enableMicOnMark.SetActive(isEnableMic);
		});

		_IsEnableWipeProperty.Subscribe(isEnableWipe =>
		{
			_enableWipeOnMark.SetActive(isEnableWipe);
		});

		if (isEnableFaceCapture == false)
		{
			_btEnableWipe.enabled = isEnableFaceCapture;
			_btEnableWipe.SetState(UIButtonColor.State.Disabled, false );
			_enableWipeToggle.alpha = 0.5f;
		}
		
		// Fires when this page's GameObject is destroyed, however the page was closed, and passes
		// the three current values in the order recording, mic, wipe.
		this.OnDestroyAsObservable()
		.Subscribe(_ => sender.OnCloseDialog(_isMovieRecProperty.Value, _IsEnableMicProperty.Value, _IsEnableWipeProperty.Value));

		yield return 0;
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		// Buttons are matched by GameObject name, and btWipe changes nothing without face capture.
		switch (btn.name)
		{
			case "btClose":
				ContentRoot.BackPage();
				break;
			case "btRec":
				_isMovieRecProperty.Value = !_isMovieRecProperty.Value;
				break;
			case "btMic":
				_IsEnableMicProperty.Value = !_IsEnableMicProperty.Value;
				break;
			case "btWipe":
				if ( isEnableFaceCapture )
					_IsEnableWipeProperty.Value = !_IsEnableWipeProperty.Value;
				break;
		}
	}

	/// <summary>
	/// The close button plays the back/close sound and the three toggles share the selecting sound;
	/// any other button name plays nothing here.
	/// </summary>
	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		switch (btn.name)
		{
			case "btClose":
				SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close", false, 2.0f);
				break;
			case "btRec":
			case "btMic":
			case "btWipe":
				SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2.0f);
				break;
		}
	}

	/// <summary>
	/// Uses the same over-frame/PageOpen choice as the other dialogs, logs a failed open and
	/// returns the result.
	/// </summary>
	public static bool openDialog(SAUIContentManager mng, bool isMovieRec, bool IsEnableMic, bool IsEnableWipe, Action<bool ,bool, bool> onCloseDialog)
	{
		SAUIOverFrameManager overFrameMng = mng as SAUIOverFrameManager;
		bool ret = false;

		Sender sender = new Sender(isMovieRec, IsEnableMic, IsEnableWipe, onCloseDialog);

		if (overFrameMng != null)
		{
			ret = overFrameMng.PageOpenOverFrame(RES_ID_DIALOG, sender);
		}
		else
		{
			ret = mng.PageOpen(RES_ID_DIALOG, sender, true);
		}
		if (!ret) { AppDebug.LogError("UIPageCommon_LobiRecSettingDialog.openDialog: ダイアログのオープンに失敗"); }

		return ret;
	}
	
	protected override void GNaviSetting() { }

	class Sender : SAUIContentBase.SenderBase
	{
		public Sender(bool isMovieRec, bool isEnableMic, bool isEnableWipe, Action<bool, bool, bool> onCloseDialog)
		{
			IsMovieRec = isMovieRec;
			IsEnableMic = isEnableMic;
			IsEnableWipe = isEnableWipe;
			OnCloseDialog = onCloseDialog;
		}

		public bool IsMovieRec { get; private set; }
		public bool IsEnableMic { get; private set; }
		public bool IsEnableWipe { get; private set; }
		public Action<bool ,bool, bool> OnCloseDialog { get; private set; }
	}
}
