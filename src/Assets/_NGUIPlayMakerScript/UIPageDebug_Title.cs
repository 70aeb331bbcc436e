/*
 * Debug menu page. On init it fills the account labels. Each button click is routed by the
 * button's GameObject name to a screen change, a page opened on ContentRoot, a dialog, or a Unity
 * scene load. The three result-test buttons build fixed UIScreenResult.Sender payloads for a PvP
 * result and hand them to the result screen, so its layouts can be checked without playing a
 * match. The Twitter buttons open the OAuth or login dialog with empty callbacks, or remove the
 * stored token after a yes/no confirmation. PlayLWFCrossFire opens the cross-fire LWF viewer and
 * swaps its character textures once the animation reports it has initialised.
 */
using WeldaNex;
using System;
using System.Collections;
using System.Collections.Generic;
using TwitterConnector;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// タイトル
/// </summary>
public class UIPageDebug_Title : SAUIPageBase
{
    /* ========================================================================== */
    /*   SerializeField                                                           */
    /* ========================================================================== */
    [SerializeField]
    AudioClip _clip;
    [SerializeField]
    UILabel _userID;
    [SerializeField]
    UILabel _userName;

    /* ========================================================================== */
    /*   virtual public Methods / protected Methods                               */
    /* ========================================================================== */
    protected override IEnumerator UIInit()
    {
        // The ID label is written only when the account ID is not the string "0". Otherwise it
        // keeps the text set on the prefab.
        if (AccountManager.UserID != "0")
        {
            _userID.text = "UserID:" + AccountManager.UserID;
            _userName.text = "User Name:" + AccountManager.UserName;
        }
        // This runs outside the ID check, so the name label is set in every case.
        _userName.text = "User Name:" + AccountManager.UserName;
        yield return 0;
    }

