/*
 * Drives the title page. On init it runs the system-initialize web call. An existing user then
 * re-establishes the session and loads global info, while a new install only loads the NG word
 * list. It then waits for the LWF movie to initialize and starts the title animation, background
 * texture and BGM that the initialize result selects. Pressing btNext plays the load-finish
 * animation, and its End event either starts the tutorial or calls CheckRegistAPI. CheckRegistAPI
 * fetches global info, checks the version and bundle download, then hands off to CheckRetryGame,
 * which routes to the tutorial, my page or a resumable quest screen.
 */
using LWF;
using WeldaNex;
using WeldaNex.InternalSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class UIPageTitle_Main : UIPageCommon_LWFViewer
{
	/// <summary>
	/// Holds the integer battleInfo.BATTLE_STATUS from the global-info result. PvP values run 0 to
	/// 12 and quest values restart at 20, so STATUS_QUEST_WAIT_NEXT is 21 and STATUS_QUEST_REWARD
	/// is 25.
	/// </summary>
	public enum BATTLE_STATUS
	{
		STATUS_NOT_JOIN_BATTLE,
		STATUS_PVP_WAIT_MATCHING,
		STATUS_PVP_SELECT_PARTY,
		STATUS_PVP_SELECT_FORMATION,
		STATUS_PVP_WAIT_SELECT_FORMATION,
		STATUS_PVP_MOVE_CHARACTER,
		STATUS_PVP_WAIT_MOVE_CHARACTER,
		STATUS_PVP_GIVE_UP,
		STATUS_PVP_END,
		STATUS_PVP_TIME_OVER,
		STATUS_PVP_ALREADY_RESIGN,
		STATUS_PVP_TIME_OVER_MATCHING,
		STATUS_PVP_VIEWING,
		STATUS_QUEST_IN_COMBAT = 20,
		STATUS_QUEST_WAIT_NEXT,
		STATUS_QUEST_PLACEMENT,
		STATUS_QUEST_END,
		STATUS_QUEST_ALREADY_RESIGN,
		STATUS_QUEST_REWARD
	}

	private const string ANDROID_STORE_URL = "";

	private const string IOS_STORE_URL = "";

	[SerializeField]
	private UILabel _labelGameVersion;

	[SerializeField]
	private UILabel _labelUserID;

	[SerializeField]
	private UILabel _labelDBVersion;

	[SerializeField]
	private UILabel _labelMainResourceVersion;

	[SerializeField]
	private UILabel _labelSubResourceVersion;

	[SerializeField]
	private UILabel _labelEnvroiment;

	[SerializeField]
	private GameObject _btResetObj;

	/// <summary>
	/// Shown only while no user ID exists; UpdateAccountUIObject toggles them.
	/// </summary>
	[SerializeField]
	private List<GameObject> _loginButtonList;

	[SerializeField]
	private UIGrid _btGridRoot;

	[SerializeField]
	private Tweener _tweener;

	/// <summary>
	/// Open state of the slide-out menu; btMenu flips it and SwitchMenuView reads it to choose the
	/// Open or Close tween.
	/// </summary>
	private bool _menuOpen;

	/// <summary>
	/// Set by the initialize callback in UIInit. The btNext handler reads its titlePatternDiv
	/// later, so the load-finish label matches the title label played at init.
	/// </summary>
	private API_system_initialize.result apiResult;

	/// <summary>
	/// Cleared on btNext and not set back anywhere in this class. After that, every button press,
	/// including menu buttons, returns before the switch and before the base handler.
	/// </summary>
	private bool isButtonEnable = true;

	public UIPageTitle_Main()
	{
	}

	protected override IEnumerator UIInit()
	{
		yield return null;
		apiResult = null;
		// The web call handler's callback stores the initialize result and passes its
		// downloadTipsList to SAStackManager.set.
		LoadSequenceHandler loadSequence = new LoadSequenceHandler(base.ContentRoot, new WebAPICallHandler<API_system_initialize.result>(delegate(API_system_initialize.result result)
		{
			apiResult = result;
			SAStackManager.set(result.downloadTipsList);
		}, base.ContentRoot));
		// Waits until the load sequence observable completes before the account-dependent loading
		// below.
		yield return loadSequence.AsObservable().ToAwaitableEnumerator();
		// A non-empty user ID means an existing account, which needs a new session. Otherwise only
		// the NG word list is loaded.
		if (!SAUtility.IsNullOrEmpty(AccountManager.UserID))
		{
			// On a failed session an OK dialog opens whose callback restarts the app. isSuccess.If
			// then picks the global-info sequence for true or a single Unit for false, so the
			// await still gets a value after a failure.
			yield return (from isSuccess in Session.CreateSequence(base.ContentRoot).Do(delegate(bool isSuccess)
				{
					if (!isSuccess)
					{
						AppWWWManager.OpenDialog(new UIMaskDialog_OKDialog.Sender
						{
							TitleText = "エラー",
							MessageText = "認証に失敗しました。\nアプリを再起動します。",
							Callback = AppManager.Restert
						});
					}
				})
				from _ in isSuccess.If(SAManagerBase<AppGNaviStaticParam>.Instance.StartGetGlobalInfoSequence(), Observable.Return(Unit.Default))
				select _).ToAwaitableEnumerator();
		}
		else
		{
			// API errors offer a retry dialog, and Take(1) ends the wait after the first
			// successful result.
			yield return StringManager.LoadNGWords().DoOnErrorRetryDialog<API_ngword_nGWord.result, SAWWWManagerBase<AppWWWManager>.CallAPIException>(base.ContentRoot, "通信エラーが発生しました。リトライしますか？").Take(1).ToAwaitableEnumerator();
		}
		// When a Twitter access token is held, the token and secret are sent along with the
		// exported encrypted migration data. OnErrorRetry().Subscribe() fires this in the
		// background, so UIInit does not wait for it.
		if (TwitterConnector.Twitter.TokenHolder.AccessToken.IsEnable)
		{
			SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_takeover_setTwitterToken.result>(new Dictionary<string, string>
			{
				{
					"ctx",
					AccountManager.exportEncryptMigrationData()
				},
				{
					"access_token",
					TwitterConnector.Twitter.TokenHolder.AccessToken.Token
				},
				{
					"access_token_secret",
					TwitterConnector.Twitter.TokenHolder.AccessToken.TokenSecret
				}
			}).OnErrorRetry().Subscribe();
		}
		UpdateAccountUIObject();
		// Polls once per frame until the LWF object reports IsInitialEnd before any movie label is
		// played on it.
		SALWFObjectBase lwfObj = GetComponentInChildren<SALWFObjectBase>();
		while (!lwfObj.IsInitialEnd)
		{
			yield return null;
		}
		// Builds the label from the pattern number, e.g. titlePatternDiv 2 plays "title_2" on
		// _root with looping.
		lwfObj.GotoAndPlayMovie("_root", "title_" + apiResult.titlePatternDiv, true);
		if (apiResult != null && !SAUtility.IsNullOrEmpty(apiResult.titleBackgraoundFilePath))
		{
			// The resource id wraps the path, e.g. titleBackgraoundFilePath "5" becomes
			// RES_ID_I5_REP.
			lwfObj.switchTexture("lwf_Title/lwf_Title_rep_1", string.Format("RES_ID_I{0}_REP", apiResult.titleBackgraoundFilePath), typeof(Texture2D));
		}
		if (!string.IsNullOrEmpty(apiResult.titleBgmFilePath))
		{
			// BGM ids are uppercased, e.g. "bgm_title" plays RES_ID_BGM_TITLE.
			SAAudioManager.Play("RES_ID_" + apiResult.titleBgmFilePath.ToUpper(), false, 2f);
		}
		// Asks the grid to lay out its children again now that login buttons may have been shown
		// or hidden.
		_btGridRoot.repositionNow = true;
	}

	/// <summary>
	/// Dispatches on the button GameObject's name. Names not listed reach only the base handler,
	/// which also runs after every handled case.
	/// </summary>
	protected override void UIButtonClicked(UIButton btn)
	{
		if (!isButtonEnable)
		{
			return;
		}
		switch (btn.name)
		{
		case "btMenu":
			_menuOpen = !_menuOpen;
			SwitchMenuView();
			break;
		case "btNext":
			isButtonEnable = false;
			AppSound.PlaySE(AppSound.SEID.GAME_START);
			// The End event fires after the load-finish label. No user ID starts the tutorial;
			// otherwise CheckRegistAPI continues the login flow.
			GetLFWObject<LwfObject_Title>().chain(delegate(LwfObject_Title lwfObject)
			{
			    lwfObject.lwf["_root"].GotoAndPlay("LoadFin_" + apiResult.titlePatternDiv);
			    lwfObject.AddEventHandler("End", delegate
			    {
			        if (string.IsNullOrEmpty(AccountManager.UserID))
			        {
			            SAManagerBase<AppTutorialManager>.Instance.StartTutorial(base.ContentRoot);
			        }
			        else
			        {
			            CheckRegistAPI();
			        }
			    });
			});
			break;
		case "btContact":
			UIPageCommon_WebViewDialog.openDialog(base.ContentRoot, URL_LIST.GetURL(URL_DEF.INQUIRY));
			break;
		case "btMigration":
			base.ContentRoot.PageOpen("RES_ID_UIPAGECOMMON_SENDMIGRATIONCODE", true);
			break;
		// On Yes, all asset bundles are force-unloaded first. On a later frame unused assets are
		// unloaded, Unity's cache is cleaned, and DOWNLOAD_COMPLETED is reset to 0, so
		// CheckRegistAPI opens the bundle download page again.
		case "btCacheClear":
			UIPageCommon_YesNoDialog.openDialog(base.ContentRoot, "キャッシュクリア", "ダウンロード済みのリソースの\nキャッシュデータをクリアします。\n\n(※ゲームデータは削除されません)", string.Empty, delegate(bool isYes)
			{
			    if (isYes)
			    {
			        SAAssetBundleLoader.Instance.allForceUnload();
			        SAUtility.callLateNextFlame(delegate
			        {
			            Resources.UnloadUnusedAssets();
			            Caching.CleanCache();
			            PlayerPrefs.SetInt("DOWNLOAD_COMPLETED", 0);
			        });
			    }
			});
			break;
		case "btTwitterLogin":
			// The first callback advances the tutorial step; the second callback is empty.
			UIPageCommon_TwitterLoginOAuthDialog.openDialog(base.ContentRoot, delegate
			{
			    SAManagerBase<AppTutorialManager>.Instance.UpdateTutorialStep();
			}, delegate    
               {
			});
			break;
		case "btOfficialSite":
			UIPageCommon_WebViewDialog.openDialog(base.ContentRoot, URL_LIST.GetURL(URL_DEF.OFFICIAL_SITE));
			break;
		}
		base.UIButtonClicked(btn);
	}

	/// <summary>
	/// Refreshes the version, user ID and login buttons each time the idle check runs, so an
	/// account made on another page shows on return.
	/// </summary>
	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		UpdateAccountUIObject();
		return base.OnStateIdle_OtherPageOpenCheck();
	}

	/// <summary>
	/// Stores banners, using an empty read-only list when bannerList is null. A required update
	/// stops at the update dialog. DOWNLOAD_COMPLETED equal to 1 goes straight to CheckRetryGame;
	/// any other value opens the bundle download page, whose sender callback calls CheckRetryGame
	/// with the same result.
	/// </summary>
	private void CheckRegistAPI()
	{
		new LoadSequenceHandler(base.ContentRoot, new WebAPICallHandler<API_common_getGlobalInfo.result>(delegate(API_common_getGlobalInfo.result result)
		{
			BannerInfo.StackBannerInfoList = ((result.bannerList != null) ? result.bannerList.Select((API_common_getGlobalInfo.bannerInfo info) => BannerInfoMapper.ToBannerInfo(info)).ToList().AsReadOnly() : new List<BannerInfo>().AsReadOnly());
			if (VersionCheck(result.requireVersion))
                return;

		    SAManagerBase<LobiRecManager>.Instance.LobiSignedUp(base.ContentRoot);
		    if (PlayerPrefs.GetInt("DOWNLOAD_COMPLETED") == 1)
		    {
		        CheckRetryGame(result);
		        return;
		    }
		    UIPageTitle_BundleDownload.Sender sender = new UIPageTitle_BundleDownload.Sender(delegate
		    {
		        CheckRetryGame(result);
		    });
		    base.ContentRoot.PageOpen("RES_ID_UIPageTitle_BundleDownload", sender);
		}, base.ContentRoot)).StartSequence();
	}

	/// <summary>
	/// An unfinished tutorial restarts it, and no battleInfo goes to my page. Otherwise the quest
	/// status picks a target screen and an optional sender. After the page is idle and current, the
	/// player is asked whether to resume. Yes saves quest Competition_Data under BATTLEINFO and
	/// changes screen; No ends the quest on the server and goes to my page.
	/// </summary>
	private void CheckRetryGame(API_common_getGlobalInfo.result result)
	{
		if (!SAManagerBase<AppTutorialManager>.Instance.IsTutorialEnd)
		{
			SAManagerBase<AppTutorialManager>.Instance.StartTutorial(base.ContentRoot);
		}
		else
		{
			if (result.battleInfo == null)
			{
				SAUISystemManager.setScreenChange("RES_ID_UISCREENMYPAGE");
				return;
			}
			SAUIContentBase.SenderBase sender = null;
			string nextScreenName = "RES_ID_UISCREENMYPAGE";
			// Only IN_COMBAT, WAIT_NEXT, PLACEMENT and REWARD reach the resume prompt. Every PvP
			// value, STATUS_QUEST_END and STATUS_QUEST_ALREADY_RESIGN go straight to my page.
			switch ((BATTLE_STATUS)result.battleInfo.BATTLE_STATUS)
			{
			case BATTLE_STATUS.STATUS_QUEST_WAIT_NEXT:
				nextScreenName = "RES_ID_UISCREENSTAGEPROGRESS";
				break;
			case BATTLE_STATUS.STATUS_QUEST_PLACEMENT:
				nextScreenName = "RES_ID_UISCREENELECTION";
				break;
			case BATTLE_STATUS.STATUS_QUEST_REWARD:
			{
				UIScreenResult.Sender resultSender = new UIScreenResult.Sender();
				resultSender.stageID = result.battleInfo.STAGE_ID;
				resultSender.resignFlg = result.battleInfo.resign_flg;
				resultSender._battleType = Competition_Data.BattleType.Quest;
				// VICTORY_DIV 1 counts as a win; any other value is sent as a loss.
				resultSender.isWin = (result.battleInfo.VICTORY_DIV == 1);
				resultSender.isArenaBattle = false;
				sender = resultSender;
				nextScreenName = "RES_ID_UISCREENRESULT";
				break;
			}
			case BATTLE_STATUS.STATUS_QUEST_IN_COMBAT:
				// Local save data resumes the main game. Without it, a non-empty BATTLE_ID goes to
				// the election screen and an empty one to my page. If IsSaveData throws, the save
				// is treated as broken: closing the dialog force-ends the quest and goes to my
				// page without the resume prompt.
				try
				{
					if (!MGSaveManager.IsSaveData())
					{
						if (!string.IsNullOrEmpty(result.battleInfo.BATTLE_ID))
						{
							nextScreenName = "RES_ID_UISCREENELECTION";
						}
						else
						{
							nextScreenName = "RES_ID_UISCREENMYPAGE";
						}
					}
					else
					{
						nextScreenName = "RES_ID_UISCREENMAINGAME";
					}
				}
				catch
				{
					Action onDialogClose = delegate
					{
						ClearQuestState(delegate
						{
							SAUISystemManager.setScreenChange("RES_ID_UISCREENMYPAGE");
						}, true);
					};
					UIPageCommon_OkDialog.openDialog(base.ContentRoot, "遠征データ破損", "前回の遠征中に正しくアプリが終了しなかった為、\n遠征データが破損しています。\n遠征を終了し、メインページへ進みます。\n※コンティニューに使用したジェムは戻りません", false, onDialogClose);
					return;
				}
				break;
			default:
				SAUISystemManager.setScreenChange("RES_ID_UISCREENMYPAGE");
				return;
			}
			SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this), delegate
			{
				UIPageCommon_YesNoDialog.openDialog(ContentRoot, "確 認", "進行中のバトルがあります\n復帰しますか？", string.Empty, delegate(bool isYes)
				{
				    if (isYes)
				    {
				        Competition_Data competition_Data = new Competition_Data();
				        // StageInfo is set only when the server sent stageInfo, while AreaID
				        // always comes from STAGE_ID.
				        if (result.battleInfo.stageInfo != null)
				        {
				            competition_Data.StageInfo = SelectStageInfoMapper.ToSelectStageInfo(result.battleInfo.stageInfo, base.Loader);
				        }
				        competition_Data.AreaID = result.battleInfo.STAGE_ID;
				        competition_Data.SetBattleType(Competition_Data.BattleType.Quest);
				        competition_Data.Save("BATTLEINFO");
				        SAUISystemManager.setScreenChange(nextScreenName, sender);
				    }
				    else
				    {
				        ClearQuestState(delegate
				        {
				            SAUISystemManager.setScreenChange("RES_ID_UISCREENMYPAGE");
				        }, false);
				    }
				}, "はい", "マイページへ");
			});
		}
	}

	/// <summary>
	/// Calls quest endGame with v_div 2, adding is_error_force_end=1 only for the broken-save path.
	/// The result is retried by ConditionalRetry on errorCd == 0 at one-second spacing,
	/// communication errors offer a retry dialog, and onFinish is handed to the load sequence.
	/// </summary>
	private void ClearQuestState(Action onFinish, bool isErrorForceEnd)
	{
		Dictionary<string, string> apiArguments = new Dictionary<string, string>
		{
			{
				"v_div",
				"2"
			}
		};
		if (isErrorForceEnd)
		{
			apiArguments.Add("is_error_force_end", "1");
		}
		new LoadSequenceHandler(base.ContentRoot, onFinish, new ObservableHandler<API_quest_endGame.result>(SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_quest_endGame.result>(apiArguments).ConditionalRetry((API_quest_endGame.result result) => result.errorCd == 0, TimeSpan.FromSeconds(1.0)), "通信エラーが発生しました。リトライしますか？", base.ContentRoot)).StartSequence();
	}

	/// <summary>
	/// Compares dot-separated integer parts left to right and stops at the first difference. For
	/// example, latest "1.3.0" against current "1.2.9": 1 equals 1, then 3 &gt; 2, so an update is
	/// required. A null or non-numeric part, or a current version with fewer parts, throws and is
	/// counted as no update. Returns true after opening the update dialog, so CheckRegistAPI stops.
	/// </summary>
	public bool VersionCheck(string latestVersionCode)
	{
		bool isUpdateRequired = false;
		try
		{
			AppDebug.Log("バージョン確認\n latest:" + latestVersionCode + "\n now:" + AccountManager.AppVersion);
			string[] latestParts = latestVersionCode.Split('.');
			string[] currentParts = AccountManager.AppVersion.Split('.');
			for (int i = 0; i < latestParts.Length; i++)
			{
				int latest = int.Parse(latestParts[i]);
				int current = int.Parse(currentParts[i]);
				if (latest > current)
				{
					isUpdateRequired = true;
					break;
				}
				if (latest < current)
				{
					break;
				}
			}
		}
		catch
		{
			isUpdateRequired = false;
		}
		if (isUpdateRequired)
		{
			UIPageCommon_OkDialog.openDialog(ContentRoot, "アプリ更新のお知らせ", "新しいバージョンのアプリが\nリリースされました\n\nアップデートをご確認ください", false, OkDialogCallBack);
			return true;
		}
		return false;
	}

	public void OkDialogCallBack()
	{
		Application.OpenURL(string.Empty);
	}

    /// <summary>
    /// Stops the opposite tween before playing the one that matches _menuOpen. The three extra menu
    /// buttons are active only while the menu is open.
    /// </summary>
    private void SwitchMenuView()
    {
        _tweener.Stop(_menuOpen ? "Close" : "Open");
        _tweener.Play(_menuOpen ? "Open" : "Close");
        setButtonActive(_menuOpen, "btCacheClear", "btTwitterLogin", "btContact");
    }

    /// <summary>
    /// The user ID label and the login buttons are exclusive: the ID text shows when a user ID is
    /// set, and the login buttons show when it is empty.
    /// </summary>
    private void UpdateAccountUIObject()
    {
        _labelGameVersion.text = "ver " + SAGameSettings.Instance.BundleVersion;
        _labelUserID.text = (!SAUtility.IsNullOrEmpty(AccountManager.UserID)) ? ("User ID " + AccountManager.UserID) : string.Empty;
        _loginButtonList.ForEach(delegate (GameObject loginButton)
        {
            loginButton.SetActive(SAUtility.IsNullOrEmpty(AccountManager.UserID));
        });
    }
}
