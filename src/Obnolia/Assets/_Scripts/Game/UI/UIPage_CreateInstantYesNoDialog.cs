/// <summary>
/// 即時作成用のはいいいえダイアログページ
/// ユニット作成を途中で離脱した際に、完了できなかった場合
/// バックグラウンドで復旧させるかのダイアログを作成する
/// </summary>

using UnityEngine;
using WeldaNex;

public class UIPageMypage_CreateInstantYesNoDialog: UIPageCommon_YesNoDialog
{

	private const string RES_ID_INSTANT_DIALOG = "RES_ID_UIPAGEMYPAGE_CREATEINSTANTYESNODIALOG";

	//インスタンス生成した際にコールバックからSummonorderDialogを実行できるようにしている
	private static SenderCraeteInstantYesNoDialog senderInstantYesNoDialog = new SenderCraeteInstantYesNoDialog();

	protected class SenderCraeteInstantYesNoDialog: Sender{
	}

	//コールバック時に前回の値が残るので
	//updateでテキストを書き直し
	private void Update()
	{
		_messageLabel.text = senderInstantYesNoDialog._message;
	}

	/// <summary>
	/// This only changes the shared sender; an open dialog shows the new text on its next Update.
	/// </summary>
	public static void setMessage(string message){
		senderInstantYesNoDialog._message = message;
	}

	//SummonorderDialogと同等のダイアログの表示
	public static bool openDialog(SAUIContentManager mng, string title, string message, string processingID = "", System.Action<bool> callback = null, string yesText = "", string noText = "", System.Action deleteCallBack = null) {

		// The cast gives null for a manager that is not an over-frame manager, and then the page
		// opens through plain PageOpen instead.
		SAUIOverFrameManager mngOverFrame = mng as SAUIOverFrameManager;
		bool isOpenSuccess = false;

		// Every value goes into the one static sender, so calling this again overwrites what an
		// already open dialog reads.
		senderInstantYesNoDialog._title = title;
		senderInstantYesNoDialog._message = message;
		senderInstantYesNoDialog._processingID = processingID;
		senderInstantYesNoDialog._callback = callback;
		senderInstantYesNoDialog._yesText = yesText;
		senderInstantYesNoDialog._noText = noText;
		senderInstantYesNoDialog._deleteCallBack = deleteCallBack;

		if (mngOverFrame != null)
			isOpenSuccess = mngOverFrame.PageOpenOverFrame(RES_ID_INSTANT_DIALOG,senderInstantYesNoDialog);
		else
			isOpenSuccess = mng.PageOpen(RES_ID_INSTANT_DIALOG, senderInstantYesNoDialog);

		if (isOpenSuccess == false) AppDebug.LogError("UIPageMypage_CreateInstantYesNoDialog.openDialog: ダイアログのオープンに失敗 title=" + title + ", msg=" + message);
		return isOpenSuccess;

	}
}
