/*
 * Extension methods that turn stage and achievement records from several API responses into
 * SelectStageInfo, RewardInfo and StageEnemyInfo objects. Icon IDs are built as "RES_ID_I" + file
 * path + "_ICON", and reward text as item name, a space, the amount and "個". Only the quest
 * getStageList stage mapping carries bonus, capture, shop, enemy and continue data; the mainPage
 * and getGlobalInfo mappings pass fixed defaults instead. The loader given to a stage mapping is
 * passed on to each reward mapping, so one helper can serve the stage and all of its rewards.
 */
using System;
using System.Linq;

using UniRx;

using WeldaNex;

/// <summary>
/// クエスト本体の情報の格納先クラスに
/// http通信から取得した情報構造を移し替えるための処理郡をまとめている
/// </summary>
public static class SelectStageInfoMapper
{
    //=============================================================================
    // 公開メソッド
    //=============================================================================
    /// <summary>
    /// クエスト本体の情報の格納先クラスにhttp通信から取得した情報構造を移し替える
    /// </summary>
    /// <param name="source">http通信からもらう情報</param>
    /// <returns>クエスト本体情報のクラス</returns>
    public static SelectStageInfo ToSelectStageInfo(this API_quest_getStageList.stageInfo source, SAResourceLoadHelper loader = null)
    {
        // For example, REQUIRE_FILE_PATH "12" gives the cost ID "RES_ID_I12_ICON". An empty
        // BOARD_FILE_PATH passes an empty string, which lets SelectStageInfo pick its default
        // background. A null BONUS_INFO gives 0, false and empty texts. CAPTURE_FLG only counts
        // when CAPTURE_CHARA_INFO is present. CONTINUE_DISABLED_FLG 0 means the stage can be
        // continued. ACHIEVEMENT_INFO and enemyAttributeInfo are used without a null check, so
        // both must be non-null.
        return new SelectStageInfo(
            source.QUEST_STAGE_CODE,
            source.STAGE_NAME,
            source.DIFFICULTY,
            "RES_ID_I" + source.REQUIRE_FILE_PATH + "_ICON",
            source.BOARD_FILE_PATH.IsNullOrEmpty() ? string.Empty : "RES_ID_" +source.BOARD_FILE_PATH,
            source.REQUIRE_ITEM_NAME,
            source.REQUIRE_ITEM_COUNT,
            source.REQUIRE_ITEM_OWNER_COUNT,
            source.BONUS_INFO == null ? 0 : source.BONUS_INFO.BASE_EXP,
            source.BONUS_INFO == null ? false : source.BONUS_INFO.getExpFlg == 1,
            source.BONUS_INFO == null ? string.Empty : source.BONUS_INFO.FREE_TEXT,
            source.BONUS_INFO == null ? string.Empty : source.BONUS_INFO.MESSAGE,
            source.OPEN_FLG == 1,
            source.OP_SCENARIO_ID,
            source.CAPTURE_CHARA_INFO == null ? null : source.CAPTURE_CHARA_INFO.ToCharacterThumbnailInfo(loader),
            source.CAPTURE_CHARA_INFO == null ? false : source.CAPTURE_FLG == 1,
            source.IS_REQUIRE_ITEM_SHOP_ENABLE == 1,
            source.ACHIEVEMENT_INFO.Select(info => info.ToRewardInfo(loader)).ToList(),
            source.enemyAttributeInfo.ToStageEnemyInfo(),
            source.CONTINUE_DISABLED_FLG == 0,
            loader
        );
    }

    /// <summary>
    /// Builds the reward with a text such as "Gem 3個" for ITEM_NAME "Gem" and AMOUNT 3. Only when
    /// ITEM_DIV_GROUP is 64 is a character thumbnail built, and that thumbnail also gets a frame
    /// skin sprite; any other group gets a null thumbnail.
    /// </summary>
    public static SelectStageInfo.RewardInfo ToRewardInfo(this API_quest_getStageList.achievementInfo source, SAResourceLoadHelper loader = null)
    {
        // The lambda below captures loader and calls Request on it, so it must be non-null. The
        // same helper is then passed to RewardInfo, so the icon and the frame skin load through
        // one instance.
        loader = loader ?? new SAResourceLoadHelper();

        return new SelectStageInfo.RewardInfo(
            "RES_ID_I" + source.FILE_PATH + "_ICON",
            source.DETAIL,
            source.ITEM_NAME + " " + source.AMOUNT + "個",
            source.IS_CLEAR,
            source.ITEM_DIV_GROUP == 64 ? source.ToCharacterThumbnailInfo(loader).chain(info => 
            {
                var resID = "RES_ID_COMMONUI_THUMB_FRAME_SKIN";

                loader.Request<SAResourceManager.SpritePair>(resID);

                // OverrideFrameSpritePair is assigned only when the frame skin sprite arrives,
                // which is after the RewardInfo has already been built and returned.
                SAUtility.waitConditionsCompleteObservable(() => loader.IsLoaded(resID)).
                    Select(_ => loader.Get<SAResourceManager.SpritePair>(resID)).
                    Subscribe(spritePair => info.OverrideFrameSpritePair = spritePair);
            }) : default(CharacterThumbnailInfo),
            loader
        );
    }

