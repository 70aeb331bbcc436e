/*
 * Holds one stage's display data as read-only properties, together with nested records for rewards
 * and enemy counts, and starts loading sprites for its resource IDs as soon as an instance is
 * built. Both constructors call Request on an SAResourceLoadHelper, either the one passed in or a
 * new one. Each GetCache...Observable method later passes an IsLoaded check for the same ID to
 * SAUtility.waitConditionsCompleteObservable and maps the result through Get, so it depends on the
 * constructor having issued that request. The background, button and separator IDs are chosen from
 * the unlock state, and the cost ID "RES_ID_I0_ICON" is cleared so that no cost icon is requested.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using UniRx;

using WeldaNex;

/// <summary>
/// <para>クエスト本体の情報</para>
/// <para>API通信から取得したデータを内部情報へ格納</para>
/// <para>リザルト画面を出すときに必要不可欠な情報を提供する</para>
/// </summary>
public class SelectStageInfo
{
//=============================================================================
// クラス宣言
//=============================================================================
    /// <summary>
    /// 報酬情報 OP用
    /// </summary>
    public class RewardInfo
    {
        /// <summary>
        /// Holds the reward icon request made in the constructor;
        /// GetCacheRewardSpritePairObservable reads the sprite back from this same helper.
        /// </summary>
        private SAResourceLoadHelper _loader;

        /// <summary>
        /// With no explicit values, the underlying ints follow declaration order: FAILED 0, JUST 1,
        /// CLEARD 2. IsClear stores the raw int it receives, not this enum.
        /// </summary>
        public enum CLEAR_TIMING :int{
            
            FAILED,
            JUST,
            CLEARD
        }
       /// <summary>
       /// Stores the values as given, then requests the reward icon sprite. When called from the
       /// mapper, rewardResID always has the form "RES_ID_I" + path + "_ICON", so it is never
       /// empty.
       /// </summary>
       public RewardInfo(string rewardResID, string taskText, string rewardText, int isClear, CharacterThumbnailInfo thumbnailInfo, SAResourceLoadHelper loader)
		{
            RewardResID = rewardResID;
            TaskText = taskText;
            RewardText = rewardText;
            IsClear = isClear;
            ThumbnailInfo = thumbnailInfo;

            // A null loader is replaced by a private helper, so the request and the later lookup
            // always go through one non-null instance.
            this._loader = loader ?? new SAResourceLoadHelper();

            // No request is made for a null or empty ID.
            if(!RewardResID.IsNullOrEmpty())
            {
                this._loader.Request<SAResourceManager.SpritePair>(RewardResID);
            }
		}

        public string RewardResID { get; private set; }
        public string TaskText { get; private set; }
        public string RewardText { get; private set; }
        public int IsClear { get; private set; }
        public CharacterThumbnailInfo ThumbnailInfo { get; private set; }

        /// <summary>
        /// The observable emits the cached sprite pair once the loader reports RewardResID as
        /// loaded. The sprite is read with Get, not loaded again, so it relies on the constructor's
        /// Request.
        /// </summary>
        public IObservable<SAResourceManager.SpritePair> GetCacheRewardSpritePairObservable()
        {
            return SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(RewardResID)).Select(_ => this._loader.Get<SAResourceManager.SpritePair>(RewardResID));
        }
    }

    /// <summary>
    /// Read-only record of enemy counts per hand type (rock, scissors, paper), plus a score and an
    /// evaluation text.
    /// </summary>
    public class StageEnemyInfo
    {
        public StageEnemyInfo(int totalRock, int totalScissors, int totalPaper, float score, string evaluationText)
        {
            TotalRock = totalRock;
            TotalScissors = totalScissors;
            TotalPaper = totalPaper;
            Score = score;
            EvaluationText = evaluationText;
        }

        public int TotalRock { get; private set; }
        public int TotalScissors { get; private set; }
        public int TotalPaper { get; private set; }
        public float Score { get; private set; }
        public string EvaluationText { get; private set; }
    }

//=============================================================================
// メンバ変数
//=============================================================================
    private SAResourceLoadHelper _loader;
    //=============================================================================
    // プロパティ
    //=============================================================================
    /// <summary>
    /// ステージID
    /// </summary>
    public int StageID { get; private set; }
    /// <summary>
    /// タイトル
    /// </summary>
    public string Title { get; private set; }
    /// <summary>
    /// 難易度
    /// </summary>
    public int Difficulty { get; private set; }
    /// <summary>
    /// コストのリソースID
    /// </summary>
    public string CostResID { get; private set; }
    /// <summary>
    /// 背景のリソースID
    /// </summary>
    public string BackgroundResID { get; private set; }
    /// <summary>
    /// バトル開始ボタンのリソースID
    /// </summary>
    public string DetailButtonResID { get; private set; }
    /// <summary>
    /// 報酬タスク項目のリソースID
    /// </summary>
    public string SeparatorResID { get; private set; }
    /// <summary>
    /// コスト名
    /// </summary>
    public string CostName { get; private set; }
    /// <summary>
    /// コストの値
    /// </summary>
    public int Cost { get; private set; }
    /// <summary>
    /// 所持数
    /// </summary>
    public int OwnerCost { get; private set; }
    /// <summary>
    /// 基礎経験値
    /// </summary>
    public int BaseExp { get; private set; }
    /// <summary>
    /// 経験値付与を行なうイベントかどうか
    /// </summary>
    public bool IsRewardExpEnable { get; private set; }
    /// <summary>
    /// 無料キャンペーン時の文言
    /// </summary>
    public string FreeText { get; private set; }
    /// <summary>
    /// ボーナスタイム時の文言
    /// </summary>
    public string BonusFreeText { get; private set; }
    /// <summary>
    /// 解放状態
    /// </summary>
    public bool IsUnlock { get; private set; }
    public string ScenarioID { get; private set; }
    /// <summary>
    /// キャラを中心に見る
    /// </summary>
    public CharacterThumbnailInfo CaptureTargetThumbnailInfo { get; private set; }
    /// <summary>
    /// キャラクターを登録しているかどうか
    /// </summary>
    public bool IsCaptured { get; private set; }
    /// <summary>
    /// 消費アイテムがショップで購入可能かどうか
    /// </summary>
    public bool IsShopEnable { get; private set; }
    /// <summary>
    /// コンティニューで続行可能なステージかどうか
    /// </summary>
    public bool IsContinue { get; private set; }
    /// <summary>
    /// 報酬で受け取れるアイテム情報
    /// </summary>
    public ReadOnlyCollection<RewardInfo> RewardInfoList { get; private set; }
    /// <summary>
    /// 敵の属性情報
    /// </summary>
    public StageEnemyInfo EnemyInfo { get; private set; }

    /// <summary>
	/// コンストラクタ
	/// </summary>
    public SelectStageInfo(
        int stageID,
        string title,
        int difficulty,
        string costResID,
        string frameResID,
        string costName,
        int cost,
        int ownerCost,
        int baseExp,
        bool isRewardExpEnable,
        string freeText,
        string bonusFreeText,
        bool isUnlock,
        string scenarioID,
        CharacterThumbnailInfo captureTargetThumbnailInfo,
        bool isCaptured,
        bool isShopEnable,
        List<RewardInfo> rewardInfoList,
        StageEnemyInfo enemyInfo,
        bool isContinue,
        SAResourceLoadHelper loader
        )
    {
        this.StageID = stageID;
        this.Title = title;
        this.Difficulty = difficulty;
        this.CostResID = costResID;
        this.CostName = costName;
        this.Cost = cost;
        this.OwnerCost = ownerCost;
        this.BaseExp = baseExp;
        this.IsRewardExpEnable = isRewardExpEnable;
        this.FreeText = freeText;
        this.BonusFreeText = bonusFreeText;
        this.IsUnlock = isUnlock;
        this.ScenarioID = scenarioID;
        // When frameResID is null or empty, the unlock state picks the default: unlocked gives
        // "RES_ID_QUESTSCREEN_BG_LIST_01" and locked gives "..._00". A non-empty frameResID, such
        // as "RES_ID_board", is used as given whatever the unlock state.
        this.BackgroundResID = frameResID.IsNullOrEmpty() ? this.IsUnlock ? "RES_ID_QUESTSCREEN_BG_LIST_01" : "RES_ID_QUESTSCREEN_BG_LIST_00" : frameResID;
        // The button and separator IDs are always one of two fixed non-empty strings, so both
        // sprites are always requested below.
        this.DetailButtonResID = this.IsUnlock ? "RES_ID_QUESTSCREEN_BTN_01" : "RES_ID_QUESTSCREEN_BTN_00";
        this.SeparatorResID = this.IsUnlock ? "RES_ID_QUESTSCREEN_BOR_03" : "RES_ID_QUESTSCREEN_BOR_00";
        this.CaptureTargetThumbnailInfo = captureTargetThumbnailInfo;
        this.IsCaptured = isCaptured;
        this.IsShopEnable = isShopEnable;
        // List<T>.AsReadOnly wraps the caller's list instead of copying it, so later changes to
        // that list show through. A null list throws here.
        this.RewardInfoList = rewardInfoList.AsReadOnly();
        this.EnemyInfo = enemyInfo;
        this.IsContinue = isContinue;
        // This helper must be set before the Request calls below, and it is the one the GetCache
        // observables query.
        this._loader = loader ?? new SAResourceLoadHelper();

        // The mapper builds "RES_ID_I0_ICON" when the required file path is "0". Blanking it means
        // no cost sprite is requested and CostResID reads as empty. It has to run before the cost
        // Request below.
        if (this.CostResID == "RES_ID_I0_ICON") { this.CostResID = string.Empty; }

        // Each sprite is requested only after every ID is final, including the unlock-based
        // choices and the cost blanking above.
        if (!this.CostResID.IsNullOrEmpty())
        {
            this._loader.Request<SAResourceManager.SpritePair>(this.CostResID);
        }

        if (!this.BackgroundResID.IsNullOrEmpty())
        {
            this._loader.Request<SAResourceManager.SpritePair>(this.BackgroundResID);
        }

        if (!this.DetailButtonResID.IsNullOrEmpty())
        {
            this._loader.Request<SAResourceManager.SpritePair>(this.DetailButtonResID);
        }

        if (!this.SeparatorResID.IsNullOrEmpty())
        {
            this._loader.Request<SAResourceManager.SpritePair>(this.SeparatorResID);
        }
    }

    /// <summary>
    /// Emits the cost sprite once it is loaded. When CostResID was blanked, no request was ever
    /// made for it.
    /// </summary>
    public IObservable<SAResourceManager.SpritePair> GetCacheCostSpritePairObservable()
    {
        return SAUtility.waitConditionsCompleteObservable(() => this._loader.IsLoaded(this.CostResID)).Select(_ => this._loader.Get<SAResourceManager.SpritePair>(this.CostResID));
    }
    /// <summary>
    /// Emits the background sprite requested in the constructor, whether it was the default or the
    /// supplied one.
    /// </summary>
    public IObservable<SAResourceManager.SpritePair> GetCacheBackgroundSpritePairObservable()
    {
        return SAUtility.waitConditionsCompleteObservable(() => this._loader.IsLoaded(this.BackgroundResID)).Select(_ => this._loader.Get<SAResourceManager.SpritePair>(this.BackgroundResID));
    }
    /// <summary>
    /// Emits the start-button sprite that the constructor picked from IsUnlock.
    /// </summary>
    public IObservable<SAResourceManager.SpritePair> GetCacheDetailButtonSpritePairObservable()
    {
        return SAUtility.waitConditionsCompleteObservable(() => this._loader.IsLoaded(this.DetailButtonResID)).Select(_ => this._loader.Get<SAResourceManager.SpritePair>(this.DetailButtonResID));
    }
    /// <summary>
    /// Emits the separator sprite that the constructor picked from IsUnlock.
    /// </summary>
    public IObservable<SAResourceManager.SpritePair> GetCacheSeparatorSpritePairObservable()
    {
        return SAUtility.waitConditionsCompleteObservable(() => this._loader.IsLoaded(this.SeparatorResID)).Select(_ => this._loader.Get<SAResourceManager.SpritePair>(this.SeparatorResID));
    }
}
