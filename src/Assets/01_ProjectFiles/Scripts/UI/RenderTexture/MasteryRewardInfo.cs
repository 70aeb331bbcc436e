/*
 * Holds one mastery level's reward row for display and starts loading its sprites as soon as it is
 * built. The constructor derives a level icon resource ID from the level number and a background
 * ID from the reward type, stores the display texts, and requests each non-empty sprite ID through
 * one loader. It creates its own loader when none is given. The three Get...Observable methods
 * wrap a wait on that same loader's IsLoaded check for the matching ID and map it to the loaded
 * sprite, so they depend on the constructor's requests having been made.
 */
using System;
using System.Collections.Generic;
using UniRx;
using WeldaNex;
using Loader = WeldaNex.SAResourceLoadHelper;
using SpritePair = WeldaNex.SAResourceManager.SpritePair;

public class MasteryRewardInfo
{
    /// <summary>
    /// マスタリフレーム
    /// </summary>
    public enum RewardType
    {
        Normal,
        EliteFrame,
        MysticFrame,
    }

    /// <summary>
    /// The D2 format pads the level to at least two digits: level 3 gives
    /// "RES_ID_COMMONUI_ICO_MASTERY_03", while level 123 gives "..._123".
    /// </summary>
    private const string MASTERY_LV_RES_ID_FORMAT = "RES_ID_COMMONUI_ICO_MASTERY_{0:D2}";
    private Loader _loader;
    /// <summary>
    /// Has an entry for every RewardType value; a new enum value with no entry here makes the
    /// constructor's lookup throw KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<RewardType, string> RewardTypeBackgroundResIDDictionary = new Dictionary<RewardType, string>()
    {
        { RewardType.Normal, "RES_ID_COMMONUI_BG_26" },
        { RewardType.EliteFrame, "RES_ID_COMMONUI_BG_45" },
        { RewardType.MysticFrame, "RES_ID_COMMONUI_BG_46" }
    };

    /// <summary>
    /// マスタリ報酬情報コンストラクタ
    /// </summary>
    /// <param name="masteryLv"></param>
    /// <param name="rewardTypeDiv"></param>
    /// <param name="isReceived"></param>
    /// <param name="isNext"></param>
    /// <param name="promotedConditions"></param>
    /// <param name="reward"></param>
    /// <param name="requireItem"></param>
    /// <param name="rewardItemResID"></param>
    /// <param name="rewardCharacterInfo">報酬でキャラクターがもらえる場合はそのキャラクターの情報、nullで何も設定しない</param>
    /// <param name="loader">キャラクター情報のロード時に必要</param>
    public MasteryRewardInfo(int masteryLv, RewardType rewardTypeDiv, bool isReceived, bool isNext,
        string promotedConditions, string reward, string requireItem, string rewardItemResID, CharacterThumbnailInfo rewardCharacterInfo, Loader loader)
    {
        this.MasteryLvResID = string.Format(MASTERY_LV_RES_ID_FORMAT, masteryLv);
        this.BackgroundResID = this.RewardTypeBackgroundResIDDictionary[rewardTypeDiv];
        this.MasteryLv = masteryLv;
        this.RewardTypeDiv = rewardTypeDiv;
        this.IsReceived = isReceived;
        this.IsNext = isNext;
        this.PromotedConditions = promotedConditions;
        this.Reward = reward;
        this.RequireItem = requireItem;
        this.RewardItemResID = rewardItemResID;
        this.RewardCharacterInfo = rewardCharacterInfo;
        // When no loader is passed, a new one is created, so the requests below and the later
        // IsLoaded and Get calls all go through the same instance.
        this._loader = loader ?? new Loader();

        // The level and background IDs come from a format string and fixed dictionary values, so
        // only RewardItemResID can actually be null or empty here.
        if (!MasteryLvResID.IsNullOrEmpty())
        {
            _loader.Request<SpritePair>(MasteryLvResID);
        }
        if (!BackgroundResID.IsNullOrEmpty())
        {
            _loader.Request<SpritePair>(BackgroundResID);
        }
        if (!RewardItemResID.IsNullOrEmpty())
        {
            _loader.Request<SpritePair>(RewardItemResID);
        }
    }

    /// <summary>
    /// マスタリ レベル解放用 リソースPathを返す
    /// </summary>
    public string MasteryLvResID { get; private set; }

    /// <summary>
    /// 背景用 リソースPathを返す
    /// </summary>
    public string BackgroundResID { get; private set; }

    /// <summary>
    /// 報酬アイテム用 リソースPathを返す
    /// </summary>
    public string RewardItemResID { get; private set; }

    /// <summary>
    /// マスタリによって報酬でもらえるキャラクター情報
    /// </summary>
    public CharacterThumbnailInfo RewardCharacterInfo { get; private set; }

    /// <summary>
    /// マスタリレベル番号
    /// 重複はない想定だけど、順番通りに来てくれる保証もない
    /// </summary>
    public int MasteryLv { get; private set; }

    /// <summary>
    /// 背景区分（現状は通常、エリート、ミスティックの3つ）
    /// </summary>
    public MasteryRewardInfo.RewardType RewardTypeDiv { get; private set; }

    /// <summary>
    /// 解放出来ている
    /// </summary>
    public bool IsReceived { get; private set; }

    /// <summary>
    /// 次の解放
    /// </summary>
    public bool IsNext { get; private set; }

    /// <summary>
    /// 解放条件
    /// </summary>
    public string PromotedConditions { get; private set; }

    /// <summary>
    /// 報酬
    /// </summary>
    public string Reward { get; private set; }

    /// <summary>
    /// 必要素材
    /// </summary>
    public string RequireItem { get; private set; }

    /// <summary>
    /// リソースがロード済みの場合はそのリソースの値が、ロードしていない場合は空で完了するマスタリレベル用Observableを返す
    /// </summary>
    /// <returns></returns>
    public IObservable<SpritePair> GetCacheMasteryLvSpritePairObservable()
    {
        // Waits on IsLoaded for the same ID that the constructor requested, then reads the sprite
        // from the loader. Unlike the reward item version, it has no empty check, because this ID
        // is always set.
        return SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(MasteryLvResID))
            .Select(_ => _loader.Get<SpritePair>(MasteryLvResID));
    }

    /// <summary>
    /// リソースがロード済みの場合はそのリソースの値が、ロードしていない場合は空で完了する背景用Observableを返す
    /// </summary>
    /// <returns></returns>
    public IObservable<SpritePair> GetCacheBackgroundSpritePairObservable()
    {
        // Same pattern as the level icon, keyed by the background ID that the reward type chose.
        return SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(BackgroundResID))
            .Select(_ => _loader.Get<SpritePair>(BackgroundResID));
    }

    /// <summary>
    /// リソースがロード済みの場合はそのリソースの値が、ロードしていない場合は空で完了する報酬アイテム用Observableを返す
    /// </summary>
    /// <returns></returns>
    public IObservable<SpritePair> GetCacheRewardItemSpritePairObservable()
    {
        // With no reward item ID, as when the mapper passes null for a character reward, this
        // returns Observable.Empty, so subscribers complete without receiving a sprite.
        return RewardItemResID.IsNullOrEmpty()
            ? Observable.Empty<SpritePair>()
            : SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(RewardItemResID))
                .Select(_ => _loader.Get<SpritePair>(RewardItemResID));
    }
}
