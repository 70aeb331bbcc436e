/*
 * Confirmation dialog for raising a hero's mastery level. openDialog packs the unit name, the
 * level-up info and the callbacks into a Sender and opens the page. UIInit then loads three cell
 * prefabs, fills the cost table and the reward grid from the level-up info, and shows either the
 * enabled or the disabled view depending on whether every cost item is owned in sufficient amount.
 * The OK and No buttons only record the choice and go back; the choice reaches the caller in
 * UIOnDelete, after the delete callback, when the page is torn down.
 */
using System;
using System.Collections;
using WeldaNex;
using UnityEngine;

public class UIPageFormation_HeroLevelUpConfirmDialog : UIAnimatorPageAppBase
{
	private const string RES_ID_DIALOG = "RES_ID_UIPAGEFORMATION_HEROLEVELUPCONFIRMDIALOG";
	private const string RES_ID_UIOBJECTFORMATION_HEROMASTERYREWARDITEM = "RES_ID_UIOBJECTFORMATION_HEROMASTERYREWARDITEM";
	private const string RES_ID_UIOBJECTFORMATION_HEROMASTERYCOSTITEM = "RES_ID_UIOBJECTFORMATION_HEROMASTERYCOSTITEM";
	private const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";


	protected class Sender : SAUIContentBase.SenderBase
	{
		public SAUIContentManager _mng;
		public Action<bool> _callback { get; set; }
		public Action _deleteCallBack { get; set; }
		public string _unitName { get; set; }
		public API_common.heroLevelUpInfo _levelupInfo { get; set; }
	}

	protected Sender sender = null;

	[SerializeField]
	protected UILabel _labelBaseInfo = null;

	[SerializeField]
	protected UILabel _labelLevelInfo = null;

	[SerializeField]
	protected UITable _requireItemTable = null;

	[SerializeField]
	protected UILabel _labelNothing = null;

	[SerializeField]
	protected UIScrollView _rewardItemScroll = null;

	[SerializeField]
	protected UIGrid _rewardItemGrid = null;

	[SerializeField]
	protected GameObject _enableView = null;

	[SerializeField]
	protected GameObject _disableView = null;

	protected GameObject _objCostCellPrefab = null;
	protected GameObject _objRewardCellPrefab = null;
	protected GameObject _objUnitCellPrefab = null;

	/// <summary>
	/// Stays false unless btOk is pressed, so any close that does not go through btOk reports false
	/// to the callback.
	/// </summary>
	protected bool _selected = false;

	public static bool openDialog(SAUIContentManager mng, string unitName, API_common.heroLevelUpInfo levelupInfo,
		Action<bool> callback = null, Action deleteCallBack = null)
	{
		// The as-cast gives null for a manager that is not an SAUIOverFrameManager, and such a
		// manager opens the page through PageOpen instead of as an over-frame page. Returns
		// whether the page opened, and logs an error when it did not.
		SAUIOverFrameManager dMng = (mng as SAUIOverFrameManager);
		bool isOpen = false;
		Sender sender = new Sender() {
			_mng = mng,
			_unitName = unitName,
			_levelupInfo = levelupInfo,
			_callback = callback,
			_deleteCallBack = deleteCallBack
		};

		if (dMng != null) {
			isOpen = dMng.PageOpenOverFrame(RES_ID_DIALOG, sender);
		} else {
			isOpen = mng.PageOpen(RES_ID_DIALOG, sender, true);
		}

		if (!isOpen) {
			AppDebug.LogError("UIPageFormation_HeroLevelUpConfirmDialog.openDialog: ダイアログのオープンに失敗");
		}

		return isOpen;
	}

	protected override IEnumerator UIInit()
	{
		sender = GetSenderObject<Sender>();
		API_common.heroLevelUpInfo heroLevelUpInfo = sender._levelupInfo;

		// 必要コストアイテムの表示
		sender._mng.LoadRequest<GameObject>(RES_ID_UIOBJECTFORMATION_HEROMASTERYCOSTITEM);
		sender._mng.LoadRequest<GameObject>(RES_ID_UIOBJECTFORMATION_HEROMASTERYREWARDITEM);
		sender._mng.LoadRequest<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);

		// All three load requests are covered by the manager's IsLoadEnd, so GetResource below
		// runs only after the loading has finished.
		while (!sender._mng.IsLoadEnd) {
			yield return 0;
		}

		_objCostCellPrefab = sender._mng.GetResource<GameObject>(RES_ID_UIOBJECTFORMATION_HEROMASTERYCOSTITEM);
		_objRewardCellPrefab = sender._mng.GetResource<GameObject>(RES_ID_UIOBJECTFORMATION_HEROMASTERYREWARDITEM);
		_objUnitCellPrefab = sender._mng.GetResource<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);

		_labelBaseInfo.text = string.Format("昇格アイテムを消費して、\n{0}\nのマスタリーレベルを上昇します。", sender._unitName);
		// Shows the step from LEVEL - 1 to LEVEL; for example, LEVEL 5 displays "4 ⇒ 5".
		_labelLevelInfo.text = string.Format("マスタリーレベル\n{0} ⇒ {1}", heroLevelUpInfo.LEVEL - 1, heroLevelUpInfo.LEVEL);

		// The "nothing" label appears only when the cost list is empty.
		_labelNothing.gameObject.SetActive(heroLevelUpInfo.REQUIRE_ITEM_LIST.Count <= 0);

		heroLevelUpInfo.REQUIRE_ITEM_LIST.ForEach(itemInfo => {
			UIObjectFormation_HeroMasteryCostItem item = SACustomBehaviour.CreateWork(_objCostCellPrefab, _requireItemTable.transform)
				.GetComponent<UIObjectFormation_HeroMasteryCostItem>();
			item.Setup(itemInfo, true);
		});
		_requireItemTable.repositionNow = true;

		heroLevelUpInfo.REWARD_LIST.ForEach(itemInfo => {
			UIObjectFormation_HeroMasteryRewardItem item = SACustomBehaviour.CreateWork(_objRewardCellPrefab, _rewardItemGrid.transform)
				.GetComponent<UIObjectFormation_HeroMasteryRewardItem>();
			item.Setup(itemInfo, _objUnitCellPrefab);
		});
		// Resets the scroll view once the grid has finished repositioning the newly created reward
		// cells.
		_rewardItemGrid.onReposition = () => _rewardItemScroll.ResetPosition();
		_rewardItemGrid.repositionNow = true;

		// The dialog is enabled only when no required item has OWNER_AMOUNT below AMOUNT. Owning 2
		// of a required 3 for any one item shows the disabled view, and an empty cost list leaves
		// the dialog enabled.
		bool isEnabled = !heroLevelUpInfo.REQUIRE_ITEM_LIST.Exists(info => info.OWNER_AMOUNT < info.AMOUNT);
		_enableView.SetActive(isEnabled);
		_disableView.SetActive(!isEnabled);

		yield return 0;
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name) {
			// OKボタン押下
			case "btOk": {
				_selected = true;
				ContentRoot.BackPage();
				break;
			}
			// Noボタン押下
			case "btNo": {
				_selected = false;
				ContentRoot.BackPage();
				break;
			}
		}
	}

	protected override void UIOnDelete()
	{
		if (sender != null) {
			// The delete callback runs before the result callback, and each is skipped when it is
			// null.
			if (sender._deleteCallBack != null) {
				sender._deleteCallBack();
			}
			if (sender._callback != null) {
				sender._callback(_selected);
			}
		}
		base.UIOnDelete();
	}

	protected override void GNaviSetting()
	{
	}
}
