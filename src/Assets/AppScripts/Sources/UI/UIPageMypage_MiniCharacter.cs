/*
 * Shows a horizontally scrolled list of mini-character dialogs, one for each entry in the sender's
 * list, and treats whichever item UICenterOnChild has centered as the current selection. UIInit
 * loads the dialog prefab and builds the items through the scroll template. It fills each item and
 * notes which entry is in use, hooks the center callbacks, and one frame later centers directly on
 * that entry. The center callbacks keep _centerObj up to date, and the arrow, name, BBS and
 * disciple buttons all act on it. _closeStarted makes those callbacks return early once closing
 * begins, so no character is shown again.
 */
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using System.Collections;
using UnityEngine;

public class UIPageMypage_MiniCharacter : UIAnimatorPageAppBase
{

	private const string RES_ID_UIOBJECT_DIALOG = "RES_ID_UIOBJECTMYPAGE_MINICHARADIALOG";

	[SerializeField]
	private UIButton _btnRight;
	[SerializeField]
	private UIButton _btnLeft;
	[SerializeField]
	private UITemplate_ScrollGridBase _scrollTemplate;

	public class Sender : SAUIContentBase.SenderBase
	{
		public List<API_user_mainPage.miniCharaInfo> miniCharaList;
	}

	private Sender _sender;
	private UICenterOnChild _center;
	private GameObject _centerObj;
	private bool _closeStarted;
	/// <summary>
	/// Holds the items in the same order as the sender's list, so an index here is also an index
	/// into miniCharaList. Navigation finds the current position with IndexOf on this list.
	/// </summary>
	private List<GameObject> _miniCharaGOList = new List<GameObject>();

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<Sender>();
		ContentRoot.LoadRequest(RES_ID_UIOBJECT_DIALOG);
		// Waits frame by frame until the prefab load finishes, because GetResource below needs it.
		while(!ContentRoot.IsLoadEnd)
		{
			yield return 0;
		}

		// Stays 0 when no entry has USE_FLG 1, so the first item is centered; if several entries
		// have it, the last one wins.
		var nowUseIndex = 0;
		if(_sender.miniCharaList != null)
		{
			_miniCharaGOList = _scrollTemplate.Setup(ContentRoot.GetResource<GameObject>(RES_ID_UIOBJECT_DIALOG), _sender.miniCharaList.Count);
			var count = 0;

			foreach(var miniCharaInfo in _sender.miniCharaList)
			{
				var gm = _miniCharaGOList[count];
				var dialog = gm.GetComponent<UIObject_MypageMiniCharaDialog>();
				
				dialog.SetData(miniCharaInfo);
				// Only the first item starts with its character shown; UpdateOnCenterFinish later
				// sets visibility on every dialog.
				if(count != 0)
				{
					dialog.displayMiniChara(false);
				}
				
				if(miniCharaInfo.USE_FLG == 1)
				{
					//使用中のデシ
					nowUseIndex = count;
				}
				count++;
			}
			_center = GetComponentInChildren<UICenterOnChild>();
			_center.onCenter = UpdateOnCenter;
			_center.onFinished = UpdateOnCenterFinish;

			
		}


