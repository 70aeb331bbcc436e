/*
 * Shows a stage's rewards as a dialog. UIInit requests the reward cell prefab, waits for the
 * loader, then fills the scroll view with one entry per item in the Sender's RewardInfoList.
 * CloseButton goes back one page.
 */
using UnityEngine;
using System.Linq;
using WeldaNex;
using System.Collections.Generic;
using System.Collections;

public class UIPageStageChallenge : UIAnimatorPageAppBase 
{
	private const string RES_ID_UIOBJECT_STAGE_REWARD_CELL = "RES_ID_UIOBJECT_STAGEREWARDCELL";
	private UIPageStageChallenge.Sender _sender;
	[SerializeField] private UITemplate_ScrollViewGenerator _scrollRoot; 

	/// <summary>
	/// Must be supplied when the page is opened, because UIInit reads SelectStageInfo from it
	/// directly.
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase
	{
		public Sender( SelectStageInfo selecStageInfo )
		{
			this.SelectStageInfo = selecStageInfo;
		}

		public SelectStageInfo SelectStageInfo { get; private set; }
	}

	protected override IEnumerator UIInit()
	{
		_sender = this.GetSenderObject<UIPageStageChallenge.Sender>();
		Loader.Request<GameObject>( RES_ID_UIOBJECT_STAGE_REWARD_CELL );

		yield return new WaitWhile( () => ! Loader.IsLoadEnd );

		_scrollRoot.SetUp( Loader.Get<GameObject>( RES_ID_UIOBJECT_STAGE_REWARD_CELL ), _sender.SelectStageInfo.RewardInfoList.Cast<object>().ToList() );
		yield return true;
	}

	protected override void UIButtonClicked( UIButton btn )
	{
		switch(btn.name)
		{
			case "CloseButton": ContentRoot.BackPage();	break;
		}
	}

	/// <summary>
	/// Left empty, so the global navigation stays as the previous page set it.
	/// </summary>
	protected override void GNaviSetting()
	{
	}
}
