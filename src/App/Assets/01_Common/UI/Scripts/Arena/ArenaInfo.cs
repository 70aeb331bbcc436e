// The game's own class, missing from the first commit, written from its callers: one arena of the arena list as the
// arena pages show it (made from API_pvp_getArenaList.arenaInfo by ArenaInfoMapper).
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using WeldaNex;

public class ArenaInfo
{
	/// <summary>The ticket an arena asks for, with how many the user holds.</summary>
	public class TicketInfo
	{
		private SAResourceLoadHelper _loader;

		public TicketInfo(string itemName, string ticketResID, int requireCount, int ownerCount, SAResourceLoadHelper loader)
		{
			ItemName = itemName;
			TicketResID = ticketResID;
			RequireCount = requireCount;
			OwnerCount = ownerCount;
			_loader = loader ?? new SAResourceLoadHelper();
			if (!string.IsNullOrEmpty(TicketResID))
			{
				_loader.Request<SAResourceManager.SpritePair>(TicketResID);
			}
		}

		public string ItemName { get; private set; }
		public string TicketResID { get; private set; }
		public int RequireCount { get; private set; }
		public int OwnerCount { get; private set; }
		public bool HasRequireItem { get { return OwnerCount >= RequireCount; } }

		public IObservable<SAResourceManager.SpritePair> GetCacheTicketSpritePairObservable()
		{
			return SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(TicketResID)).Select(_ => _loader.Get<SAResourceManager.SpritePair>(TicketResID));
		}
	}

	private SAResourceLoadHelper _loader;

	public ArenaInfo(
		int arenaCode,
		string arenaName,
		int eventCode,
		int mapCode,
		string backgroundResID,
		string ratingText,
		string lockDialogText,
		string informationText,
		string startDate,
		string endDate,
		int baseExp,
		bool isRewardExpEnable,
		string freeText,
		string bonusFreeText,
		bool isShopEnable,
		TicketInfo requireTicketInfo,
		List<CharacterThumbnailInfo> availableHeroList,
		SAResourceLoadHelper loader)
	{
		ArenaCode = arenaCode;
		ArenaName = arenaName ?? string.Empty;
		EventCode = eventCode;
		MapCode = mapCode;
		BackgroundResID = backgroundResID ?? string.Empty;
		RatingText = ratingText;
		LockDialogText = lockDialogText;
		InformationText = informationText;
		StartDate = startDate;
		EndDate = endDate;
		BaseExp = baseExp;
		IsRewardExpEnable = isRewardExpEnable;
		FreeText = freeText;
		BonusFreeText = bonusFreeText;
		IsShopEnable = isShopEnable;
		RequireTicketInfo = requireTicketInfo;
		AvailableHeroList = availableHeroList ?? new List<CharacterThumbnailInfo>();
		_loader = loader ?? new SAResourceLoadHelper();
		if (!string.IsNullOrEmpty(BackgroundResID))
		{
			_loader.Request<Texture2D>(BackgroundResID);
		}
	}

	public int ArenaCode { get; private set; }
	public string ArenaName { get; private set; }
	public int EventCode { get; private set; }
	/// <summary>The battle map of the arena.</summary>
	public int MapCode { get; private set; }
	public string BackgroundResID { get; private set; }
	public string RatingText { get; private set; }
	/// <summary>Why the arena is closed to the user; empty when it is open.</summary>
	public string LockDialogText { get; private set; }
	public string InformationText { get; private set; }
	public string StartDate { get; private set; }
	public string EndDate { get; private set; }
	public int BaseExp { get; private set; }
	public bool IsRewardExpEnable { get; private set; }
	public string FreeText { get; private set; }
	public string BonusFreeText { get; private set; }
	/// <summary>Whether the shop sells the ticket.</summary>
	public bool IsShopEnable { get; private set; }
	/// <summary>Null when the arena asks for no ticket.</summary>
	public TicketInfo RequireTicketInfo { get; private set; }
	/// <summary>The heroes that may enter; empty when every hero may.</summary>
	public List<CharacterThumbnailInfo> AvailableHeroList { get; private set; }

	public IObservable<Texture2D> GetCacheBackgroundTextureObservable()
	{
		return SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(BackgroundResID)).Select(_ => _loader.Get<Texture2D>(BackgroundResID));
	}
}
