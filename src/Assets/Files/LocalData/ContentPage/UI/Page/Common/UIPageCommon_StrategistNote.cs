/*
 * Shows a notes page with mission and rival badge counts supplied by the opener, fills
 * recommendation text from a cached-or-fetched web result, and routes its buttons to other pages,
 * dialogs or screens. The mission count flows both ways: the opener's Sender supplies it, the
 * mission page reports new counts back through setupMissionButton, and each update is forwarded to
 * the Sender's UpdateCallback so the opener can keep its own display in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;

public class UIPageCommon_StrategistNote : UIAnimatorPageAppBase
{
	public class Sender : SAUIContentBase.SenderBase
	{
		public int MissionClearCount { get; set; }

		public int NewRivalCount { get; set; }

		/// <summary>
		/// Invoked with every count the mission badge is set to, including the initial one applied
		/// in UIInit.
		/// </summary>
		public Action<int> UpdateCallback { get; set; }
	}

	[SerializeField]
	private UILabel _labelTodayRecommend;

	[SerializeField]
	private UILabel _pickupUnitInfo1;

	[SerializeField]
	private UILabel _pickupUnitInfo2;

	[SerializeField]
	private UILabel _labelMissionClearCnt;

	[SerializeField]
	private UILabel _labelNewRivalCnt;

	private Sender _sender;

	protected override IEnumerator UIInit()
	{
		// Must be assigned before setupMissionButton runs, because that method calls the sender's
		// callback.
		_sender = GetSenderObject<Sender>();
		setupMissionButton(_sender.MissionClearCount);
		setupRivalButton(_sender.NewRivalCount);
		// Sent with no parameters; labels keep their current text when a list is null or too
		// short, e.g. a single unit entry fills only the first pickup label.
		SAManagerBase<AppWWWManager>.Instance.PreloadCacheOrWWWCall(new Dictionary<string, string>(), delegate(API_user_getTodayRecommend.result result)
		{
			if (result.todayRecommendList != null && result.todayRecommendList.Count > 0)
			{
				_labelTodayRecommend.text = result.todayRecommendList[0].TEXT;
			}
			if (result.todayRecommendUnitList != null)
			{
				if (result.todayRecommendUnitList.Count > 0)
				{
					_pickupUnitInfo1.text = result.todayRecommendUnitList[0].TEXT;
				}
				if (result.todayRecommendUnitList.Count > 1)
				{
					_pickupUnitInfo2.text = result.todayRecommendUnitList[1].TEXT;
				}
			}
		});
		yield return null;
	}

	protected override void UIInitEnd()
	{
		base.UIInitEnd();
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "btClose":
			ContentRoot.BackPage();
			break;
		case "btInstruction":
			UIPageCommon_WebViewDialog.openDialog(ContentRoot, URL_LIST.GetURL(URL_DEF.INSTRUCTION));
			break;
		case "btCalendar":
			UIPageCommon_WebViewDialog.openDialog(ContentRoot, URL_LIST.GetURL(URL_DEF.CALENDAR));
			break;
		// Hands setupMissionButton to the mission page as its callback, so count changes there
		// refresh this badge and are passed on to this page's opener.
		case "btMission":
			(ContentRoot as SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGEMISSION_MAIN", new UIPageMission_Main.Sender
			{
				UpdateCallback = setupMissionButton
			});
			break;
		case "btDeckNote":
			SAUISystemManager.setScreenChange("RES_ID_UISCREENRIVAL");
			break;
		case "btCreatureList":
			SAUISystemManager.setScreenChange("RES_ID_UISCREENOTHER", "RES_ID_UIPAGEOTHER_LIBRARY");
			break;
		case "btUnitGetPlan":
			(ContentRoot as SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGECOMMON_UNITGETPLAN");
			break;
		}
	}

	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		switch (btn.name)
		{
		case "btUnitGetPlan":
		case "btCreatureList":
		case "btDeckNote":
		case "btMission":
		case "btCalendar":
		case "btInstruction":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
			break;
		case "btClose":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close");
			break;
		}
	}

	protected override void GNaviSetting()
	{
	}

	public void setupMissionButton(int count)
	{
		// The badge shows only for positive counts, e.g. 3 shows "3" and 0 hides it; the text is
		// written either way.
		_labelMissionClearCnt.cachedGameObject.SetActive(count > 0);
		_labelMissionClearCnt.text = count.ToString();
		_sender.UpdateCallback(count);
	}

	public void setupRivalButton(int count)
	{
		_labelNewRivalCnt.cachedGameObject.SetActive(count > 0);
		_labelNewRivalCnt.text = count.ToString();
	}
}