		yield return 0;
		_scrollTemplate.ResetPosition();
		if(_sender.miniCharaList != null)
		{
			_center.isDirectoryStart = true;
			// Jumps straight to the in-use entry: with three entries where the second has USE_FLG
			// 1, nowUseIndex is 1 and that item is centered.
			_center.CenterOnDirect(_miniCharaGOList[nowUseIndex].transform);
		}
	}

	protected override void OnCloseStart()
	{
		// Set before hiding the character, so center callbacks that fire during closing return
		// early and don't show it again.
		_closeStarted = true;
		if(_centerObj != null)
		{
			var dialog = _centerObj.GetComponent<UIObject_MypageMiniCharaDialog>();
			dialog.displayMiniChara(false);
		}

		base.OnCloseStart();
	}

	protected override void GNaviSetting()
	{
	}
	protected override void UIButtonClicked(UIButton btn)
	{

		switch(btn.name)
		{
			case "btnClose":
				ContentRoot.BackPage();
				break;
			// btnRight moves to the previous index and btnLeft to the next. At index 0 right does
			// nothing, and at the last index left does nothing, matching the buttons that
			// updateLRButtonDisp hides.
			case "btnRight":
				var currentIndex = _miniCharaGOList.IndexOf(_centerObj);
				if(currentIndex > 0)
				{
					_center.CenterOn(_miniCharaGOList[currentIndex - 1].transform);
				}
				break;
			case "btnLeft":
				var nextIndex = _miniCharaGOList.IndexOf(_centerObj);
				if(nextIndex < (_miniCharaGOList.Count - 1))
				{
					_center.CenterOn(_miniCharaGOList[nextIndex + 1].transform);
				}
				break;
			case "btnName":
				var dialog = _centerObj.GetComponent<UIObject_MypageMiniCharaDialog>();
				// Passes the centered entry's current name and id to the name change page; the
				// callback writes the new name back into that same dialog.
				var senderName = new UIPageMypage_DeshiNameChange.Sender(dialog.MiniCharaInfo.CHARA_NAME, dialog.MiniCharaInfo.CHARA_ID, (name) =>
					{
						dialog.ChangeName(name);
					});
				ContentRoot.PageOpen("RES_ID_UIPAGEMYPAGE_DESHINAMECHANGE", senderName, true);
				break;

			case "btnBBS":
				var dialogBBS = _centerObj.GetComponent<UIObject_MypageMiniCharaDialog>();
				var target = new MessageTargetInfo(MessageTargetCodeDiv.Disciple, dialogBBS.MiniCharaInfo.CHARA_ID, "弟子");
				UIPageMessageDialog_MessageView_BBS.OpenDialog(ContentRoot, target);
				break;

			case "btnDisciple":
				var dialogDisciple = _centerObj.GetComponent<UIObject_MypageMiniCharaDialog>();
				// Sends the centered entry's id with action_div 1. On success it copies the
				// entry's mascot paths into the shared static parameters and flags the mini
				// character for reload. It then clears the use flag on every dialog and sets it
				// only on the chosen one.
				var sequence = new LoadSequenceHandler(ContentRoot,
					new WebAPICallHandler<API_chara_updateMascot.result>(new Dictionary<string, string>
					   {
							{ "chara_id", dialogDisciple.MiniCharaInfo.CHARA_ID.ToString()},
							{ "action_div", "1"}
						},
						result =>
						{
							AppGNaviStaticParam.Instance.ReloadMiniChara = true;
							AppGNaviStaticParam.Instance.Mascot_Motion_File_Path = dialogDisciple.MiniCharaInfo.MASCOT_MOTION_FILE_PATH;
							AppGNaviStaticParam.Instance.Mascot_File_Path = dialogDisciple.MiniCharaInfo.MASCOT_FILE_PATH;
							var scrollList = GetComponentsInChildren<UIObject_MypageMiniCharaDialog>().ToList();
							foreach(var script in scrollList)
							{
								script.ChangeUseFlg(false);
							}
                            
							dialogDisciple.ChangeUseFlg(true);
						},ContentRoot));
				sequence.StartSequence();
		
				break;
			case "btnTips":
				SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
				UIPageCommon_OkDialog.openDialog(ContentRoot, "弟子",
												 "設定した弟子がバトルでオート指示を出したり、\n対戦に出場したりします。", false);
				break;
		}
	}

	private void UpdateOnCenter(GameObject centerObj)
	{
		if(_closeStarted)
		{
			return;
		}
		// Acts only when a different item becomes centered, so repeated calls for the same item
		// don't redo the button update.
		if(_centerObj != centerObj)
		{
			_centerObj = centerObj;
			updateLRButtonDisp();
			var dialog = _centerObj.GetComponent<UIObject_MypageMiniCharaDialog>();
			dialog.displayMiniChara(true);
		}

	}
	public void UpdateOnCenterFinish()
	{
		if(_closeStarted)
		{
			return;
		}

		var dialog = _centerObj.GetComponent<UIObject_MypageMiniCharaDialog>();
		// Shows the character on the centered dialog and hides it on every other dialog found
		// under this page.
		var scrollList = GetComponentsInChildren<UIObject_MypageMiniCharaDialog>().ToList();
		foreach(var script in scrollList)
		{
			script.displayMiniChara(dialog == script);
		}
	}

	private void updateLRButtonDisp()
	{
		// With 4 items at index 3, left is hidden (3 < 3 is false) and right is shown; at index 0,
		// right is hidden.
		var currentIndex = _miniCharaGOList.IndexOf(_centerObj);
		_btnLeft.gameObject.SetActive(currentIndex < (_miniCharaGOList.Count - 1));
		_btnRight.gameObject.SetActive(currentIndex > 0);
	}
}
