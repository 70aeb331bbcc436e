/*
 * Picks and sets up the quest, PvP, stage-maker or tutorial result background from the battle type
 * in the result screen's sender, then decides which result page or ending story opens next. UIInit
 * maps the battle type to _type, sets up the win or loss background, starts the quest reward call
 * when no story has played yet, and waits until both the LWF and that call are done.
 * OnStateIdle_OtherPageOpenCheck then reads _type and _apiResult to open the matching result page,
 * or first switches to the talk story screen when the reward names an ending scenario that exists
 * as a resource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;


/// <summary>
/// クエスト結果背景
/// </summary>
public class UIPageResult_BackgroundLWF : UIPageCommon_LWFViewer
{

    /// <summary>
    /// 戦闘結果背景の種別
    /// </summary>
    private enum TYPE{ NONE, PVP, QUEST, STAGE_MAKER, TUTORIAL }
    /// <summary>
    /// Stays NONE for any battle type the first switch in UIInit does not list, so no background is
    /// set up and OnStateIdle_OtherPageOpenCheck falls through to the base class.
    /// </summary>
    private TYPE _type;                                                 //!< 戦闘結果背景の種別


    /// <summary>
    /// クエスト結果のAPI結果
    /// </summary>
    private API_quest_getReward.result _apiResult;


    /// <summary>
    /// 送信オブジェクト
    /// </summary>
    public class Sender : SAUIContentBase.SenderBase{
        public bool isStoryPlayed = false;      //!< ストーリー再生済み？
    }


    /// <summary>
    /// UI初期化
    /// </summary>
    override protected IEnumerator UIInit()
    {
        //----------
        // ▽送り元オブジェクトからの情報初期化
        //
        var sender = GetSenderObject<UIScreenResult.Sender>();
        switch(sender._battleType){
        case Competition_Data.BattleType.Novice:
        case Competition_Data.BattleType.Capture:
            {
                // API結果を取得
                _apiResult = SAManagerBase<AppNoviceMissionManager>.Instance.getAPIRewardResult;
                _type = TYPE.TUTORIAL;
            }
            break;
        case Competition_Data.BattleType.Tutorial:
        case Competition_Data.BattleType.StrategistMastery:
            // Tutorial and StrategistMastery leave _apiResult null, so
            // OnStateIdle_OtherPageOpenCheck finds no story ID and opens the quest result page
            // directly.
            _type = TYPE.TUTORIAL;
            break;
        case Competition_Data.BattleType.PvP:
            _type = TYPE.PVP; break;
        case Competition_Data.BattleType.Quest:
            _type = TYPE.QUEST; break;
        case Competition_Data.BattleType.StageMaker:
            _type = TYPE.STAGE_MAKER; break;
        default:
            break;
        }
        //
        // △送り元オブジェクトからの情報初期化
        //----------


        //----------
        // ▽各不必要レイアウト非表示
        //
        bool isApiWait = false;                 //!< API待ち？
        switch(_type){
        case TYPE.TUTORIAL:
            GetLFWObject<LwfObject_ResultBack>().SetUp(true);
            break;
        case TYPE.PVP:
            {
                GetLFWObject<LwfObject_ResultBack>().SetUp(sender.isWin);
            }
            break;
        case TYPE.QUEST:
            {
                // The quest background counts as a win only when resignFlg is 0.
                GetLFWObject<LwfObject_ResultBack>().SetUp(sender.resignFlg == 0);
                // The reward call runs only on the first pass; once a story has played, the sender
                // already has isPlayedStory set and the call is skipped.
                if(sender.isPlayedStory == false)
                {
                    Dictionary<string, string> param = new Dictionary<string, string> ()
                    {
                        { "stage_id", sender.stageID.ToString() },
                        { "resign_flg", sender.resignFlg.ToString() },
                    };
                    // The flag is raised before the request so the wait loop below cannot finish
                    // early, and the callback clears it after storing the result.
                    isApiWait = true;
                    SAManagerBase<AppWWWManager>.Instance.PreloadCacheOrWWWCall<API_quest_getReward.result>(param, (result) => {
                        _apiResult = result;
                        isApiWait = false;
                    });
                }
            }
            break;
        }
        //
        // △各不必要レイアウト非表示
        //----------



        //----------
        // ▽LWF初期化完了とAPI処理待ち
        //
        var lwfObj = GetLFWObject<SALWFObjectBase>();
        // Yields each frame until the LWF reports its setup is done and no reward call is pending.
        while(lwfObj.IsInitialEnd == false || isApiWait == true){
            yield return 0;
        }
        //
        // △LWF初期化完了とAPI処理待ち
        //----------
        yield return null;
    }


    /// <summary>
    /// ステート初期化_他に開くページ確認
    /// </summary>
    override protected bool OnStateIdle_OtherPageOpenCheck()
    {
        var sender = GetSenderObject<UIScreenResult.Sender>();

        string _storyID = string.Empty;
        // The story resource ID is built only when the result names a non-empty ending scenario
        // and that resource exists; otherwise _storyID stays empty and the result page opens
        // without a story.
        if(_apiResult != null && string.IsNullOrEmpty(_apiResult.ED_SCENARIO_ID) == false && 
           SAResourceManager.HasResourceID("RES_ID_STORY" + _apiResult.ED_SCENARIO_ID + "_ED_JSON")) {
            _storyID = "RES_ID_STORY" + _apiResult.ED_SCENARIO_ID + "_ED_JSON";
        }
        switch(_type){
        case TYPE.TUTORIAL:
        {
            // The flag is set before the screen change, and the sender is handed to the talk
            // screen, so if that same sender comes back here the story is not played a second
            // time.
            if(sender.isPlayedStory == false && string.IsNullOrEmpty(_storyID) == false){
                sender.isPlayedStory = true;
                var talkSender = new UIPageTalk_AppTalk.Sender(_storyID, "RES_ID_UISCREENRESULT", sender);
                SAUtility.waitConditionsComplete(
                    () => SAManagerBase<SAUISystemManager>.Instance.CacheStackManager.IsStateIdle == true,
                    () => SAUISystemManager.setScreenChange("RES_ID_UIScreenTalkStory", talkSender)
                );
            }
            else{
                ContentRoot.PageOpen("RES_ID_UIPAGERESULT_QUEST", sender);
            }
        }
            return true;

        case TYPE.PVP:
            ContentRoot.PageOpen("RES_ID_UIPAGERESULT_PVP", sender);
            return true;

        case TYPE.QUEST:
        {
            if(sender.isPlayedStory){
                ContentRoot.PageOpen("RES_ID_UIPAGERESULT_QUEST", sender);
            }
            else{
                // Copies the reward result into the sender before the story, so the quest result
                // page still gets it after the round trip through the talk screen.
                sender._result      = _apiResult;
                sender.isPlayedStory    = true;
                if(string.IsNullOrEmpty(_storyID) == false){
                    var talkSender = new UIPageTalk_AppTalk.Sender(_storyID, "RES_ID_UISCREENRESULT", sender);
                    SAUtility.waitConditionsComplete(
                        () => SAManagerBase<SAUISystemManager>.Instance.CacheStackManager.IsStateIdle == true,
                        () => SAUISystemManager.setScreenChange("RES_ID_UIScreenTalkStory", talkSender)
                    );
                }
                else{
                    ContentRoot.PageOpen("RES_ID_UIPAGERESULT_QUEST", sender);
                }
            }
        }
            return true;

        case TYPE.STAGE_MAKER:
            ContentRoot.PageOpen("RES_ID_UIPAGERESULT_STAGEMAKER", sender);
            return true;

        default:
            break;
        }
        // Only NONE reaches here; every handled type returns true above.
        return base.OnStateIdle_OtherPageOpenCheck();
    }


    /// <summary>
    /// ボタンイベント
    /// </summary>
    /// <param name="btn">ボタン</param>
    override protected void UIButtonClicked(UIButton btn)
    {
    }
}
