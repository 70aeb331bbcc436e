/*
 * Shows the result of one drawn creature, then moves on to the next unit or leaves the gacha flow.
 * UIInit hides the global navigation and reads the tween and sender. ShowUI plays the "WhiteIn"
 * tween only when the sender flags a new creature. After init it waits until the content root is
 * idle with this page current. It then takes the current unit from the GetCreatureInfo on the
 * stack, writes the unit's before-stats, exp fields and level into its charaInfo, and opens the
 * servant detail result view. It also sets _isPageChange, which the idle check consumes to
 * advance.
 */
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

public class UIPageGacha_Result : WeldaNex.SAUIPageBase {

	public class Sender : SenderBase {
		public bool isNewCreature;
	}

	private Sender _sender;
	/// <summary>
	/// The tween animation.
	/// </summary>
	private Tweener _tweener;

	protected override System.Collections.IEnumerator UIInit ()
	{
		this._tweener = GetComponent<Tweener> ();
		_sender = GetSenderObject<Sender> ();
		SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode (AppGNaviStaticParam.DRAW_MODE.HIDE);
		yield return 0;

	}

	protected override void UIButtonClicked (UIButton btn)
	{
		switch (btn.name) {
		case "btNext":

			break;
		default:
			break;
		}
	}

	protected override void UIInitEnd(){
		SAUtility.waitConditionsComplete (()=>{
			return ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this);
		}, ()=>{
			GetCreatureInfo cInfo = ContentRoot.Stack.get<GetCreatureInfo>();
			API_common.getUnitResult unit = cInfo.GetCurrentUnitData();
			API_common.charaInfo servantInfo = unit.charaInfo;
			servantInfo.TOTAL_ATTACK = unit.BEFORE_ATTACK;
			servantInfo.TOTAL_HP = unit.BEFORE_HP;
			servantInfo.TOTAL_SPEED = unit.BEFORE_SPEED;
			servantInfo.INTERVAL_GET_EXP = unit.INTERVAL_GET_EXP;
			servantInfo.NEXT_LEVEL_EXP = unit.NEXT_LEVEL_EXP;
			servantInfo.LEVEL = unit.CURRENT_LEVEL;
			AppDebug.Log("servantInfo.INTERVAL_GET_EXP = " + servantInfo.INTERVAL_GET_EXP);
			AppDebug.Log("servantInfo.NEXT_LEVEL_EXP = " + servantInfo.NEXT_LEVEL_EXP);
			AppDebug.Log("servantInfo.LEVEL = " + servantInfo.LEVEL);

			//孵化結果表示
			UIPageCommon_ServantDetail.openServantDetail_getResult(ContentRoot, unit, true, false, false);

			_isPageChange = true;
		});

	}

	private bool _isPageChange = false;

	protected override bool OnStateIdle_OtherPageOpenCheck ()
	{
		updateButtonDelegate ();

		if (_isPageChange) {
			// Cleared before advancing so each detail view moves the unit cursor once; with no
			// unit left, BGM volume returns to 1 and the page exits to the result list (tutorial
			// step S0210_GACHA) or the shop main page.
			_isPageChange = false;
			GetCreatureInfo cInfo = ContentRoot.Stack.get<GetCreatureInfo>();
			cInfo.SetNextUnit ();

			if (cInfo.GetCurrentUnitData () == null) {
				SAAudioManager.SetVolumeAtType (AUDIO_TYPE.BGM, 1f);
				if (SAManagerBase<AppTutorialManager>.Instance.NowStep == AppTutorialManager.STEP.S0210_GACHA) {
					this.ContentRoot.PageOpen ("RES_ID_UIPAGEGACHA_RESULTLIST");
				} else {
					this.ContentRoot.PageOpen ("RES_ID_UIPAGESHOP_MAIN");
				}
			} else {
				UIPageCommon_GachaBox.OpenLWF(ContentRoot);
			}
		}
		return base.OnStateIdle_OtherPageOpenCheck ();

	}

	protected override System.Collections.IEnumerator ShowUI() {
		if (_sender != null && _tweener!=null && _sender.isNewCreature) {
			yield return StartCoroutine (_tweener.PlayAndEndWait ("WhiteIn"));
		}
	}

}
