// The game's own manager, missing from the first commit, written from its callers: in-app purchases of the gem shop.
// No platform store is to be had here, so the store knows no product, takes no payment and answers every purchase
// as not paid (the failed event, after which UIPageGem cancels the purchase on the server).
using System;
using System.Collections.Generic;
using WeldaNex;

public class StoreManager : SAManagerBase<StoreManager>
{
	public Action _onSuccessEvent;
	public Action _onFailedEvent;
	public Action _onCompletePaymentLog;

	/// <summary>The user's currencies after the last purchase.</summary>
	public int ResultVm { get; private set; }
	public int ResultGem { get; private set; }
	public int ResultCompensationGem { get; private set; }

	/// <summary>Asks the store for its products; this store has none.</summary>
	public void getShopItemInfo()
	{
	}

	public bool canPurchase()
	{
		return true;
	}

	public void buy(string productId, int price, API_shop_getList.shopItemInfo shopItemInfo)
	{
		if (_onFailedEvent != null)
		{
			_onFailedEvent();
		}
	}

	/// <summary>The parameters of shop/execute for a payment the store took but the server has not yet counted;
	/// null when there is none.</summary>
	public Dictionary<string, string> getPaymentParam(bool isRestore)
	{
		return null;
	}

	/// <summary>The server counted the payment: the store may forget it.</summary>
	public void finishIncrementItem(string paymentId, int resultCode)
	{
	}
}
