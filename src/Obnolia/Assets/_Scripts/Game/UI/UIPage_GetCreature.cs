/*
 * Shows the creatures that have not been received yet and then hands them out one at a time.
 * UIInit loads the prefabs, builds the scroll list from Sender.TmpStockCharaList, and resets the
 * stack entry "STACK_GET_CREATURE_RESULT" to -1. Pressing btGet puts a GetCreatureInfo holding the
 * list on ContentRoot.Stack and opens the CharaMix present animation. On each idle check, the
 * division code from the stack and two flags decide what happens next: open the servant detail
 * page, replay the animation for the next unit, or go back once no unit remains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;

public class UIPageMypage_GetCreature : UIPageAppBase
{
	//*************************************************************************
	//未受け取りクリ―チャー一覧ページ
	//*************************************************************************
	Sender _sender;

	[SerializeField]
	UILabel _labelInfo;

	[SerializeField]
	UITemplate_ScrollViewGenerator _servantListScrollGen;
	[SerializeField]
	GameObject _objOverBoard;

	/// <summary>
	/// Stays false until btGet is pressed; until then the idle check only defers to the base class.
	/// </summary>
	bool _isPageChange;
	/// <summary>
	/// True once a detail page has been opened for the current unit, so the next idle check moves
	/// on to the next unit.
	/// </summary>
	bool _isPageChangeDetail;
	/// <summary>
	/// True while the present animation has been opened for the current unit.
	/// </summary>
	bool _isPageChangeMix;
	/// <summary>
	/// Division code of the current unit. The idle check acts only on 1, 2 and 3.
	/// </summary>
	int _beforeGetDiv;

	public class Sender : SAUIContentBase.SenderBase
	{
		public List<API_common.getUnitResult> TmpStockCharaList { get; set; }
	}

    protected override IEnumerator UIInit()
    {
		Loader.Request("RES_ID_UIOBJECT_RESULTCREATURECELL");
		Loader.Request("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");
		Loader.Request<SAResourceManager.SpritePair>("RES_ID_COMMONUI_THUMB_FRAME_SKIN");
		Loader.Request<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01");

		// Waits until all four requested resources have loaded, because the Get calls below need
		// them.
		while(!Loader.IsLoadEnd) {
			yield return 0;
		}

		_sender = GetSenderObject<Sender>();

		_labelInfo.text = "未受け取りのクリ―チャーがあります。";

		GameObject obCellPrefab = Loader.Get<GameObject>("RES_ID_UIOBJECT_RESULTCREATURECELL");
		GameObject objThumbnailPrefab = Loader.Get<GameObject>("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");

		// The list is cast to object because the scroll generator's SetUp takes a List<object>.
		List<object> tempObject = _sender.TmpStockCharaList.Cast<object>().ToList();
		_servantListScrollGen.SetUp(obCellPrefab, tempObject, Loader.Get<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01"));

		// Cells without a UIObject_ResultCreatureCell component are skipped; every other cell gets
		// the loader and the thumbnail prefab.
		_servantListScrollGen.ScrollCellGenerator.CellList.
			Select(cell => cell.GetTransform().GetComponent<UIObject_ResultCreatureCell>()).
			Where(cell => cell != null).
			ForEach(cell => {
				cell.Loader = Loader;
				cell.CellPrefab = objThumbnailPrefab;
			});

		// Sets -1, which matches none of the codes 1 to 3 that the idle check handles.
		SAStackManager.set("STACK_GET_CREATURE_RESULT", -1);
    }

	protected override void UIInitEnd()
	{
		base.UIInitEnd();
	}

    protected override void GNaviSetting()
    {
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HIDE);
    }

    protected override void UIButtonClicked(UIButton btn)
    {
        switch (btn.name)
        {
			case "btGet":
				_objOverBoard.SetActive(true);
				// Disabling the button means a second press cannot start the sequence again.
				btn.SetState(UIButtonColor.State.Disabled, false);
				GetCreatureInfo getCreatureInfo = new GetCreatureInfo();
				getCreatureInfo.SetUnitData(_sender.TmpStockCharaList);
				ContentRoot.Stack.set(getCreatureInfo);
				// The next step happens in OnStateIdle_OtherPageOpenCheck, where _isPageChangeMix
				// records that the animation was opened.
				UIPageCommon_CharaMix.OpenLWF(ContentRoot, LwfObject_CharaMix.SCREEN_PATTERN.PRESENT, true);
				_isPageChangeMix = true;
				API_common.getUnitResult unitData = getCreatureInfo.GetCurrentUnitData();
				_beforeGetDiv = getCreatureInfo.GetCurrentUnitData().GET_DIV;
				_isPageChange = true;
				break;
		}
	}

	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		// クリ―チャー取得ページでは別SEを再生するため、シーン遷移用のSEを再生しない
	}

	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		AppDebug.Log("OnStateIdle_OtherPageOpenCheck()");

		if (!_isPageChange){
			return base.OnStateIdle_OtherPageOpenCheck();
		}

		// The division used below is read from the stack and replaces the value taken from the
		// unit data. It stays -1 unless something stores another value after UIInit.
		_beforeGetDiv = (int)SAStackManager.get("STACK_GET_CREATURE_RESULT");

		AppDebug.Log("_beforeGetDiv = "+ _beforeGetDiv);
		AppDebug.Log("_isPageChangeDetail = "+_isPageChangeDetail);
		AppDebug.Log("_isPageChangeMix = "+_isPageChangeMix);

		GetCreatureInfo getCreatureInfo = ContentRoot.Stack.get<GetCreatureInfo>();

		// Example: a detail page has just been shown, or the animation has played for a code-3
		// unit. The code then advances to the next unit and replays the animation for it.
		if (_isPageChangeDetail || (_isPageChangeMix && _beforeGetDiv == 3))
		{
			_isPageChangeMix = false;
			_isPageChangeDetail = false;
			getCreatureInfo.SetNextUnit();

			// A null current unit means the list is used up. The BGM volume goes back to 1 and the
			// page closes.
			if (getCreatureInfo.GetCurrentUnitData() == null)
			{
				SAAudioManager.SetVolumeAtType(AUDIO_TYPE.BGM, 1f);
				ContentRoot.BackPage();
			}
			else
			{
				_isPageChangeMix = true;
				_beforeGetDiv = getCreatureInfo.GetCurrentUnitData().GET_DIV;
				UIPageCommon_CharaMix.OpenLWF(ContentRoot, LwfObject_CharaMix.SCREEN_PATTERN.PRESENT, true);
			}
		}
		else if ( _isPageChangeMix )
		{
			_isPageChangeMix = false;
			_isPageChangeDetail = false;

			API_common.getUnitResult unitResult = getCreatureInfo.GetCurrentUnitData();
			// Codes 1 and 2 open the detail page, and code 2 also passes true as its first flag.
			// Any other code clears both flags, so later idle checks do nothing beyond the base
			// class.
			switch (_beforeGetDiv)
			{
				case 1:
					// The detail page opens only once ContentRoot is idle. _isPageChangeDetail is
					// set only at that point, so the next idle check advances to the next unit.
					SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () =>
					{
						UIPageCommon_ServantDetail.openServantDetail_getResult(ContentRoot, unitResult, false, false, false);
						_isPageChangeDetail = true;
					});
					break;
				case 2:
					if(unitResult != null)
					{
						SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () =>
						{
							UIPageCommon_ServantDetail.openServantDetail_getResult(ContentRoot, unitResult, true, false, false);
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
