/*
 * Converts the NPC talk data of two API responses, the opponent list and the sub-resource download
 * start, into WaitOptionNPCTalkData and its TalkData lines. Both paths build the character
 * resource ID the same way. Both mark a line as a question when it carries any yes/no answer or
 * button text. The opponent-list version keeps the matching success text and sets every tips code
 * to 0; the download version leaves the success text empty and keeps the tips code.
 */
using UniRx;
using System.Linq;
using WeldaNex;

/// <summary>
/// WaitOptionNPCTalkDataへ変換するメソッド集です
/// </summary>
public static class WaitOptionNPCTalkDataMapper
{
    /// <summary>
    /// (TIPS機能) tipsInfoにあるシチュエーション会話データをWaitOptionNPCTalkDataに変換します
    /// </summary>
    public static WaitOptionNPCTalkData ToWaitOptionNPCTalkData(this API_pvp_getOpponentList.tipsInfo source, WeldaNex.SAResourceLoadHelper loader = null)
    {
        // Example: NAVI_FILE_PATH "n01" gives the resource ID "RES_ID_In01_TALK"; the loader, null
        // by default, is passed through unchanged.
        return new WaitOptionNPCTalkData(
            characterResID: "RES_ID_I" + source.NAVI_FILE_PATH + "_TALK",
            characterName: source.NAVI_NAME,
            matchingSuccessText: source.MATCHING_SUCCESS_TEXT,
            talkDataList: source.TALK_DATA_LIST.Select(info => info.ToTalkData()).ToList(),
            loader: loader
        );
    }

    /// <summary>
    /// (TIPS機能) tipsInfoにあるシチュエーション会話データをTalkDataに変換します
    /// </summary>
    public static WaitOptionNPCTalkData.TalkData ToTalkData(this API_pvp_getOpponentList.tipsData source)
    {
        // isQuestion is true when at least one of the four yes/no texts is non-empty; for example,
        // a line with only YES_BUTTON_TEXT set still becomes a question.
        return new WaitOptionNPCTalkData.TalkData(
            talkText: source.TALK_TEXT,
            answerYesText: source.YES_ANSWER_TEXT,
            answerNoText: source.NO_ANSWER_TEXT,
            yesButtonText: source.YES_BUTTON_TEXT,
            noButtonText: source.NO_BUTTON_TEXT,
            waitTime: source.WAITING_TIME_ELAPSED,
            isQuestion: (!SAUtility.IsNullOrEmpty(source.YES_ANSWER_TEXT) || !SAUtility.IsNullOrEmpty(source.NO_ANSWER_TEXT) || !SAUtility.IsNullOrEmpty(source.YES_BUTTON_TEXT) || !SAUtility.IsNullOrEmpty(source.NO_BUTTON_TEXT)),
            tipsCode: 0
        );
    }

    /// <summary>
    /// (通常) tipsInfoにあるシチュエーション会話データをWaitOptionNPCTalkDataに変換します
    /// </summary>
    public static WaitOptionNPCTalkData ToWaitOptionNPCTalkData(this API_system_startSubResourceDownload.tipsInfo source, WeldaNex.SAResourceLoadHelper loader = null)
    {
        return new WaitOptionNPCTalkData(
            characterResID: "RES_ID_I" + source.NAVI_FILE_PATH + "_TALK",
            characterName: source.NAVI_NAME,
            matchingSuccessText: string.Empty,
            talkDataList: source.TALK_DATA_LIST.Select(info => info.ToTalkData()).ToList(),
            loader: loader
        );
    }

    /// <summary>
    /// (通常) tipsInfoにあるシチュエーション会話データをTalkDataに変換します
    /// </summary>
    public static WaitOptionNPCTalkData.TalkData ToTalkData(this API_system_startSubResourceDownload.tipsData source)
    {
        // Same conversion as the opponent-list version, except the tips code comes from the
        // source, so recorded answers can be told apart by it.
        return new WaitOptionNPCTalkData.TalkData(
            talkText: source.TALK_TEXT,
            answerYesText: source.YES_ANSWER_TEXT,
            answerNoText: source.NO_ANSWER_TEXT,
            yesButtonText: source.YES_BUTTON_TEXT,
            noButtonText: source.NO_BUTTON_TEXT,
            waitTime: source.WAITING_TIME_ELAPSED,
            isQuestion: (!SAUtility.IsNullOrEmpty(source.YES_ANSWER_TEXT) || !SAUtility.IsNullOrEmpty(source.NO_ANSWER_TEXT) || !SAUtility.IsNullOrEmpty(source.YES_BUTTON_TEXT) || !SAUtility.IsNullOrEmpty(source.NO_BUTTON_TEXT)),
            tipsCode: source.TIPS_CODE
        );
    }
}
