/*
 * Extension that turns an API user record into FreeBattleUserInfo; PVP_RATIO becomes the rating,
 * and IsRival is true only when FOLLOW_DIV equals the Rival follow status.
 */
using UnityEngine;

public static class FreeBattleUserInfoMapper
{
    public static FreeBattleUserInfo ToFreeBattleUserInfo(
      this API_common.userInfo source)
    {
        return new FreeBattleUserInfo(source.USER_ID, source.USER_NAME, source.PVP_RATIO, source.ICON_FILE_PATH, source.PERIOD, source.WIN_COUNT, source.LOSE_COUNT, source.FOLLOW_DIV == (int)MessageInfo.FollowStatus.Rival);
    }
}
