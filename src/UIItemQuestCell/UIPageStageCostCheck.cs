/*
 * Asks the player to confirm spending a stage's cost. UIInit waits for the loader, writes the cost
 * name, the owned count and the cost count into the labels, and applies the cost sprite pair to
 * both sprites once it arrives. The two buttons report the choice to the caller through
 * Sender.OnClickButton.
 */
using UnityEngine;
using System;
using WeldaNex;
using System.Collections.Generic;
using System.Collections;
using UniRx;

public class UIPageStageCostCheck : UIAnimatorPageAppBase 
{
	[SerializeField] private UILabel _ownerCostCountLabel;
	[SerializeField] private UILabel _costLabel;
	[SerializeField] private UILabel _costCountLabel;
	[SerializeField] private UISprite _ownerCostSprite;
	[SerializeField] private UISprite _costSprite;

	private UIPageStageCostCheck.Sender _sender;

	public class Sender : SAUIContentBase.SenderBase
	{
		public Sender( SelectStageInfo selecStageInfo, Action<bool> onClickButton )
		{
			this.SelectStageInfo = selecStageInfo;
			this.OnClickButton = onClickButton;
		}

		public SelectStageInfo SelectStageInfo { get; private set; }
		/// <summary>
		/// May be null; each button checks it before calling.
		/// </summary>
		public Action<bool> OnClickButton { get; private set; }
	}

	protected override IEnumerator UIInit()
	{
		_sender = this.GetSenderObject<UIPageStageCostCheck.Sender>();
		
		yield return new WaitWhile( () => ! Loader.IsLoadEnd );

		_costLabel.text = _sender.SelectStageInfo.CostName + "を消費します。\nよろしいですか？";
		// The counts are shown with an "x" prefix, so an owned cost of 5 reads "x5".
		_ownerCostCountLabel.text = "x" + _sender.SelectStageInfo.OwnerCost;
		_costCountLabel.text = "x" + _sender.SelectStageInfo.Cost;

		// Both the owned-cost sprite and the cost sprite get the same sprite pair.
		_sender.SelectStageInfo.GetCacheCostSpritePairObservable()
			.Subscribe( (spritePair) => 
			{
				spritePair.SetSprite( _ownerCostSprite );
				spritePair.SetSprite( _costSprite );
			});
		yield return true;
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
		switch( btn.name )
		{
		// No goes back one page and then reports false.
		case "NoButton":
			{
				ContentRoot.BackPage();
				if( _sender.OnClickButton != null ) _sender.OnClickButton( false );
				break;
			}
		case "OKButton":
			{
				// OK reports true without going back, so what happens next is left to the
				// callback.
				if( _sender.OnClickButton != null ) _sender.OnClickButton( true );
				break;
			}
		}
	}

	protected override void GNaviSetting()
	{
	}
}
