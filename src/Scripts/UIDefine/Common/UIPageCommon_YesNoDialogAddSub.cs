// The game's own page, missing from the first commit, written from its callers: the yes/no dialog with a sub message under the message.
using System;
using System.Collections;
using UnityEngine;
using WeldaNex;

/// <summary>
/// 補足文つきのはい／いいえダイアログ
/// </summary>
public class UIPageCommon_YesNoDialogAddSub : UIPageCommon_YesNoDialog
{
	private const string RES_ID_DIALOG = "RES_ID_UIPAGECOMMON_YESNODIALOGADDSUB";

	[SerializeField]
	protected UILabel _subMessageLabel;

	protected class SenderAddSub : Sender
	{
		public string _subMessage { get; set; }
	}

	protected override IEnumerator UIInit()
	{
		yield return StartCoroutine(base.UIInit());
		var sender = _sender as SenderAddSub;
		SetText(_subMessageLabel, sender != null ? sender._subMessage : string.Empty);
	}

	/// <summary>
	/// ダイアログを開く
	/// </summary>
	public static bool openDialog(SAUIContentManager mng, string title, string message, string subMessage, string processingID = "", Action<bool> callback = null, string yesText = "", string noText = "", Action deleteCallBack = null)
	{
		var sender = new SenderAddSub()
		{
			_title = title,
			_message = message,
			_subMessage = subMessage,
			_processingID = processingID,
			_callback = callback,
			_yesText = yesText,
			_noText = noText,
			_deleteCallBack = deleteCallBack
		};
		return OpenPage(mng, RES_ID_DIALOG, sender, title, message);
	}
}
