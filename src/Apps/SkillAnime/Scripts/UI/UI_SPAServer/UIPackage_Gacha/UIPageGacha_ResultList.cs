/*
 * Lists every creature from the GetCreatureInfo on the content stack as a thumbnail grid. It does
 * this only after the thumbnail prefab has finished loading, and it hides the close button on
 * entry. "btRetry" asks the tutorial manager to re-call its API and then switches to the shop
 * screen. "btNext" advances the tutorial step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

public class UIPageGacha_ResultList : WeldaNex.SAUIPageBase {

	public class Sender : SenderBase {
		public bool isNewCreature;
	}
	[SerializeField]
	private UIButton _btNext;
	[SerializeField]
	private UIButton _btClose;
	[SerializeField]
	private UIButton _btRetry;
	[SerializeField]
	private UIWidget _thumbnailSizeWidget;
    [SerializeField]
    private UIGrid _gridRoot;

    private Sender _sender;
	/// <summary>
	/// The tween animation.
	/// </summary>
	private Tweener _tweener;

	protected override System.Collections.IEnumerator UIInit ()
	{
		_btClose.gameObject.SetActive (false);
		Loader.Request ("RES_ID_UICommonObject_CharacterThumbnail");
		while (!Loader.IsLoadEnd) {
			yield return 0;
		}
		// UnitDataList is read as the gacha flow left it; an empty list leaves the grid with no
		// cells.
		GetCreatureInfo cInfo = ContentRoot.Stack.get<GetCreatureInfo>();
		foreach(API_common.getUnitResult unit in cInfo.UnitDataList){
			UICommonObject_CharacterThumbnail cell = UICommonObject_CharacterThumbnail.CreateThumbnail (Loader.Get<GameObject> ("RES_ID_UICommonObject_CharacterThumbnail"), this._thumbnailSizeWidget, true, true, false, false, false, true);
			cell.CharacterInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo (unit.charaInfo, null);
		}

        //アイコンのレポジション
        _gridRoot.repositionNow = true;
    }

	protected override void UIButtonClicked (UIButton btn)
	{
		switch (btn.name) {
		case "btRetry":
			SAManagerBase<AppTutorialManager>.Instance.ReCallAPI (ContentRoot, ()=>{
				SAUISystemManager.setScreenChange("RES_ID_UIScreenShop", true);
			});
			break;
		case "btNext":
			SAManagerBase<AppTutorialManager>.Instance.CallNextStep (ContentRoot);

			break;
		case "btClose":
			break;
		default:
			break;
		}

		// Checked after the switch because thumbnail buttons are matched by a name containing the
		// prefab name, not by a case label; if several units share an ITEM_CODE, only the first
		// match opens its detail.
		if (btn.name.Contains ("UICommonObject_CharacterThumbnail")) {
			UICommonObject_CharacterThumbnail thumb = btn.GetComponent<UICommonObject_CharacterThumbnail> ();
			GetCreatureInfo cInfo = ContentRoot.Stack.get<GetCreatureInfo>();
			foreach(API_common.getUnitResult unit in cInfo.UnitDataList){
				if (unit.charaInfo.ITEM_CODE == thumb.CharacterInfo.ItemCode) {
					UIPageCommon_ServantDetail.openServantDetail_charaInfo (ContentRoot, unit.charaInfo, true, false);
					break;
				}
			}
		}
	}

	protected override void UIInitEnd(){
		base.UIInitEnd ();

	}

	protected override bool OnStateIdle_OtherPageOpenCheck ()
	{
		return base.OnStateIdle_OtherPageOpenCheck ();
	}

}