    //ボタン処理.
    protected override void UIButtonClicked(UIButton btn)
    {
        // Dispatch uses the clicked button's GameObject name. Renaming a button in the scene
        // disconnects it without warning, and a name with no matching case does nothing.
        switch (btn.name)
        {
            case "btToMypage":
                // Screen changes go through SAUISystemManager by resource ID. The PageOpen cases
                // below instead open pages on ContentRoot.
                SAUISystemManager.setScreenChange("RES_ID_UIScreenMypage");
                break;

            case "btToTitle":
                SAUISystemManager.setScreenChange("RES_ID_UIScreenTitle");
                break;

            case "btDownloadTest":
                // The dialog receives the full bundle-info list parsed from the data table. Its
                // callback calls BackPage on ContentRoot.
                UIPageCommon_BundleDownloadDialog.openDialog(ContentRoot,
                                                             SADBParserBase<SADataParser_BundleInfo,SAParsedInfo_BundleInfo>.Instance.ParseList(),
                                                             () => { ContentRoot.BackPage(); },
                                                             false);
                break;

            case "btSkillCheck":
                // Debug tools in the cases below open as pages on ContentRoot, each addressed by
                // its resource ID.
                ContentRoot.PageOpen("RES_ID_UIPageDebug_SKillCheck");
                break;

            case "btTutorialTest":
                // The stored tutorial step is reset before the tutorial starts. btTutorialTest2
                // skips this reset, so the two buttons differ only in whether the step is cleared
                // first.
                SAManagerBase<AppTutorialManager>.Instance.ResetTutorialStep();
                SAManagerBase<AppTutorialManager>.Instance.StartTutorial(ContentRoot);
                break;
            case "btTutorialTest2":
                SAManagerBase<AppTutorialManager>.Instance.StartTutorial(ContentRoot);
                break;
            case "btMaintenanceTest":
                // The static title, message and URL are filled with test values before the
                // Maintenance scene is loaded.
                SystemErrorManager.Title = "<テスト>タイトル";
                SystemErrorManager.Message = "<テスト>メッセージ\n１２３４５６７８９０１２３４５６７８９０";
                SystemErrorManager.Url = "http://www.yahoo.co.jp/";
                SceneManager.LoadScene("Maintenance");
                break;

            case "btLwfTest":
                ContentRoot.PageOpen("RES_ID_UIPageDebug_CheckStory");
                break;

            case "btGuardianTest":
                ContentRoot.PageOpen("RES_ID_UIPageDebug_GuardianTest");
                break;

            case "btSoundTest":
                // The sound and image check pages get an extra true argument that the other
                // PageOpen calls on this page don't pass.
                ContentRoot.PageOpen("RES_ID_UIPageDebug_CheckSound", true);
                break;

            case "btCheckResID":
                ContentRoot.PageOpen("RES_ID_UIPageDebug_CheckResID");
                break;

            case "btTextureCheck":
                ContentRoot.PageOpen("RES_ID_UIPageDebug_CheckSkin");
                break;

            case "btBannerCheck":
                ContentRoot.PageOpen("RES_ID_UIPageDebug_CheckImage", true);
                break;

            case "btPostTextureTest":
                ContentRoot.PageOpen("RES_ID_UIPageDebug_CheckTwitterPostTexture");
                break;

            case "btTwitterConnect":
                // Both callbacks are empty, so neither outcome of the OAuth dialog changes
                // anything on this page.
                UIPageCommon_TwitterOAuthDialog.openDialog(ContentRoot,
                                                           () => { },
                                                           () => { }
                                                            );
                break;

            case "btTwitterDisconnect":
                // Removal is offered only while an enabled access token is held. Without one, an
                // OK dialog reports that no Twitter link exists.
                if( Twitter.TokenHolder.AccessToken.IsEnable )
                {
                    // The token is removed only on a yes answer. A no answer closes the dialog and
                    // leaves the token in place.
                    Action<bool> onResponse = (isYes) =>
                    {
                        if( isYes )
                        {
                            Twitter.OAuth.RemoveToken();
                        }
                    };
                    // The third text argument is empty; the user's answer is delivered to
                    // onResponse.
                    UIPageCommon_YesNoDialog.openDialog( ContentRoot,
                                                         "Twitter連携解除",
                                                         "Twitter連携用のデータを削除します。\nコンテンツを利用するには再度連携してください。\n\n※ゲームデータは削除されません。\nまた、Twitterを通してのデータ引継ぎも可能です。",
                                                         string.Empty,
                                                         onResponse );
                }
                else
                {
                    UIPageCommon_OkDialog.openDialog( ContentRoot,
                                                      "エラー",
                                                      "Twitter連携されていません。" );
                }
                break;

            case "btTwitterLogin":
                // Follows the same pattern as the connect case: a login dialog whose success and
                // cancel callbacks are both empty.
                UIPageCommon_TwitterLoginOAuthDialog.openDialog( ContentRoot,
                                                                 () => { },
                                                                 () => { }
                                                               );
                break;

            #region リザルト表示チェック
            case "btResultTest_RankUp":
                // This variable is declared here and reused by the two result cases below. All
                // switch sections share one scope, so the later cases assign it instead of
                // declaring a new one. The payload describes a won arena PvP match: grade CHEAP to
                // PREMIUM, VM 10 to 3000, rating 100 to 2000, rank rate range 0–500 to 501–10000,
                // rankChangeState 2, a streak of 3, and an item award of 3.
                var endGameResultData =
                new UIScreenResult.Sender()
                {
                    stageID = 1,
                    resignFlg = 1,
                    _battleType = Competition_Data.BattleType.PvP,
                    endGameResultData = new API_pvp_endGame.result
                    {
                        arenaName = string.Empty,
                        errorCd = 0,
                        pvpDiv = 1,
                        battleUserInfo = new API_common.userInfo
                        {
                            USER_ID = 999,
                            USER_NAME = "テスト用仮データ",
                            FOLLOW_DIV = 3,
                            ICON_FILE_PATH = "e201001202003203001204001205009300001",
                            PVP_RATIO = 99999,
                            PERIOD = 999,
                            WIN_COUNT = 99999,
                            LOSE_COUNT = 99999
                        },
                        awardInfo = new API_pvp_endGame.AwardInfo
                        {
                            beforeGradeInfo = new API_pvp_endGame.GradeInfo
                            {
                                gradeName = "CHEAP(仮)",
                                minGradeVm = 0,
                                maxGradeVm = 100
                            },
                            afterGradeInfo = new API_pvp_endGame.GradeInfo
                            {
                                gradeName = "PREMIUM(仮)",
                                minGradeVm = 101,
                                maxGradeVm = 100000
                            },
                            beforeVm = 10,
                            afterVm = 3000,
                            beforeRaing = 100,
                            afterRating = 2000,
                            isWinOnTheCase = 1,
                            isSuccession = 0,
                            isRivalBattle = 1,
                            awardItemInfo = new API_pvp_endGame.AwardItemInfo
                            {
                                itemFilePath = "40600001",
                                itemAcquisitionNum = 3,
                                itemName = "仮チケット"
                            }
                        },
                        rankInfo = new API_pvp_endGame.OfficialGameRankInfo
                        {
                            beforeRankInfo = new API_pvp_endGame.RankInfo
                            {
                                rankFilePath = "RankScreen_Emblem_01_g_01",
                                nextRankName = "ランクG-1",
                                minRankRate = 0,
                                maxRankRate = 500,
                            },
                            afterRankInfo = new API_pvp_endGame.RankInfo
                            {
                                rankFilePath = "RankScreen_Emblem_04_d_01",
                                nextRankName = "Master",
                                minRankRate = 501,
                                maxRankRate = 10000,
                            },
                            otherText = "仮テキスト",
                            rankChangeState = 2,
                            helpText = "※このデータは仮です",
                        },
                        winningStreakNum = 3,
                        replayId = 9999,
                    },
                    isWin = true,
                    isArenaBattle = true,
                };

                // The Sender is passed to the result screen as its parameter, so that screen is
                // driven only by these fixed values.
                SAUISystemManager.setScreenChange("RES_ID_UISCREENRESULT", endGameResultData);

                break;

            // Rank-down check: same user and award structure as the rank-up case, with the
            // direction reversed.
            case "btResultTest_RankDown":
                // Values: a loss with rating 2000 to 100, and rank rate range 501–10000 down to
                // 0–500. rankChangeState is 3 and winningStreakNum is 0. The grade stays CHEAP
                // before and after, while VM moves from 10 to 90.
                endGameResultData =
                new UIScreenResult.Sender()
                {
                    stageID = 1,
                    resignFlg = 1,
                    _battleType = Competition_Data.BattleType.PvP,
                    endGameResultData = new API_pvp_endGame.result
                    {
                        arenaName = string.Empty,
                        errorCd = 0,
                        pvpDiv = 1,
                        battleUserInfo = new API_common.userInfo
                        {
                            USER_ID = 999,
                            USER_NAME = "テスト用仮データ",
                            FOLLOW_DIV = 3,
                            ICON_FILE_PATH = "e201001202003203001204001205009300001",
                            PVP_RATIO = 99999,
                            PERIOD = 999,
                            WIN_COUNT = 99999,
                            LOSE_COUNT = 99999
                        },
                        awardInfo = new API_pvp_endGame.AwardInfo
                        {
                            beforeGradeInfo = new API_pvp_endGame.GradeInfo
                            {
                                gradeName = "CHEAP(仮)",
                                minGradeVm = 0,
                                maxGradeVm = 100
                            },
                            afterGradeInfo = new API_pvp_endGame.GradeInfo
                            {
                                gradeName = "CHEAP(仮)",
                                minGradeVm = 0,
                                maxGradeVm = 100
                            },
                            beforeVm = 10,
                            afterVm = 90,
                            beforeRaing = 2000,
                            afterRating = 100,
                            isWinOnTheCase = 1,
                            isSuccession = 0,
                            isRivalBattle = 1,
                            awardItemInfo = new API_pvp_endGame.AwardItemInfo
                            {
                                itemFilePath = "40600001",
                                itemAcquisitionNum = 3,
                                itemName = "仮チケット"
                            }
                        },
                        rankInfo = new API_pvp_endGame.OfficialGameRankInfo
                        {
                            beforeRankInfo = new API_pvp_endGame.RankInfo
                            {
                                rankFilePath = "RankScreen_Emblem_08_master_01",
                                nextRankName = "Master",
                                minRankRate = 501,
                                maxRankRate = 10000,
                            },
                            afterRankInfo = new API_pvp_endGame.RankInfo
                            {
                                rankFilePath = "RankScreen_Emblem_01_g_01",
                                nextRankName = "ランクG-1",
                                minRankRate = 0,
                                maxRankRate = 500,
                            },
                            otherText = "仮テキスト",
                            rankChangeState = 3,
                            helpText = "※このデータは仮です",
                        },
                        winningStreakNum = 0,
                        replayId = 9999,
                    },
                    isWin = false,
                    isArenaBattle = true,
                };

                // Uses the same result-screen hand-off as the rank-up case.
                SAUISystemManager.setScreenChange("RES_ID_UISCREENRESULT", endGameResultData);

                break;

            // Tournament check, built to exercise the tournament branch of the result payload.
            case "btResultTest_Tournament":
                // pvpDiv is 3 here instead of 1, and tournamentInfo takes the place of rankInfo.
                // awardInfo has no awardItemInfo. All other values match the rank-up case.
                endGameResultData =
                new UIScreenResult.Sender()
                {
                    stageID = 1,
                    resignFlg = 1,
                    _battleType = Competition_Data.BattleType.PvP,
                    endGameResultData = new API_pvp_endGame.result
                    {
                        arenaName = string.Empty,
                        errorCd = 0,
                        pvpDiv = 3,
                        battleUserInfo = new API_common.userInfo
                        {
                            USER_ID = 999,
                            USER_NAME = "テスト用仮データ",
                            FOLLOW_DIV = 3,
                            ICON_FILE_PATH = "e201001202003203001204001205009300001",
                            PVP_RATIO = 99999,
                            PERIOD = 999,
                            WIN_COUNT = 99999,
                            LOSE_COUNT = 99999
                        },
                        awardInfo = new API_pvp_endGame.AwardInfo
                        {
                            beforeGradeInfo = new API_pvp_endGame.GradeInfo
                            {
                                gradeName = "CHEAP(仮)",
                                minGradeVm = 0,
                                maxGradeVm = 100
                            },
                            afterGradeInfo = new API_pvp_endGame.GradeInfo
                            {
                                gradeName = "PREMIUM(仮)",
                                minGradeVm = 101,
                                maxGradeVm = 100000
                            },
                            beforeVm = 10,
                            afterVm = 3000,
                            beforeRaing = 100,
                            afterRating = 2000,
                            isWinOnTheCase = 1,
                            isSuccession = 0,
                            isRivalBattle = 1,
                        },
                        tournamentInfo = new API_pvp_endGame.TournamentInfo
                        {
                            tournamntFilePath = "b00001",
                            medalRankName = "Diamond(仮)",
                            otherText = "仮テキスト",
                        },
                        winningStreakNum = 3,
                        replayId = 9999,
                    },
                    isWin = true,
                    isArenaBattle = true,
                };

                // Uses the same hand-off as the other result tests; only the payload differs.
                SAUISystemManager.setScreenChange("RES_ID_UISCREENRESULT", endGameResultData);

                break;
            #endregion
        }
    }

