/*
 * Converts one API level-up entry into a MasteryRewardInfo for a hero at a given level. It picks
 * the frame type from the entry's level and joins the reward and required item names into
 * newline-separated texts. The first reward alone supplies the icon resource ID and the character
 * thumbnail. The received and next flags come from comparing the entry's level with heroLevel.
 */
using System.Linq;
using WeldaNex;
using Loader = WeldaNex.SAResourceLoadHelper;

public static class MasteryRewardInfoMapper
{
    /// <summary>
    /// 各要素のnullチェックNG
    /// </summary>
    /// <param name="source"></param>
    /// <param name="heroLevel"></param>
    /// <param name="loader"></param>
    /// <returns></returns>
    public static MasteryRewardInfo ToMasteryRewardInfo(this API_common.heroLevelUpInfo source, int heroLevel, Loader loader = null)
    {
        var rewardTypeDiv = MasteryRewardInfo.RewardType.Normal;
        // Only levels 6 and 9 get special frames; every other level, such as 7 or 10, stays
        // Normal.
        if (source.LEVEL == 6)
        {
            rewardTypeDiv = MasteryRewardInfo.RewardType.EliteFrame;
        }
        if (source.LEVEL == 9)
        {
            rewardTypeDiv = MasteryRewardInfo.RewardType.MysticFrame;
        }

        var firstRewardItemInfo = source.REWARD_LIST == null ? null : source.REWARD_LIST.FirstOrDefault();
        var rewardCharInfo = firstRewardItemInfo == null ? null : firstRewardItemInfo.charaInfo;

        var rewardText = "無し";
        if (source.REWARD_LIST != null && source.REWARD_LIST.Count > 0)
        {
            // The amount and unit are appended only when the amount is above 1 and a unit exists:
            // amount 5 with a unit gives "Name 5unit", while amount 1 gives just "Name". Aggregate
            // has no seed, which is why the count > 0 check guards it.
            rewardText = source.REWARD_LIST
                .Select(itemInfo => itemInfo.AMOUNT > 1
                    && !itemInfo.UNIT_NAME.IsNullOrEmpty()
                        ? itemInfo.ITEM_NAME + " " + itemInfo.AMOUNT + itemInfo.UNIT_NAME
                        : itemInfo.ITEM_NAME)
                .Aggregate((x, y) => x + "\n" + y);
        }

        var requireItemText = "無し";
        if (source.REQUIRE_ITEM_LIST != null && source.REQUIRE_ITEM_LIST.Count > 0)
        {
            // Unlike rewards, required items show the amount whenever a unit is present, even when
            // the amount is 1.
            requireItemText = source.REQUIRE_ITEM_LIST
                .Select(itemInfo => itemInfo.UNIT_NAME.IsNullOrEmpty()
                    ? itemInfo.ITEM_NAME
                    : (itemInfo.ITEM_NAME + " " + itemInfo.AMOUNT + itemInfo.UNIT_NAME))
                .Aggregate((x, y) => x + "\n" + y);
        }

        // For heroLevel 4, level 4 is received, level 5 is next, and level 6 is neither. The icon
        // ID is null when there is no first reward, when that reward carries a character, or when
        // its FILE_PATH is empty.
        return new MasteryRewardInfo
            (
                source.LEVEL,
                rewardTypeDiv,
                source.LEVEL <= heroLevel,
                source.LEVEL == heroLevel + 1,
                source.DETAIL_TEXT,
                rewardText,
                requireItemText,
                firstRewardItemInfo == null
                || rewardCharInfo != null
                || firstRewardItemInfo.FILE_PATH.IsNullOrEmpty()
                    ? null
                    : string.Format("RES_ID_I{0}_ICON", firstRewardItemInfo.FILE_PATH),
                rewardCharInfo == null ? null : CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(rewardCharInfo, loader),
                loader
            );
    }
}
