/*
 * Shows the ways a unit can be obtained and lets the player toggle the unit's lock-on flag. UIInit
 * requests the cell prefab and draws the lock button from the target's OWNER_LOCK_FLG and the
 * global lock count and limit. It then waits for the load and for ContentRoot to become idle,
 * calls getObtainMeans, and builds one cell per returned entry in the table. The lock button sends
 * setLock; on success it updates the shared lock count, the target's flag and the caller through
 * UpdateCallback, then redraws the button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using WeldaNex;
using UnityEngine;

/// <summary>ユニット探索ページ</summary>
public class UIPageCommon_UnitSearch : UIAnimatorPageAppBase
{
	private const string RES_ID_SCROLL_BAR = "RES_ID_COMMONUI_DECO_SCROLL_01";
	private const string RES_ID_UICOMMONOBJECT_UNITSEARCHCELL = "RES_ID_UICOMMONOBJECT_UNITSEARCHCELL";

	public class Sender : SAUIContentBase.SenderBase
	{
		public Sender(API_common.charaInfo targetCharaInfo, Action<int> updateCallback)
		{
			TargetCharaInfo = targetCharaInfo;
			UpdateCallback = updateCallback;
		}

		// 対象個体
		public API_common.charaInfo TargetCharaInfo { get; private set; }

		// 切り替え後コールバック
		public Action<int> UpdateCallback { get; private set; }
	}

	[SerializeField]
	private UITemplate_ScrollViewGenerator _scrollViewGenerator = null;

	[SerializeField]
	private UIScrollView _scrollRoot = null;

	[SerializeField]
	private UITable _tableRoot = null;

	[SerializeField]
	private UISprite _sprLockonButton = null;

	[SerializeField]
	private UILabel _labelLockon = null;

	private Sender _sender = null;
	private List<UnitSearchCellInfo> _searchInfoList = new List<UnitSearchCellInfo>();
	/// <summary>
	/// Cleared while a setLock request is in flight and set again in that request's result handler.
	/// While it is false, every button is ignored, including close.
	/// </summary>
	private bool _isEnableButton = true;

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<Sender>();

		// プレハブ読み込み
		Loader.Request<GameObject>(RES_ID_UICOMMONOBJECT_UNITSEARCHCELL);

		setupLockonButton(_sender.TargetCharaInfo.OWNER_LOCK_FLG, SAManagerBase<AppGNaviStaticParam>.Instance.LockCount,
			SAManagerBase<AppGNaviStaticParam>.Instance.LockLimitCount);

		// The API result handler calls Loader.Get on the cell prefab, so the request is only
		// started after this wait.
		yield return new WaitWhile(() => !Loader.IsLoadEnd);

		SAUtility.waitConditionsComplete(
			() => ContentRoot.IsStateIdle,
			() => {
				new LoadSequenceHandler(ContentRoot, () => { },
					new WebAPICallHandler<API_chara_getObtainMeans.result>(
						new Dictionary<string, string> {
							{ "item_code", _sender.TargetCharaInfo.ITEM_CODE.ToString() }
						},
						result => {
							int searchLength = result.obtainMeansInfo.obtainMeansList.Count;

							// searchLength is decremented once per entry as ToList walks the list,
							// so the second mapper argument counts down: three entries receive 3,
							// 2 and 1.
							_searchInfoList = result.obtainMeansInfo.obtainMeansList.Select<API_common.obtainMeansInfo, UnitSearchCellInfo>(info => 
								UnitSearchCellInfoMapper.ToUnitSearchCellInfo(info, searchLength--)).ToList();

							GameObject cellPrefab = Loader.Get<GameObject>(RES_ID_UICOMMONOBJECT_UNITSEARCHCELL);
							_searchInfoList.ForEach(info => {
								UICommonObject_UnitSearchCell cell = SACustomBehaviour.CreateWork(cellPrefab, _tableRoot.transform).GetComponent<UICommonObject_UnitSearchCell>();
								// Only cells whose Number is 1 or less get GenerateScrollView,
								// which repositions the table and then resets the scroll position.
								if (info.Number <= 1) {
									cell.UpdateCallback = GenerateScrollView;
								}
								cell.SetValue(info);
							});
						},
						ContentRoot
					)
				).StartSequence();
			}
		);
	}

	private void GenerateScrollView()
	{
		_tableRoot.onReposition = () => _scrollRoot.ResetPosition();
		_tableRoot.repositionNow = true;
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
		if (!_isEnableButton) {
			return;
		}
		switch (btn.name) {
			case "btClose": {
				ContentRoot.BackPage();
				break;
			}
			case "btLockon": {
				_isEnableButton = false;
				var itemCodeDict = new Dictionary<int, int> { { 0, _sender.TargetCharaInfo.ITEM_CODE } };
				string itemCodes = Json.Serialize(itemCodeDict);
				// Turns the current flag into the requested one: 0 gives 1, 1 gives 2, and 2 gives
				// 1 again. Since setupLockonButton shows the on sprite only for flag 1, each press
				// flips the button between on and off.
				int requestValue = 1 + _sender.TargetCharaInfo.OWNER_LOCK_FLG % 2;

				new LoadSequenceHandler(ContentRoot, // 遷移シーケンスハンドラ
					new WebAPICallHandler<API_chara_setLock.result>(
						new Dictionary<string, string> {
							{ "item_codes", itemCodes },
							{ "action_div", requestValue.ToString() }
						},
						result => {
							switch (result.errorCode) {
								case 0: {
									// On errorCode 0, the server's lockCount replaces the global
									// count and the requested value becomes the target's flag,
									// before the caller and the button are updated. Code 3007 and
									// any other code only show a dialog and change nothing.
									SAManagerBase<AppGNaviStaticParam>.Instance.LockCount = result.lockCount;
									_sender.TargetCharaInfo.OWNER_LOCK_FLG = requestValue;
									_sender.UpdateCallback(requestValue);
									setupLockonButton(_sender.TargetCharaInfo.OWNER_LOCK_FLG, SAManagerBase<AppGNaviStaticParam>.Instance.LockCount,
										SAManagerBase<AppGNaviStaticParam>.Instance.LockLimitCount);
									break;
								}
								case 3007: {
									UIPageCommon_OkDialog.openDialog(ContentRoot, "登録件数最大", "これ以上ロックオンできません。\nロックオン済みのユニットを解除してください。");
									break;
								}
								default: {
									UIPageCommon_OkDialog.openDialog(ContentRoot, "エラー", "ロックオンの切り替えに失敗しました。");
									break;
								}
							}
							// Re-enables the buttons after each reply that reaches this handler,
							// whether it succeeded or not.
							_isEnableButton = true;
						},
						ContentRoot)).StartSequence();
				break;
			}
		}
	}

	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		switch (btn.name) {
			case "btLockon": {
				SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2.0f);
				break;
			}
			case "btClose": {
				SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close", false, 2.0f);
				break;
			}
		}
	}

	protected override void GNaviSetting()
	{
	}

	void setupLockonButton(int lockFlg, int count, int limit)
	{
		// Flag 1 selects the on sprite and any other value the off sprite. The label reads
		// count/limit, for example "3/10".
		_sprLockonButton.spriteName = (lockFlg == 1) ? "CharaFormationScreen_btn_06_on" : "CharaFormationScreen_btn_06_off";
		_labelLockon.text = count.ToString() + "/" + limit.ToString();
	}
}