    /// <summary>
    /// Opens the cross-fire LWF viewer page. All of its animation setup happens inside the
    /// viewer-init callback passed in the Sender.
    /// </summary>
    void PlayLWFCrossFire()
    {
        // Order matters: entries 0, 1 and 2 replace the first, second and third character texture
        // slots in the init handler below.
        List<string> _graphicName = new List<string>
        {
            "RES_ID_i50110001_cutin",
            "RES_ID_i50110002_cutin",
            "RES_ID_i50110003_cutin",
        };

        // The trailing true is the same extra PageOpen argument used by the sound and image check
        // pages.
        ContentRoot.PageOpen( "RES_ID_UIPAGECOMMON_CROSSFIRE",
                              new SAUIPageCommon_LWFViewer.Sender()
                              {
                                  _onLWFViewerInitEnd = ( SAUIPageCommon_LWFViewer viewer ) =>
                                  {
                                      // The LWF object is fetched inside this callback because the
                                      // viewer instance only arrives here.
                                      var lwfObj = viewer.GetLFWObject<LwfObject_CrossFire>();
                                      // The texture swaps wait for the LWF's own init notification
                                      // rather than running as soon as the viewer callback fires.
                                      lwfObj.OnInitLWFAsObservable().Subscribe( _ =>
                                      {
                                          //テクスチャ切り替え
                                          lwfObj.switchTexture( "lwf_CrossFire/lwf_CF_Chara512_01_Rep", _graphicName[0], typeof( Texture2D ) );
                                          lwfObj.switchTexture( "lwf_CrossFire/lwf_CF_Chara512_02_Rep", _graphicName[1], typeof( Texture2D ) );
                                          lwfObj.switchTexture( "lwf_CrossFire/lwf_CF_Chara512_03_Rep", _graphicName[2], typeof( Texture2D ) );
                                      });

                                      // A separate subscription handles the play notification,
                                      // independent of the init swaps.
                                      lwfObj.OnPlayLWFAsObservable().Subscribe( _ =>
                                      {
                                          // On play, the root movie jumps to the player_03 label,
                                          // with the boolean flag passed through to
                                          // GotoAndPlayMovie.
                                          lwfObj.GotoAndPlayMovie( "_root", "player_03", true );
                                      } );

                                      // End events are subscribed with an empty handler, so
                                      // finishing the animation triggers nothing on this page.
                                      lwfObj.OnEndEventAsObservable().Subscribe( _ =>
                                      {
                                      } );
                                  }
                              },
                              true
                              );
    }
}
