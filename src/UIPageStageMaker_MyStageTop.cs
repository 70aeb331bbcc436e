/*
 * Top page for the player's own stages, with a released tab and a stock tab. Init sets the
 * "isUpdate" stack flag to false, highlights the released tab and loads the RELEASE list. The tab
 * buttons recolor the labels, move the cursor and reload the list for that tab. Tapping a stage
 * cell opens the play dialog over this page with the stage code and current list type. When this
 * page is idle again and the flag is true, it reloads the current list and clears the flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using WeldaNex;

public class UIPageStageMaker_MyStageTop : UIPageStageMaker_PlayBase
{
	[SerializeField]
	private UILabel _openLabel;
	[SerializeField]
	private UILabel _stockLabel;
	private List<UILabel> _tabButtonLabelList;

	/// <summary>
	/// メニュー初期化
	/// </summary>
	protected override IEnumerator UIInit ()
	{
		yield return StartCoroutine (base.UIInit ());

		// Must be stored before OnStateIdle_OtherPageOpenCheck unboxes it as Boolean.
		ContentRoot.Stack.set ("isUpdate", false);
		
		_tabButtonLabelList = new List<UILabel> (){ _openLabel, _stockLabel };
		// The released tab label gets the on color and the other gets the off color.
		_tabButtonLabelList.ForEach (label => label.color = (label == _openLabel ? _tabOnLabelColor : _tabOffLabelColor));
		
		OpenListPage (ListType.RELEASE, String.Empty, String.Empty, String.Empty, false);
		
		yield return 0;
	}

	/// <summary>
	/// ボタンイベント
	/// </summary>
	protected override void UIButtonClicked (UIButton btn)
	{
		SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
		
		switch (btn.name) {
		case "ToOpenButton":
			_tabButtonLabelList.ForEach (label => label.color = (label == _openLabel ? _tabOnLabelColor : _tabOffLabelColor));
			_selectCursor.position = new Vector3 (btn.transform.position.x, _selectCursor.position.y);
			OpenListPage (ListType.RELEASE, String.Empty, String.Empty, String.Empty, false);
			break;
		case "ToStockButton":
			_tabButtonLabelList.ForEach (label => label.color = (label == _stockLabel ? _tabOnLabelColor : _tabOffLabelColor));
			_selectCursor.position = new Vector3 (btn.transform.position.x, _selectCursor.position.y);
			OpenListPage (ListType.STOCK, String.Empty, String.Empty, String.Empty, false);
			break;
		}
		// Checked after the switch; any button whose name contains this text is treated as a stage
		// cell, and its value supplies STAGE_CODE.
		if (btn.name.Contains ("UIObject_StageMakeCell")) {
			UIObject_StageMakerPlayCell obj = btn.GetComponent<UIObject_StageMakerPlayCell> ();
			var page = ContentRoot as SAUIOverFrameManager;
			var sender = new UIPageStageMaker_PlayDialog.Sender (){
				StageId = ((UIObject_StageMakerPlayCell.DataObject)obj.GetValue ()).StageInfo.STAGE_CODE,
				CurrentListType = _currentListType
			};
			page.PageOpenOverFrame ("RES_ID_UIPageStageMaker_PlayDialog", sender);
		}
	}

	protected override Boolean OnStateIdle_OtherPageOpenCheck ()
	{
		// True means the list must be reloaded for the current tab.
		Boolean isUpdate = (Boolean)ContentRoot.Stack.get ("isUpdate");
		if (isUpdate == true) {
			OpenListPage (_currentListType, String.Empty, String.Empty, String.Empty, isUpdate);
			ContentRoot.Stack.set ("isUpdate", false);
		}
		
		return base.OnStateIdle_OtherPageOpenCheck ();
	}
}
