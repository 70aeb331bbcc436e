/*
 * Converts a banner record from the global info API into a BannerInfo. The numeric category is
 * cast straight to BannerDiv, and CHANGE_SCREEN and CHANGE_PAGE become the transition screen and
 * page.
 */
using UnityEngine;

/// <summary>
/// バナー情報に変換
/// </summary>
public static class BannerInfoMapper
{
    /// <summary>
    /// バナー情報に変換
    /// </summary>
    public static BannerInfo ToBannerInfo(this API_common_getGlobalInfo.bannerInfo source)
    {
        return new BannerInfo(
            bannerCode: source.BANNER_CODE,
            div: (BannerInfo.BannerDiv)source.BANNER_DIV,
            bannerOrder: source.BANNER_ORDER,
            catchCopy: source.CATCH_COPY,
            freeText: source.FREE_TEXT,
            filePath: source.FILE_PATH,
            transitionURL: source.TRANSITION_URL,
            transitionScreen: source.CHANGE_SCREEN,
            transitionPage: source.CHANGE_PAGE,
            option: source.OPTION,
            eventCode: source.EVENT_CODE
        );
    }
}
