/*
 * Holds one skin shop entry and starts loading its images as soon as it is constructed. The
 * constructor derives the thumbnail and full image ids from the file path and copies the ticket
 * fields. It then requests the thumbnail, full image and ticket sprite through a loader, creating
 * its own when none is given. Each GetCache…Observable method waits until its resource is loaded,
 * then emits it from that loader. ParentServantData writes this skin's file path, name and detail
 * into the parent servant data on every read.
 */
using UnityEngine;
using System;
using WeldaNex;
using UniRx;

public class SkinShopInfo {
	public enum SkinIconDiv {
		EMPTY = 0,
		EVENT_ONLY = 1, //UI表示しない
		SP_COLOR = 2, // SP, 色違い
		ORIGINAL = 3, // オリジナル
	}
	
	public CharacterThumbnailInfo ThumbnailInfo {
		get;
		private set;
	}
	public int ItemCode {
		get; private set;
	}
	public string ItemName {
		get; private set;
	}
	public string ThumbnailResID {
		get; private set;
	}
	public string FullImageResID {
		get; private set;
	}
	public string ItemDetail {
		get; private set;
	}
	public bool HasItem {
		get; private set;
	}
	public int ShopItemCode {
		get; private set;
	}
	public int TicketItemCode {
		get; private set;
	}
	public string TicketItemName {
		get; private set;
	}
	public int TicketAmount {
		get; private set;
	}
	public string TicketUnitName {
		get; private set;
	}
	public string TicketResID {
		get; private set;
	}
	public DateTime EndDate {
		get; private set;
	}
	public SkinIconDiv IconDiv {
		get; private set;
	}
	/// <summary>
	/// Overwrites FILE_PATH, ITEM_DETAIL and ITEM_NAME on the parent's ChrInfo on every read, then
	/// returns the parent object.
	/// </summary>
	public ParsedData_ServantUniq ParentServantData {
		get {
			_parentServantData.ChrInfo.FILE_PATH = _filePath;
			_parentServantData.ChrInfo.ITEM_DETAIL = ItemDetail;
			_parentServantData.ChrInfo.ITEM_NAME = ItemName;
			return _parentServantData;
		}
	}
	
	private WeldaNex.SAResourceLoadHelper _loader;
	private ParsedData_ServantUniq _parentServantData;
	private string _filePath;
	
	public SkinShopInfo(
		ParsedData_ServantUniq parentServantData,
		CharacterThumbnailInfo thumbnailInfo,
		int itemCode,
		string itemName,
		string filePath,
		string itemDetali,
		bool hasItem,
		int shopItemCode,
		int ticketItemCode,
		string ticketItemName,
		int ticketAmount,
		string ticketUnitName,
		string ticketResID,
		DateTime endDate,
		SkinIconDiv iconDiv,
		WeldaNex.SAResourceLoadHelper loader
		) {
		_filePath = filePath;
		_parentServantData = parentServantData;
		ThumbnailInfo = thumbnailInfo;
		ItemCode = itemCode;
		ItemName = itemName;
		// For a file path 123, the ids are RES_ID_I123_ICON and RES_ID_I123_FULL.
		ThumbnailResID = "RES_ID_I" + filePath + "_ICON";
		FullImageResID = "RES_ID_I" + filePath + "_FULL";
		ItemDetail = itemDetali;
		HasItem = hasItem;
		ShopItemCode = shopItemCode;
		TicketItemCode = ticketItemCode;
		TicketItemName = ticketItemName;
		TicketAmount = ticketAmount;
		TicketUnitName = ticketUnitName;
		TicketResID = ticketResID;
		EndDate = endDate;
		IconDiv = iconDiv;
		// 変な処理だけど、自動ガーベコレしない辞書で保持する必要があるため。
		// この情報タンたちはマスターからは外れてるから、ほかのUIと一緒。
		_loader = (loader == null ) ? new SAResourceLoadHelper() : loader;
		// The two derived ids always carry the RES_ID_I prefix, so these requests always run. The
		// ticket sprite depends on the caller passing a non-empty TicketResID.
		if (!SAUtility.IsNullOrEmpty (ThumbnailResID)) {
			_loader.Request<SAResourceManager.SpritePair> (ThumbnailResID);
		}
		if (!SAUtility.IsNullOrEmpty (FullImageResID)) {
			_loader.Request<Texture2D> (FullImageResID);
		}
		if (!SAUtility.IsNullOrEmpty (TicketResID)) {
			_loader.Request<SAResourceManager.SpritePair> (TicketResID);
		}
	}

	/// <summary>
	/// Emits once IsLoaded reports the thumbnail id loaded, reading it from the loader that the
	/// constructor used.
	/// </summary>
	public IObservable<SAResourceManager.SpritePair> GetCacheThumbnailSpritePairObservable() {
		return SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(ThumbnailResID))
			.Select(_ => _loader.Get<SAResourceManager.SpritePair>(ThumbnailResID))
			;
	}

	public IObservable<Texture2D> GetCacheFullImageTextureObservable() {
		return SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(FullImageResID))
			.Select(_ => _loader.Get<Texture2D>(FullImageResID))
			;
	}

	public IObservable<SAResourceManager.SpritePair> GetCacheTicketSpritePairObservable() {
		return SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(TicketResID))
			.Select(_ => _loader.Get<SAResourceManager.SpritePair>(TicketResID))
			;
	}
}
