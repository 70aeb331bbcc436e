/*
 * Builds the mini detail data for one character by finding the entry in charaInfoList whose
 * CHARA_ID matches the thumbnail's CharaID, then turning that entry's skills, cost, speed and race
 * fields into display values. It returns null when no entry matches, so callers need to handle
 * null before opening the dialog.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// CharacterMiniDetailInfoMapper
/// </summary>
public static class CharacterMiniDetailInfoMapper
{
    public static CharacterMiniDetailInfo CreateCharacterMiniDetailInfo(CharacterThumbnailInfo characterThumbnailInfo, List<API_common.charaInfo> charaInfoList)
    {
        var charaInfo = charaInfoList.FirstOrDefault(info => info.CHARA_ID == characterThumbnailInfo.CharaID);
        if (charaInfo == null)
        {
            return null;
        }

        // The SKILL_DIV 1 entry supplies the charge skill text. SKILL_DIV 3 entries fill the two
        // ability slots in list order, and any after the second are ignored. Missing skills become
        // empty strings.
        var skill1 = charaInfo.SKILL_INFO.FirstOrDefault(info => info.SKILL_DIV == 1);
        var skillList = charaInfo.SKILL_INFO.Where(info => info.SKILL_DIV == 3).ToList();

        // Leader thumbnails get an affinity line and a different cost label. Other characters get
        // a race line that joins all three unit type names with spaces.
        return new CharacterMiniDetailInfo(
            characterThumbnailInfo,
            skill1 != null ? skill1.SKILL_DETAIL : string.Empty,
            skillList.Count >= 1 ? skillList[0].SKILL_DETAIL : string.Empty,
            skillList.Count >= 2 ? skillList[1].SKILL_DETAIL : string.Empty,
            characterThumbnailInfo.HP > 0 ? "無し" : "戦闘不能",
            charaInfo.COST,
            characterThumbnailInfo.IsLeader ? "コスト枠" : "コスト",
            charaInfo.TOTAL_SPEED,
            characterThumbnailInfo.IsLeader
                ? string.Concat(
                      "相性 [ffb400]◎-",
                      charaInfo.FINE_AFFINITY_COST_1,
                      "[-]",
                      charaInfo.UNIT_TYPE_NAME_1,
                      " [ff8c8c]○-",
                      charaInfo.AFFINITY_COST_1,
                      "[-]",
                      charaInfo.UNIT_TYPE_NAME_2)
                : string.Concat("種族 ", charaInfo.UNIT_TYPE_NAME_1, " ",charaInfo.UNIT_TYPE_NAME_2, " ",charaInfo.UNIT_TYPE_NAME_3),
            charaInfo.ATTRIBUTE_CODE,
            charaInfo.SKIN_ITEM_CODE > 0
        );
    }
}
