/*
 * Shows the first pending present from the main page's info and lets the player receive it.
 * getPresent sends every item REG_ID of that present to the receive API. If no characters come
 * back, it refreshes the list and either shows the next present or leaves. If characters come
 * back, it puts them on the stack as GetCreatureInfo and opens the character mix animation.
 * OnStateIdle_OtherPageOpenCheck then steps through those units each time the page returns to
 * idle, opening a detail page after a mix depending on the get division and moving to the next
 * unit afterwards. _isPageChange, _isPageChangeMix, _isPageChangeDetail and _beforeGetDiv carry
 * this state between calls.
 */
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;

public class UIPageMypage_Present : UIAnimatorPageAppBase
{
	private const string RES_ID_NPC_ICON = "RES_ID_I90400003_TIPS";
	public class Sender : SAUIContentBase.SenderBase
	{
		public UIPageMypage_Main main;
		public string GradeLabelText {
			get; set;
		}
		public string UIObject_MypageGradeView {
			get; set;
		}
	}

	[SerializeField]
	private UIObject_MypagePresentDialog _dialog;

	private Sender _sender;
	private bool _isPageChangeDetail;
	private bool _isPageChangeMix;
	private int _beforeGetDiv;
	private bool _isPageChange;

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<Sender>();
		Loader.Request<SAResourceManager.SpritePair>(RES_ID_NPC_ICON);
		// Waits until the loader finishes before the sprite is read below.
		yield return new WaitWhile(() => !Loader.IsLoadEnd);
		// With no presents, the dialog gets no present info but still gets the NPC sprite.
		if (_sender.main.MainPageInfo.presentList.Count > 0)
		{
			var info = _sender.main.MainPageInfo.presentList[0];
			if (SAUtility.IsNullOrEmpty(AppGNaviStaticParam.Instance.PremiumDate) == false)
			{
				_dialog.PremiumDate = AppGNaviStaticParam.Instance.PremiumDate;
			}
			_dialog.DialogInfo = info;
			_dialog.GradeLabelText = _sender.GradeLabelText;
		}
		_dialog.NPCSpritePair = Loader.Get<SAResourceManager.SpritePair>(RES_ID_NPC_ICON);
		yield return 0;
	}

	protected override void GNaviSetting()
	{
	}
	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
			case "btnRight":
				_dialog.moveRight();
				break;
			case "btnLeft":
				_dialog.moveLeft();
				break;
			case "btnReceive":
			case "btnSuppliedReceive":
				getPresent();
				break;
			case "btnPremium":

				(ContentRoot as SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGEGEM_PREMIUM");
				break;
		}

	}

	private void getPresent()
	{
		if (_sender.main.MainPageInfo.presentList != null && _sender.main.MainPageInfo.presentList.Count > 0 && _sender.main.MainPageInfo.presentList[0].PRESENT_ITEM_LIST.Count > 0)
		{
			var param = new Dictionary<string, string>();
			foreach (var info in _sender.main.MainPageInfo.presentList[0].PRESENT_ITEM_LIST)
			{
				// Keys are numbered from the current count, so three items give reg_id1, reg_id2
				// and reg_id3.
				var key = string.Format("reg_id{0}", param.Count + 1);
				param.Add(key, info.REG_ID.ToString());
			}
			// Added after the loop, so the count is only the reg_id keys; three items give
			// request_count 3.
			param.Add("request_count", param.Count.ToString());
			List<API_common.getUnitResult> presentCharaList = null;
			// presentCharaList is shared by both lambdas: the API callback sets it, and this one
			// opens the mix only when it holds characters.
			var sequence = new LoadSequenceHandler(ContentRoot, () =>
				{
					if (presentCharaList != null && presentCharaList.Count > 0)
					{
						var getInfo = new GetCreatureInfo();
						getInfo.SetUnitData(presentCharaList);
						ContentRoot.Stack.set(getInfo);
						UIPageCommon_CharaMix.OpenLWF(ContentRoot, LwfObject_CharaMix.SCREEN_PATTERN.PRESENT);
						_isPageChangeMix = true;
						// Remembers the first unit's GET_DIV and sets _isPageChange so that the
						// idle check takes over from here.
						_beforeGetDiv = getInfo.GetCurrentUnitData().GET_DIV;
						_isPageChange = true;
					}
				}, new WebAPICallHandler<API_present_receivePresent.result>(param,
					result =>
						{
							presentCharaList = result.presentCharaList;
							_isPageChangeMix = false;
							_isPageChangeDetail = false;
							_beforeGetDiv = 0;
							if (presentCharaList == null || presentCharaList.Count == 0)
							{
								// No characters came back: after main.ReceivePresent, show the new
								// first present, or go back once the content root is idle if none
								// is left.
								_sender.main.ReceivePresent();
								if (_sender.main.MainPageInfo.presentList.Count > 0)
								{
									_dialog.DialogInfo = _sender.main.MainPageInfo.presentList[0];
								}
								else
								{
									SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () => ContentRoot.BackPage());
								}

							}
							AppGNaviStaticParam.Instance.VimCount = result.CurrentVm;
							AppGNaviStaticParam.Instance.GemCount = result.CurrentGem;
							// Delivery info is applied only when it exists and has a positive
							// point value.
							if (result.deliveryInfo != null && result.deliveryInfo.deliveryPoint > 0)
							{
								_sender.main.updateGladeView(result.deliveryInfo);
								_sender.main.MainPageInfo.deliveryInfo = result.deliveryInfo;
							}
						}, ContentRoot));
			sequence.StartSequence();
		}
	}

	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		AppDebug.Log("OnStateIdle_OtherPageOpenCheck()");
		if (_isPageChange == false)
		{
			return base.OnStateIdle_OtherPageOpenCheck();
		}
		// Replaces the division remembered at open time with the value stored under
		// STACK_GET_CREATURE_RESULT.
		_beforeGetDiv = (int)SAStackManager.get("STACK_GET_CREATURE_RESULT");
		AppDebug.Log("_beforeGetDiv = " + _beforeGetDiv);
		AppDebug.Log("_isPageChangeDetail = " + _isPageChangeDetail);
		AppDebug.Log("_isPageChangeMix = " + _isPageChangeMix);
		var getInfo = ContentRoot.Stack.get<GetCreatureInfo>();
		// Advances to the next unit after a detail page was shown, or after a mix with division 3,
		// which opens no detail page.
		if(_isPageChangeDetail || (_isPageChangeMix && _beforeGetDiv == 3))
		{
			_isPageChangeMix = false;
			_isPageChangeDetail = false;
			getInfo.SetNextUnit();
			// No unit left: restore BGM volume to 1.0, then either advance the tutorial or refresh
			// the presents.
			if(getInfo.GetCurrentUnitData() == null)
			{
				SAAudioManager.SetVolumeAtType(AUDIO_TYPE.BGM, 1.0f);
				if(AppTutorialManager.Instance.IsTutorialMode)
				{
					AppTutorialManager.Instance.CallNextStep(ContentRoot);

				}
				else
				{
					_sender.main.ReceivePresent();
					if (_sender.main.MainPageInfo.presentList.Count > 0)
					{
						_isPageChangeMix = false;
						_isPageChangeDetail = false;
						_beforeGetDiv = 0;
						_dialog.DialogInfo = _sender.main.MainPageInfo.presentList[0];
					}
					else
					{
						ContentRoot.BackPage();
					}
				}

			}
			else
			{
				// Another unit remains, so play the mix again with that unit's own GET_DIV.
				_isPageChangeMix = true;
				_beforeGetDiv = getInfo.GetCurrentUnitData().GET_DIV;
				UIPageCommon_CharaMix.OpenLWF(ContentRoot, LwfObject_CharaMix.SCREEN_PATTERN.PRESENT);
			}
		}
		else if(_isPageChangeMix)
		{
			_isPageChangeMix = false;
			_isPageChangeDetail = false;
			var unitData = getInfo.GetCurrentUnitData();
			// Division 1 restores the before values into charaInfo and opens the detail page with
			// false. Division 2 opens it with true when unit data exists. Both set
			// _isPageChangeDetail so the next idle check advances.
			switch (_beforeGetDiv)
			{
				case 1: //強化
					SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () =>
						{
							unitData.charaInfo.TOTAL_ATTACK = unitData.BEFORE_ATTACK;
							unitData.charaInfo.TOTAL_HP = unitData.BEFORE_HP;
							unitData.charaInfo.TOTAL_SPEED = unitData.BEFORE_SPEED;
							unitData.charaInfo.INTERVAL_GET_EXP = unitData.INTERVAL_GET_EXP;
							unitData.charaInfo.NEXT_LEVEL_EXP = unitData.NEXT_LEVEL_EXP;
							unitData.charaInfo.LEVEL = unitData.CURRENT_LEVEL;
							UIPageCommon_ServantDetail.openServantDetail_getResult (ContentRoot, unitData, false ,false, false);
							_isPageChangeDetail = true;
						});
					break;
				case 2: //進化
					if(unitData != null)
					{
						SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () =>
							{
								UIPageCommon_ServantDetail.openServantDetail_getResult (ContentRoot, unitData, true, false, false);
								_isPageChangeDetail = true;
							});
					}
					break;
				case 3:
					break;
			}
		}
		AppDebug.Log("OnStateIdle_OtherPageOpenCheck()_");
		return base.OnStateIdle_OtherPageOpenCheck();
	}
}
