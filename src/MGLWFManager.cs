/*
 * Plays full-screen LWF cut-in animations as coroutines and holds the caller until each animation
 * ends. Each method returns at once if a save or load is in progress. Otherwise it builds a viewer
 * Sender whose init callback subscribes to the animation object's init, play and end events, and
 * waits until the content manager is idle before opening the page. The coroutine then yields one
 * frame at a time until a local isAnimationEnd flag, captured by the end-event closure, turns
 * true. If the end event never fires, the coroutine keeps waiting.
 */
using WeldaNex;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// Cut-in player whose coroutines are meant to be run or yielded by battle flow code; every public
/// method follows the same sequence of opening a page, subscribing to events and polling a flag.
/// </summary>
public class MGLWFManager : SACustomBehaviour
{
    /// <summary>
    /// Selects the page used by PlayLWF. ASSAULTTIME has no entry in _lwfDivDic, so PlayLWF takes
    /// the error path for it; the assault-time cut-in is opened from PlayLWFTrun instead.
    /// </summary>
    public enum LWF_DIV
    {
        BATTLE_START,
        OVERCOME,
        EXPSORTIEFIN,
        WIN,
        LOSE,
        DRAW,
        CUTIN_TURN,
        CROSSFIRE_SUC,
        CROSSFIRE_FAIL,
        ASSAULTTIME,
        WANTED,
    }

    /// <summary>
    /// Maps each div to the page resource id passed to PageOpen; a div missing from this table
    /// plays nothing.
    /// </summary>
    private Dictionary<LWF_DIV, string> _lwfDivDic = new Dictionary<LWF_DIV, string>()
    {
        { LWF_DIV.BATTLE_START,       "RES_ID_UIPAGECOMMON_BATTLESTART" },
        { LWF_DIV.OVERCOME,           "RES_ID_UIPAGECOMMON_OVERCOME" },
        { LWF_DIV.EXPSORTIEFIN,       "RES_ID_UIPAGECOMMON_EXPSORTIEFIN" },
        { LWF_DIV.WIN,                "RES_ID_UIPAGECOMMON_WIN" },
        { LWF_DIV.LOSE,               "RES_ID_UIPAGECOMMON_LOSE" },
        { LWF_DIV.DRAW,               "RES_ID_UIPAGECOMMON_DRAW" },
        { LWF_DIV.CUTIN_TURN,         "RES_ID_UIPAGECOMMON_TURN" },
        { LWF_DIV.CROSSFIRE_SUC,      "RES_ID_UIPAGECOMMON_CROSSFIRE_SUC" },
        { LWF_DIV.CROSSFIRE_FAIL,     "RES_ID_UIPAGECOMMON_CROSSFIRE_FAIL" },
        { LWF_DIV.WANTED,             "RES_ID_UIPAGECOMMON_WANTED" },
    };

    /// <summary>
    /// Generic player for the cut-ins that need no per-call data. The page is chosen only by
    /// looking up div in _lwfDivDic, and nothing beyond the end event is hooked.
    /// </summary>
    public IEnumerator PlayLWF(LWF_DIV div)
    {
        //セーブロード中は処理しない
        if (MGManager.SaveManager.IsSaveLoading == true)
        {
            // Leaves before any page is opened, so nothing is shown and the caller resumes in the
            // same frame.
            yield break;
        }

        // Shared between the end-event closure and the polling loop below; it is the only signal
        // that the animation has finished.
        var isAnimationEnd = false;

        //divからプレハブを探す
        if (_lwfDivDic.ContainsKey(div) == true)
        {
            //Init時に実行してほしい処理を登録
            var senderBase = new SAUIPageCommon_LWFViewer.Sender()
            {
                _onLWFViewerInitEnd = viewer =>
                {
                    //アニメーション終了フラグを立てる
                    var lwfObj = viewer.GetLFWObject<SALWFObjectBase>();
                    // Runs when the LWF reports its end event. Setting the flag lets the while
                    // loop below exit on its next frame.
                    lwfObj.OnEndEventAsObservable().Subscribe(_ => 
                    {
                        isAnimationEnd = true;
                    });
                },
            };

            //ページがIdle状態にあるならOpenする
            SAUtility.waitConditionsComplete(() => MGManager.Page.ContentManager.IsStateIdle, () =>
            {
                // Runs only once IsStateIdle is true, so the page open may happen some frames
                // after this coroutine starts waiting.
                MGManager.Page.ContentManager.PageOpen(_lwfDivDic[div], senderBase, true);
            });
        }
        else
        {
            // An unknown div logs an error with an empty message and is treated as already
            // finished. The loop is skipped, and only the final extra frame is yielded.
            SADebug.LogError(string.Empty);
            isAnimationEnd = true;
        }

        //アニメーションが終了するまで待つ
        while (isAnimationEnd == false)
        {
            yield return null;
        }
        // One more frame passes after the end event before control returns to the caller.
        yield return null;
    }

