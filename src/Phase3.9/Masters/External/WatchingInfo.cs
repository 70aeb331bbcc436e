/*
 * Holds one watchable battle for the watching list and maps the battle-list API response into it.
 * WatchingInfo and its nested BattlePlayerInfo are filled only through their constructors and are
 * read-only afterwards. The one exception is IsWatched, which sits in a reactive property so views
 * can follow it through OnChangeIsWatchedObservable. WatchingInfoMapper converts a battle entry
 * and both of its users, and passes the optional resource loader on to the emblem and thumbnail
 * conversions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using WeldaNex;
using UnityEngine;

public class WatchingInfo
{
    /// <summary>
    /// ToWatchingInfo casts the server's VICTORY_DIV integer straight to this enum, so a value
    /// outside 1 to 3 still casts but matches no member.
    /// </summary>
    public enum VICTORY_DIV
    {
        OwnerWin = 1,
        ChallengerWin = 2,
        Draw = 3,
    }

    /// <summary>
    /// This is the only mutable state; setting IsWatched publishes the new value to subscribers of
    /// OnChangeIsWatchedObservable.
    /// </summary>
    private BoolReactiveProperty _isWatchedProperty = new BoolReactiveProperty();
    public IObservable<bool> OnChangeIsWatchedObservable { get { return _isWatchedProperty; } }
    public bool IsWatched { get { return _isWatchedProperty.Value; } set { _isWatchedProperty.Value = value; } }

    public class BattlePlayerInfo
    {
        public BattlePlayerInfo(int userID, string userName, List<EmblemParts> emblemPartsList, int ratio, string rankName, List<CharacterThumbnailInfo> deckThumbnailInfo, bool isRival, string deckName)
        {
            UserID = userID;
            UserName = userName;
            EmblemPartsList = emblemPartsList;
            Ratio = ratio;
            RankName = rankName;
            DeckThumbnailInfo = deckThumbnailInfo;
            IsRival = isRival;
            DeckName = deckName;
        }

        public int UserID { get; private set; }
        public string UserName { get; private set; }
        public List<EmblemParts> EmblemPartsList { get; private set; }
        /// <summary>
        /// Rating in tenths; UIObject_WatchingUserInfoView shows 1234 as 123.4.
        /// </summary>
        public int Ratio { get; private set; }
        public string RankName { get; private set; }
        public List<CharacterThumbnailInfo> DeckThumbnailInfo { get; private set; }
        public bool IsRival { get; private set; }
        public string DeckName { get; private set; }
    }

    public WatchingInfo(bool isWatched, string arenaName, int battleID, int battleState, int viewCount, int handclapCount, bool isEnableView, VICTORY_DIV victoryDiv, BattlePlayerInfo ownerInfo, BattlePlayerInfo challengerInfo)
    {
        IsWatched = isWatched;
        ArenaName = arenaName;
        BattleID = battleID;
        BattleState = battleState;
        ViewCount = viewCount;
        HandclapCount = handclapCount;
        IsEnableView = isEnableView;
        VictoryDiv = victoryDiv;
        OwnerInfo = ownerInfo;
        ChallengerInfo = challengerInfo;
    }

    public string ArenaName { get; private set; }
    public int BattleID { get; private set; }
    public int BattleState { get; private set; }
    public int ViewCount { get; private set; }
    public int HandclapCount { get; private set; }
    public bool IsEnableView { get; private set; }
    public VICTORY_DIV VictoryDiv { get; private set; }
    public BattlePlayerInfo OwnerInfo { get; private set; }
    public BattlePlayerInfo ChallengerInfo { get; private set; }
}

public static class WatchingInfoMapper
{
    /// <summary>
    /// The caller supplies isWatched; it does not come from the response. IsEnableView is true only
    /// when ENABLE_VIEW equals 1, and any other value gives false.
    /// </summary>
    public static WatchingInfo ToWatchingInfo(this API_pvp_getBattleList.battleInfo source, bool isWatched, SAResourceLoadHelper loader = null)
    {
        return new WatchingInfo(isWatched, source.BattleArenaName, source.BATTLE_ID, source.BATTLE_STATUS, source.VIEW_COUNT, source.HANDCLAP_COUNT, source.ENABLE_VIEW == 1, (WatchingInfo.VICTORY_DIV)source.VICTORY_DIV, source.ownerInfo.ToBattlePlayerInfo(loader), source.challengerInfo.ToBattlePlayerInfo(loader));
    }

    public static WatchingInfo.BattlePlayerInfo ToBattlePlayerInfo(this API_pvp_getBattleList.battleUserInfo source, SAResourceLoadHelper loader = null)
    {
        // The emblem list is built from the emblem ID held in ICON_FILE_PATH. Every deck entry is
        // converted with false as its first argument. IsRival is true only when FOLLOW_DIV is 3.
        return new WatchingInfo.BattlePlayerInfo(source.userInfo.USER_ID, source.userInfo.USER_NAME, EmblemInfo.GetEmblemInfoListFromEmblemID(source.userInfo.ICON_FILE_PATH).Select(eInfo => eInfo.ToEmblemParts(loader)).ToList(), source.userInfo.PVP_RATIO, source.userRank, source.deckInfo.Select(cInfo => cInfo.ToCharacterThumbnailInfo(false, loader)).ToList(), source.userInfo.FOLLOW_DIV == 3, source.deckName);
    }
}
