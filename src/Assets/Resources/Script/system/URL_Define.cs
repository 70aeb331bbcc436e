/*
 * Maps each URL_DEF value to a fixed address and resolves it on request, turning server-relative
 * paths into full addresses against the currently selected API base URL.
 */
using System.Collections.Generic;
using WeldaNex;

public class URL_LIST
{
    /// <summary>
    /// Entries beginning with "web/" are relative to the API server, the others are complete
    /// addresses; PURCHASE_HISTORY and GEM_HISTORY share one path.
    /// </summary>
    private static Dictionary<URL_DEF, string> urlDic = new Dictionary<URL_DEF, string>
    {
        {URL_DEF.OFFICIAL_SITE, "http://official-site.example/"},
        {URL_DEF.SETTLEMENT_ACT, "web/shikin.html"},
        {URL_DEF.AGREEMENT, "web/rules.html"},
        {URL_DEF.EXCHANGE_ACT, "web/trade.html"},
        {URL_DEF.INQUIRY, "http://official-site.example/contact/form.php"},
        {URL_DEF.GACHA_DETAIL, "web/gacha"},
        {URL_DEF.ARENA_DETAIL, "web/arena"},
        {URL_DEF.INFORMATION, "web/information"},
        {URL_DEF.PRESENT_HISTORY, "web/presentHistory"},
        {URL_DEF.PURCHASE_HISTORY, "web/gemHistory"},
        {URL_DEF.GEM_HISTORY, "web/gemHistory"},
        {URL_DEF.HELP, "web/help.html"},
        {URL_DEF.INSTRUCTION, "web/howtoplay"},
        {URL_DEF.CALENDAR, "web/calendar"}
    };

    public static string GetURL(URL_DEF url)
    {
        if (!urlDic.ContainsKey(url))
        {
            SADebug.LogError("URL_LISTエラー：Dictionary側にURLのEnum値に対応した値が設定されていません enum値=" + url +
                             " \n至急修正してください");
            return string.Empty;
        }

        var str = urlDic[url];

        // IndexOf == 0 means the path starts with "web/", so "web/help.html" becomes the current
        // API base followed by "web/help.html".
        if (str.IndexOf("web/") == 0)
            return SAGameSettings.Instance.GetCurrentApiBaseURL() + str;
        return str;
    }
}