    /// <summary>
    /// Cross-fire cut-in showing up to three characters. Their cut-in textures are swapped into
    /// three numbered slots on init, and a clip chosen by side and character count plays on start.
    /// </summary>
    public IEnumerator PlayLWFCrossFire(List<MGChrParam> prmList, bool isEnemy)
    {
        //セーブロード中は処理しない
        if (MGManager.SaveManager.IsSaveLoading == true)
        {
            yield break;
        }

        var isAnimationEnd = false;

        //ページがIdle状態にあるならOpenする
        SAUtility.waitConditionsComplete(() => MGManager.Page.ContentManager.IsStateIdle, () => 
        {
            //Init時に実行してほしい処理を登録
            var senderBase = new SAUIPageCommon_LWFViewer.Sender()
            {
                _onLWFViewerInitEnd = viewer =>
                {
                    //テクスチャ差し替え
                    var lwfObj = viewer.GetLFWObject<LwfObject_CrossFire>();
                    // The texture swaps happen on the LWF init event, before play starts, so the
                    // replaced images are in place for the first frame.
                    lwfObj.OnInitLWFAsObservable().Subscribe(_ =>
                    {
                        //自分がいるかどうか
                        MGChrParam myChrParam = null;
                        // Finds the hero in the list; if more than one entry has IsHero set, the
                        // last one wins.
                        foreach (var chr in prmList)
                        {
                            if (chr.IsHero == true)
                            {
                                myChrParam = chr;
                            }
                        }

                        //File_Path
                        if(prmList.Count == 3 && myChrParam != null)
                        {
                            //自分以外を入れる
                            var notMyChrList = new List<MGChrParam>();
                            // Compares references, so only the chosen hero instance is excluded.
                            foreach(var prm in prmList)
                            {
                                if(prm != myChrParam)
                                {
                                    notMyChrList.Add(prm);
                                }
                            }

                            //差し替え
                            lwfObj.switchTexture("lwf_CrossFire/lwf_CF_Chara512_01_Rep", "RES_ID_I" + notMyChrList[0].FILE_PATH + "_CUTIN", typeof(Texture2D));
                            lwfObj.switchTexture("lwf_CrossFire/lwf_CF_Chara512_02_Rep", "RES_ID_I" + notMyChrList[1].FILE_PATH + "_CUTIN", typeof(Texture2D));
                            lwfObj.switchTexture("lwf_CrossFire/lwf_CF_Chara512_03_Rep", "RES_ID_I" + myChrParam.FILE_PATH + "_CUTIN", typeof(Texture2D));
                        }
                        else
                        {
                            // Any other case fills slots in list order, capped at three. Five
                            // entries fill 01 to 03 with entries 0 to 2; two entries replace only
                            // 01 and 02, and slot 03 keeps its default image.
                            for(var i=0; i< (prmList.Count > 3 ? 3 : prmList.Count); i++)
                            {
                                // The slot path is built from i+1, so i=0 targets
                                // lwf_CF_Chara512_01_Rep. The texture id is "RES_ID_I" + FILE_PATH
                                // + "_CUTIN".
                                lwfObj.switchTexture("lwf_CrossFire/lwf_CF_Chara512_0" + (i+1) + "_Rep", "RES_ID_I" + prmList[i].FILE_PATH + "_CUTIN", typeof(Texture2D));
                            }
                        }
                    });

                    //LWF開始時に実施して欲しいものを登録
                    lwfObj.OnPlayLWFAsObservable().Subscribe(_ =>
                    {
                        //SE再生
                        MGManager.PlaySound("RES_ID_SE_BATTLE_CUTIN_SMURF_ATTACK");

                        //アニメーション再生
                        lwfObj.GotoAndPlayMovie("_root", (isEnemy == true ? "enemy" : "player") + "_0" + (prmList.Count > 3 ? 3 : prmList.Count), true);
                    });

                    //アニメーション終了フラグを立てる
                    lwfObj.OnEndEventAsObservable().Subscribe(_ =>
                    {
                        isAnimationEnd = true;
                    });
                },
            };
            // Opened inside the idle-wait callback, so the Sender and its subscriptions are
            // created just before the page opens.
            MGManager.Page.ContentManager.PageOpen("RES_ID_UIPAGECOMMON_CROSSFIRE", senderBase ,true);
        });

        //アニメーションが終了するまで待つ
        while (isAnimationEnd == false)
        {
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Guardian cut-in. On init the guardian id is handed to the LWF object; on play a sound and a
    /// side-specific clip start, plus an optional skill-name label.
    /// </summary>
    public IEnumerator PlayLWFGuardian(string guardianId, string name, bool isEnemy)
    {
        //セーブロード中は処理しない
        if (MGManager.SaveManager.IsSaveLoading == true)
        {
            yield break;
        }

        var isAnimationEnd = false;

        //ページがIdle状態にあるならOpenする
        SAUtility.waitConditionsComplete(() => MGManager.Page.ContentManager.IsStateIdle, () =>
        {
            //Init時に実行してほしい処理を登録
            var senderBase = new SAUIPageCommon_LWFViewer.Sender()
            {
                _onLWFViewerInitEnd = viewer =>
                {
                    //テクスチャ差し替え
                    var lwfObj = viewer.GetLFWObject<LwfObject_GuardianCutin>();
                    lwfObj.OnInitLWFAsObservable().Subscribe(_ =>
                    {
                        // Done on init rather than on play, so the guardian is set before the
                        // first frame is drawn.
                        lwfObj.SetGuardianID(guardianId);
                    });

                    //LWF開始時に実施して欲しいものを登録
                    lwfObj.OnPlayLWFAsObservable().Subscribe(_ =>
                    {
                        //SE再生
                        MGManager.PlaySound("RES_ID_SE_LWF_GUARDIAN");

                        //アニメーション再生(分身の場合は技カットインを流す)
                        lwfObj.GotoAndPlayMovie("_root", isEnemy == true ? "cutin_enemy" : "cutin_player", true);

                        //分身の名前が空じゃないなら技名を表示する
                        if (string.IsNullOrEmpty(name) == false)
                        {
                            //プレハブから生成
                            var skillTextObj = CreateWork(MGManager.PrefabManager.get<GameObject>("RES_ID_MGOBJECT_SKILLTEXT"), lwfObj.gameObject.transform.parent);

                            //名前を設定して開始する
                            var skillText = skillTextObj.GetComponent<MGObject_SkillText>();
                            // The label is only created when name is non-empty. It is instantiated
                            // from the SKILLTEXT prefab under the LWF object's parent, so it sits
                            // beside the animation, and isEnemy is passed through.
                            skillText.SetSkillText(name, isEnemy);
                        }
                    });

                    //アニメーション終了フラグを立てる
                    lwfObj.OnEndEventAsObservable().Subscribe(_ =>
                    {
                        // The label's lifetime is not tied to this flag; only the LWF end event
                        // releases the caller.
                        isAnimationEnd = true;
                    });
                },
            };
            MGManager.Page.ContentManager.PageOpen("RES_ID_UIPAGECOMMON_GUARDIANCUTIN", senderBase, true);
        });

        //アニメーションが終了するまで待つ
        while (isAnimationEnd == false)
        {
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Capture-success cut-in. The single creature slot gets the texture "RES_ID_I" + filePath +
    /// "_CUTIN" on init, and a sound plays on start.
    /// </summary>
    public IEnumerator PlayLWFCaptureSuccess(string filePath)
    {
        //セーブロード中は処理しない
        if (MGManager.SaveManager.IsSaveLoading == true)
        {
            yield break;
        }

        var isAnimationEnd = false;

        //ページがIdle状態にあるならOpenする
        SAUtility.waitConditionsComplete(() => MGManager.Page.ContentManager.IsStateIdle, () =>
        {
            //Init時に実行してほしい処理を登録
            var senderBase = new SAUIPageCommon_LWFViewer.Sender()
            {
                _onLWFViewerInitEnd = viewer =>
                {
                    //テクスチャ差し替え
                    var lwfObj = viewer.GetLFWObject<LwfObject_CaptureSuccess>();
                    lwfObj.OnInitLWFAsObservable().Subscribe(_ =>
                    {
                        lwfObj.switchTexture("lwf_CaptureSuccess/lwf_CSC_Creature512_Rep", "RES_ID_I" + filePath + "_CUTIN", typeof(Texture2D));
                    });

                    //LWF開始時に実施して欲しいものを登録
                    lwfObj.OnPlayLWFAsObservable().Subscribe(_ =>
                    {
                        //SE再生
                        MGManager.PlaySound("RES_ID_SE_BATTLE_CUTIN_CAPTURE_SUCCESS_GET");
                    });

                    //アニメーション終了フラグを立てる
                    lwfObj.OnEndEventAsObservable().Subscribe(_ =>
                    {
                        isAnimationEnd = true;
                    });
                },
            };
            MGManager.Page.ContentManager.PageOpen("RES_ID_UIPAGECOMMON_CAPTURESUCCESS", senderBase, true);
        });

        //アニメーションが終了するまで待つ
        while (isAnimationEnd == false)
        {
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Expedition-sortie result cut-in whose clip label depends on questDiv.
    /// </summary>
    public IEnumerator PlayLWFExpSortie(int questDiv)
    {
        //セーブロード中は処理しない
        if (MGManager.SaveManager.IsSaveLoading == true)
        {
            yield break;
        }

        var isAnimationEnd = false;

        //ページがIdle状態にあるならOpenする
        SAUtility.waitConditionsComplete(() => MGManager.Page.ContentManager.IsStateIdle, () =>
        {
            //Init時に実行してほしい処理を登録
            var senderBase = new SAUIPageCommon_LWFViewer.Sender()
            {
                _onLWFViewerInitEnd = viewer =>
                {
                    //アニメーション開始時に処理するものを登録
                    var lwfObj = viewer.GetLFWObject<LwfObject_ExpSortie>();
                    // The clip is chosen when play starts. questDiv 1 plays "defeat". Any other
                    // value below 5, including 0 and negatives, plays "capture", so 3 gives
                    // "capture". Values of 5 or more play "none".
                    lwfObj.OnPlayLWFAsObservable().Subscribe(_ =>
                    {
                        //アニメーション再生
                        //defeat   負け
                        //capture  勝ち
                        //none     ステータス引き継ぎ無し
                        if (questDiv == 1)
                        {
                            lwfObj.GotoAndPlayMovie("_root", "defeat", true);
                        }
                        else if (questDiv < 5)
                        {
                            lwfObj.GotoAndPlayMovie("_root", "capture", true);
                        }
                        else
                        {
                            lwfObj.GotoAndPlayMovie("_root", "none", true);
                        }
                    });

                    //アニメーション終了フラグを立てる
                    lwfObj.OnEndEventAsObservable().Subscribe(_ =>
                    {
                        isAnimationEnd = true;
                    });
                },
            };

            //PageOpen
            MGManager.Page.ContentManager.PageOpen("RES_ID_UIPAGECOMMON_EXPSORTIE", senderBase, true);
        });

        //アニメーションが終了するまで待つ
        while (isAnimationEnd == false)
        {
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Shows the turn banner, then in PvP or Watching battles may show a second assault-time
    /// cut-in. The turn argument only chooses that second cut-in; the number on the banner comes
    /// from MGManager.BattleInfo.TurnCount.
    /// </summary>
    public IEnumerator PlayLWFTrun(int turn, bool isLast = false)
    {
        //セーブロード中は処理しない
        if (MGManager.SaveManager.IsSaveLoading == true)
        {
            yield break;
        }

        var isAnimationEnd = false;

        //ページがIdle状態にあるならOpenする
        SAUtility.waitConditionsComplete(() => MGManager.Page.ContentManager.IsStateIdle, () =>
        {
            //Init時に実行してほしい処理を登録
            var senderBase = new SAUIPageCommon_LWFViewer.Sender()
            {
                _onLWFViewerInitEnd = viewer =>
                {
                    //ターン数を設定する
                    var lwfObj = viewer.GetLFWObject<LwfObject_Turn>();
                    lwfObj.OnInitLWFAsObservable().Subscribe(_ =>
                    {
                        //最終ターンの場合
                        if (isLast == true)
                        {
                            // The last-turn banner replaces the numeric display; setTurnNum is not
                            // called in this case.
                            lwfObj.setLastTurn();
                        }
                        //最終ターンじゃない
                        else
                        {
                            //ターン数を適用させる
                            lwfObj.setTurnNum(MGManager.BattleInfo.TurnCount);
                        }
                    });

                    //アニメーション終了フラグを立てる
                    lwfObj.OnEndEventAsObservable().Subscribe(_ =>
                    {
                        isAnimationEnd = true;
                    });
                },
            };

            //PageOpen
            MGManager.Page.ContentManager.PageOpen("RES_ID_UIPAGECOMMON_TURN", senderBase, true);
        });

        //アニメーションが終了するまで待つ
        while (isAnimationEnd == false)
        {
            yield return null;
        }

        //PVP以外は処理しない
        if (MGManager.BattleData.BTType != Competition_Data.BattleType.PvP &&
            MGManager.BattleData.BTType != Competition_Data.BattleType.Watching)
        {
            // Battles other than PvP and Watching end here, right after the banner, without the
            // extra frame the other methods yield.
            yield break;
        }

        //総攻撃タイム開始ターン、総攻撃ダブルターン開始ターンを判定
        var type = string.Empty;
        // Both checks run in order, so if FEVER_TURN and TWICE_TURN were equal, "double" would
        // overwrite "succession". The value becomes the clip label played below.
        if (turn == MGBattleInfo.FEVER_TURN)
        {
            type = "succession";
        }
        if (turn == MGBattleInfo.TWICE_TURN)
        {
            type = "double";
        }
        //どちらでもないなら処理しない
        if (string.IsNullOrEmpty(type) == true)
        {
            // A turn matching neither constant ends after the banner alone.
            yield break;
        }

        //今出したやつが消える時間
        yield return null;

        // Reset so the second wait blocks until the assault-time animation ends, not the banner
        // that already finished.
        isAnimationEnd = false;

        //ページがIdle状態にあるならOpenする
        SAUtility.waitConditionsComplete(() => MGManager.Page.ContentManager.IsStateIdle, () =>
        {
            //Init時に実行してほしい処理を登録
            var senderBase = new SAUIPageCommon_LWFViewer.Sender()
            {
                _onLWFViewerInitEnd = viewer =>
                {
                    //アニメーション開始時に処理するものを登録
                    var lwfObj = viewer.GetLFWObject<LwfObject_AssaultTime>();
                    // The chosen type label ("succession" or "double") is played as the clip on
                    // the _root movie.
                    lwfObj.OnPlayLWFAsObservable().Subscribe(_ =>
                    {
                        //アニメーション再生
                        lwfObj.GotoAndPlayMovie("_root", type, true);
                    });

                    //アニメーション終了フラグを立てる
                    lwfObj.OnEndEventAsObservable().Subscribe(_ =>
                    {
                        isAnimationEnd = true;
                    });
                },
            };

            //PageOpen
            MGManager.Page.ContentManager.PageOpen("RES_ID_UIPAGECOMMON_ASSAULTTIME", senderBase, true);
        });

        //アニメーションが終了するまで待つ
        while (isAnimationEnd == false)
        {
            // This wait has no trailing extra frame, so the caller resumes on the frame the loop
            // sees the flag set.
            yield return null;
        }
    }
}
