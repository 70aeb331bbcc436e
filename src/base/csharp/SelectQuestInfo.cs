// The game's own class, missing from the first commit, written from its callers: one quest (map) of the quest select
// page as its cell shows it (made from API_quest_getMapList.mapInfo by SelectQuestInfoMapper).
using System;
using UnityEngine;
using UniRx;
using WeldaNex;

public class SelectQuestInfo
{
	private SAResourceLoadHelper _loader;

	public SelectQuestInfo(
		int questID,
		string questName,
		string iconResID,
		string conditionsText,
		bool isUnlook,
		int remainSecond,
		string frameResID,
		string backgroundResID,
		string characterResID,
		string webViewURL,
		SAResourceLoadHelper loader)
	{
		QuestID = questID;
		QuestName = questName ?? string.Empty;
		IconResID = iconResID;
		ConditionsText = conditionsText;
		IsUnlook = isUnlook;
		IsLimitless = remainSecond <= 0;
		RemainTime = TimeSpan.FromSeconds(remainSecond);
		InstanceCreateTime = DateTime.UtcNow;
		FrameResID = frameResID ?? string.Empty;
		BackgroundResID = backgroundResID ?? string.Empty;
		CharacterResID = characterResID ?? string.Empty;
		WebViewURL = webViewURL;
		_loader = loader ?? new SAResourceLoadHelper();

		if (!string.IsNullOrEmpty(FrameResID)) { _loader.Request<SAResourceManager.SpritePair>(FrameResID); }
		if (!string.IsNullOrEmpty(BackgroundResID)) { _loader.Request<Texture2D>(BackgroundResID); }
		if (!string.IsNullOrEmpty(CharacterResID)) { _loader.Request<Texture2D>(CharacterResID); }
	}

	public int QuestID { get; private set; }
	public string QuestName { get; private set; }
	/// <summary>Sprite name of the quest's icon; empty when it has none.</summary>
	public string IconResID { get; private set; }
	public string ConditionsText { get; private set; }
	/// <summary>Whether the quest is open (its LOCK_DIV is 0).</summary>
	public bool IsUnlook { get; private set; }
	/// <summary>Whether the quest has no time limit.</summary>
	public bool IsLimitless { get; private set; }
	/// <summary>The time left when this info was made (InstanceCreateTime).</summary>
	public TimeSpan RemainTime { get; private set; }
	public DateTime InstanceCreateTime { get; private set; }
	public string FrameResID { get; private set; }
	public string BackgroundResID { get; private set; }
	public string CharacterResID { get; private set; }
	/// <summary>The page about the quest; empty when it has none.</summary>
	public string WebViewURL { get; private set; }

	public IObservable<SAResourceManager.SpritePair> GetCacheFrameSpritePairObservable()
	{
		return SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(FrameResID)).Select(_ => _loader.Get<SAResourceManager.SpritePair>(FrameResID));
	}

	public IObservable<Texture2D> GetCacheBackgroundTextureObservable()
	{
		return SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(BackgroundResID)).Select(_ => _loader.Get<Texture2D>(BackgroundResID));
	}

	public IObservable<Texture2D> GetCacheCharacterTextureObservable()
	{
		return SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(CharacterResID)).Select(_ => _loader.Get<Texture2D>(CharacterResID));
	}
}