    /// <summary>
    /// クエスト本体の情報の格納先クラスにhttp通信から取得した情報構造を移し替える
    /// </summary>
    /// <param name="source">http通信からもらう情報</param>
    /// <returns>クエスト本体情報のクラス</returns>
    public static SelectStageInfo ToSelectStageInfo(this API_user_mainPage.stageInfo source, SAResourceLoadHelper loader = null)
    {
        // The mainPage record has no background, bonus, capture or enemy data. Here the background
        // comes from the unlock state, the enemy info is null and the stage is always marked as
        // continuable.
        return new SelectStageInfo(
            source.QUEST_STAGE_CODE,
            source.STAGE_NAME,
            source.DIFFICULTY,
            "RES_ID_I" + source.REQUIRE_FILE_PATH + "_ICON",
            string.Empty, // BG
            source.REQUIRE_ITEM_NAME,
            source.REQUIRE_ITEM_COUNT,
            source.REQUIRE_ITEM_OWNER_COUNT,
            0, // BaseEXP
            false, // 経験値付与
            string.Empty, // 無料キャンペーン時の文言
            string.Empty, // ボーナスタイム時の文言
            source.OPEN_FLG == 1,
            source.OP_SCENARIO_ID,
            null, // キャラを中心に見る
            false, // キャラクターを登録しているかど…
            false, // IsShopEnable
            source.ACHIEVEMENT_INFO.Select(info => info.ToRewardInfo(loader)).ToList(),
            null, // 属性情報
            true, // 続行可能
            loader
        );
    }
    /// <summary>
    /// Same defaults as the mainPage mapping, applied to the getGlobalInfo stage record.
    /// </summary>
    public static SelectStageInfo ToSelectStageInfo(this API_common_getGlobalInfo.stageInfo source, SAResourceLoadHelper loader = null)
    {
        return new SelectStageInfo(
            source.QUEST_STAGE_CODE,
            source.STAGE_NAME,
            source.DIFFICULTY,
            "RES_ID_I" + source.REQUIRE_FILE_PATH + "_ICON",
            string.Empty, // BG
            source.REQUIRE_ITEM_NAME,
            source.REQUIRE_ITEM_COUNT,
            source.REQUIRE_ITEM_OWNER_COUNT,
            0, // BaseEXP
            false, // 経験値付与
            string.Empty, // 無料キャンペーン時の文言
            string.Empty, // ボーナスタイム時の文言
            source.OPEN_FLG == 1,
            source.OP_SCENARIO_ID,
            null, // キャラを中心に見る
            false, // キャラクターを登録しているかど…
            false, // IsShopEnable
            source.ACHIEVEMENT_INFO.Select(info => info.ToRewardInfo(loader)).ToList(),
            null, // 属性情報
            true, // 続行可能
            loader
        );
    }
    /// <summary>
    /// Never builds a thumbnail. A null loader is passed through as is, and RewardInfo then creates
    /// its own helper.
    /// </summary>
    public static SelectStageInfo.RewardInfo ToRewardInfo(this API_user_mainPage.achievementInfo source, SAResourceLoadHelper loader = null)
    {
        return new SelectStageInfo.RewardInfo(
            "RES_ID_I" + source.FILE_PATH + "_ICON",
            source.DETAIL,
            source.ITEM_NAME + " " + source.AMOUNT + "個",
            source.IS_CLEAR,
            null,
            loader
        );
    }
    /// <summary>
    /// Same shape as the mainPage reward mapping, for getGlobalInfo achievement records.
    /// </summary>
    public static SelectStageInfo.RewardInfo ToRewardInfo(this API_common_getGlobalInfo.achievementInfo source, SAResourceLoadHelper loader = null)
    {
        return new SelectStageInfo.RewardInfo(
            "RES_ID_I" + source.FILE_PATH + "_ICON",
            source.DETAIL,
            source.ITEM_NAME + " " + source.AMOUNT + "個",
            source.IS_CLEAR,
            null,
            loader
        );
    }
    /// <summary>
    /// Same shape again, for getReward achievement records.
    /// </summary>
    public static SelectStageInfo.RewardInfo ToRewardInfo (this API_quest_getReward.achievementInfo source, SAResourceLoadHelper loader = null)
    {
        return new SelectStageInfo.RewardInfo(
                "RES_ID_I" + source.FILE_PATH + "_ICON",
                source.DETAIL,
                source.ITEM_NAME + " " + source.AMOUNT + "個",
                source.IS_CLEAR,
                null,
                loader
            );
    }

    /// <summary>
    /// ATTRIBUTE_COUNT_1, _2 and _3 map in that order to the rock, scissors and paper totals, and
    /// TOTAL_RATING becomes Score.
    /// </summary>
    public static SelectStageInfo.StageEnemyInfo ToStageEnemyInfo(this API_quest_getStageList.enemyAttributeInfo info)
    {
        return new SelectStageInfo.StageEnemyInfo(
            info.ATTRIBUTE_COUNT_1,
            info.ATTRIBUTE_COUNT_2,
            info.ATTRIBUTE_COUNT_3,
            info.TOTAL_RATING,
            info.MESSAGE
        );
    }
}
