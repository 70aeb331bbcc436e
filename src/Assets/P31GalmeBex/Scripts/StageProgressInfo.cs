/*
 * Holds a read-only snapshot of a quest stage in progress: its waves, turn counts, party, captured
 * characters and capture tallies. ToStageProgressInfo maps a quest area-list API result into this
 * object and its nested holders, passing one loader to each wave and thumbnail mapping. The
 * StageProgressInfo and WaveInfo constructors start resource loads at once. The later
 * Get...Observable calls therefore only wait for those requests to finish and then read the cached
 * asset. Every property has a private setter and is set only in a constructor.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;
using UniRx;

public class StageProgressInfo
{
	public ReadOnlyCollection<WaveInfo> WaveInfoList { get; private set; }
	public int CurrentWaveID { get; private set; }
	public ProgressStageInfo StageInfo { get; private set; }
	public PartyInfo UsingPartyInfo { get; private set; }
	public CaptureInfo StageCaptureInfo { get; private set; }
	public string BackgroundResID { get; private set; }
	public int UnusedCaptureCount { get; private set; }
	public int FailedCaptureCount { get; private set; }
	public int SuccessCaptureCount { get; private set; }
	/// <summary>
	/// Keeps the loader that the background request was sent to, so the observable later queries
	/// that same instance.
	/// </summary>
	SAResourceLoadHelper _loader;

	public StageProgressInfo(List<WaveInfo> waveInfoList, string backgroundResID, int currentWaveID, ProgressStageInfo stageInfo, PartyInfo usingPartyInfo, CaptureInfo stageCaptureInfo, int unusedCaptureCount, int failedCaptureCount, int successCaptureCount, SAResourceLoadHelper loader)
	{
		// AsReadOnly wraps the list rather than copying it, so later changes the caller makes to
		// waveInfoList stay visible here.
		WaveInfoList = waveInfoList.AsReadOnly();
		BackgroundResID = backgroundResID;
		CurrentWaveID = currentWaveID;
		StageInfo = stageInfo;
		UsingPartyInfo = usingPartyInfo;
		StageCaptureInfo = stageCaptureInfo;
		UnusedCaptureCount = unusedCaptureCount;
		FailedCaptureCount = failedCaptureCount;
		SuccessCaptureCount = successCaptureCount;
		// A null loader is replaced by a new SAResourceLoadHelper. When ToStageProgressInfo is
		// called without a loader, the stage and each wave therefore end up with separate loaders.
		_loader = loader ?? new SAResourceLoadHelper();
		// No load is requested when the background ID is null or empty.
		if (!BackgroundResID.IsNullOrEmpty())
		{
			_loader.Request<Texture2D>(BackgroundResID);
		}

	}

	/// <summary>
	/// Emits the background texture once _loader reports BackgroundResID as loaded, then reads it
	/// with Get; the constructor already started the load.
	/// </summary>
	public IObservable<Texture2D> GetCacheBackgroundTextureObservable()
	{
		return SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(BackgroundResID))
			.Select(_ => _loader.Get<Texture2D>(BackgroundResID));
	}

	#region inner class

	/// <summary>
	/// One wave of the stage, keyed by its area code, that preloads its capture target's sprite
	/// pair the same way the outer class preloads the background.
	/// </summary>
	public class WaveInfo
	{
		public int WaveID { get; private set; }
		public string CaptureTargetResID { get; private set; }
		SAResourceLoadHelper _loader;

		public WaveInfo(int waveID, string captureTargetResID, SAResourceLoadHelper loader)
		{
			WaveID = waveID;
			CaptureTargetResID = captureTargetResID;
			_loader = loader ?? new SAResourceLoadHelper();
			if (!CaptureTargetResID.IsNullOrEmpty())
			{
				_loader.Request<SAResourceManager.SpritePair>(CaptureTargetResID);
			}
		}

		/// <summary>
		/// Waits for the sprite pair requested in the constructor, then emits it from the loader.
		/// </summary>
		public IObservable<SAResourceManager.SpritePair> GetCacheCaptureTargetSpritePairObservable()
		{
			return SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(CaptureTargetResID))
				.Select(_ => _loader.Get<SAResourceManager.SpritePair>(CaptureTargetResID));
		}
	}

	/// <summary>
	/// Plain holder for the turn limit, current turn and captured count, plus the stage selection
	/// it came from.
	/// </summary>
	public class ProgressStageInfo
	{
		public int LimitTurn { get; private set; }
		public int NowTurn { get; private set; }
		public int CapturedNum { get; private set; }
		public SelectStageInfo SelectedStageInfo { get; private set; }

		public ProgressStageInfo(int limitTurn, int nowTurn, int capturedNum, SelectStageInfo selectedStageInfo)
		{
			LimitTurn = limitTurn;
			NowTurn = nowTurn;
			CapturedNum = capturedNum;
			SelectedStageInfo = selectedStageInfo;
		}
	}

	public class PartyInfo
	{
		public string HeroName { get; private set; }
		public ReadOnlyCollection<CharacterThumbnailInfo> CharacterInfoList { get; private set; }

		public PartyInfo(string heroName, List<CharacterThumbnailInfo> characterInfoList)
		{
			HeroName = heroName;
			CharacterInfoList = characterInfoList.AsReadOnly();
		}
	}

	public class CaptureInfo
	{
		public ReadOnlyCollection<CharacterThumbnailInfo> CapturedCharacterInfoList { get; private set; }

		public CaptureInfo(List<CharacterThumbnailInfo> capturedCharacterInfoList)
		{
			CapturedCharacterInfoList = capturedCharacterInfoList.AsReadOnly();
		}
	}

	#endregion
	
	#region Convert API data to StageProgressInfo

	public static StageProgressInfo ToStageProgressInfo(API_quest_getAreaList.result source,
		SelectStageInfo selectedStageInfo, SAResourceLoadHelper loader = null)
	{
		// The background ID is derived from the file path with the BG_QUEST_STEP resource type.
		// The current wave is the first area whose NOW_STEP is 1; for example, NOW_STEP values 0,
		// 1, 0 pick the second area's QUEST_AREA_CODE. The hero name comes from the first deck
		// entry with the HERO item division, and CapturedNum is the length of capturedCharaList.
		// Each First call throws InvalidOperationException when nothing matches.
		return new StageProgressInfo(
			source.areaList.Select(areaInfo => ToWaveInfo(areaInfo, loader)).ToList(),
			AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.BG_QUEST_STEP, source.stageInfo.BACKGROUND_FILE_PATH),
			source.areaList.First(areaInfo => areaInfo.NOW_STEP == 1).QUEST_AREA_CODE,
			new ProgressStageInfo(
				source.stageInfo.LIMIT_TURN,
				source.nowTurn,
				source.capturedCharaList.Count, selectedStageInfo
			),
			new PartyInfo(
				source.deckInfo.First(charaInfo => charaInfo.charaInfo.ITEM_DIV_CODE == (int)API_item_div.HERO).charaInfo.ITEM_NAME,
				source.deckInfo.Select(charaInfo => CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(charaInfo, loader)).ToList()
			),
			new CaptureInfo(
				source.capturedCharaList.Select(capturedCharaInfo => CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(capturedCharaInfo, loader)).ToList()
			),
			source.unusedCaptureCount,
			source.failedCaptureCount,
			source.successCaptureCount,
			loader
		);
	}

	/// <summary>
	/// Maps an area to a wave and passes BOSS_CHARA_FILE_PATH directly as the capture target
	/// resource ID, with no path-to-ID conversion.
	/// </summary>
	public static WaveInfo ToWaveInfo(API_quest_getAreaList.areaInfo source, SAResourceLoadHelper loader = null)
	{
		return new WaveInfo(source.QUEST_AREA_CODE, source.BOSS_CHARA_FILE_PATH, loader);
	}

	#endregion
}
