/*
 * Boots the app, then acts as the global access point for touch state and resource-ID resolution.
 * Start runs once as a coroutine: it sets runtime options and shows the data-update view behind
 * the mask fader until the update finishes. The view then stays until three seconds pass or a tap
 * comes, after which Start adds the other manager components and links the UI content manager to
 * the fader and GUI root. It ends by waiting for recorded data before it applies account settings.
 * Update refreshes the touch flags each frame, and the static accessors read them through the cast
 * singleton.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;

using AppDefine;
using WeldaNex;

/// <summary>
/// アプリでの汎用的かつ中核となる機能を提供する管理クラス
/// アプリで利用する値の定義を解決する機能を持つ
/// </summary>
public class AppManager : SASystemManager
{
	/// <summary>
	/// Hides the base Instance and casts it. The cast throws if the registered system manager is
	/// not an AppManager, and every static touch accessor below depends on it.
	/// </summary>
	static new AppManager Instance { get { return (AppManager)SASystemManager.Instance; } }
	/// <summary>ダウンロード完了済みのキー</summary>
	public const string DOWNLOAD_COMPLETE = "DOWNLOAD_COMPLETED";

	/// <summary>最後にダウンロードしたバージョン</summary>
	public const string LATEST_VERSION_NUMBER = "LATEST_VERSION_NUMBER";

	/// <summary>スリープまでの秒数 - - - - - - - - -</summary>
	public const int SLEEP_TIMEOUT_SEC = 180;	// 60 * 3
	public const string RESOURCE_ID_UIPAGEGEM = "RES_ID_UIPAGEGEM";
	public const string RESOURCE_ID_UIPAGEGEM_PREMIUM = "RES_ID_UIPAGEGEM_PREMIUM";
	public const string RESOURCE_ID_UIPAGESHOP_MAIN = "RES_ID_UIPAGESHOP_MAIN";
	public const string RESOURCE_ID_UIPAGEOTHER_SKINLIST = "RES_ID_UIPAGEOTHER_SKINLIST";
	public const string RESOURCE_ID_UIPAGEGACHA_RESULT = "RES_ID_UIPAGEGACHA_RESULT";
	public const string RESOURCE_ID_UIPAGEGACHA_RESULTLIST = "RES_ID_UIPAGEGACHA_RESULTLIST";
	public const string RESOURCE_ID_UIPAGECOMMON_CHARAMIX = "RES_ID_UIPAGECOMMON_CHARAMIX";
	

	/// <summary>._.::.　全レイヤに張り付いているUIのルート .::._.</summary>
	[SerializeField] Transform GUIRootMain;
	/// <summary>_.::.　画面内を隠すオブジェクト.::._</summary>
	[SerializeField] SAUIFaderObjectBase MaskObject;
	
	/// <summary>DBから見たバージョン(認証で利用)	public static	- - - - - - - - - -</summary>
	static public string DBVer;

	/// <summary>タッチしているか</summary>
	bool isTouchNow = false;
	/// <summary>タッチタイミング</summary>
	bool isTouchTimingNow = false;

    [SerializeField, Tooltip("BootScreenのResID")]
    string _DebugBootSceneName = string.Empty;

	/// <summary>
	/// Copied into AppUISystemManager.BootSceneName during Start, once that component has been
	/// added.
	/// </summary>
	[Tooltip("BootScreenのResID"), SerializeField]
	string _ReleaseBootSceneName = string.Empty;
	
	//ダウンロード完了終了表示
	private GameObject _dataUpdateViewPrefab;

	private AppUIContentManager _contentRoot;

	/// <summary>
	/// Checked before _resNameBase, so an entry here returns its fixed string for that type and
	/// ignores the file path.
	/// </summary>
	private static	Dictionary<RESOURCE_TYPE, string>   _resDummyNameBase =
		new Dictionary<RESOURCE_TYPE, string>() {
	};
	
	/// <summary>
	/// Element 0 is formatted with the file path and element 1 is a suffix. The suffix is formatted
	/// with subId only when subId is non-zero. For example, UNIT_ICON with "123" gives
	/// "RES_ID_I123_ICON", and GUARDIAN_CUTIN with "123" and subId 5 gives "RES_ID_I123_05_CUTIN".
	/// </summary>
	private static Dictionary<RESOURCE_TYPE, string[]>	_resNameBase =
		new Dictionary<RESOURCE_TYPE, string[]>() {
		{ RESOURCE_TYPE.EMPTY_BOTTLE_GAUGE,		new string[]{ "MYPAGESCREEN_I{0}"				, "_ICO_{0:D2}"        }},
		{ RESOURCE_TYPE.ITEM_ICON,				new string[]{ "I{0}"							, "_ICON"              }},
		{ RESOURCE_TYPE.ARENA_TICKET_ICON,		new string[]{ "COMMONUI_ICO_TICKET_I{0}"		, string.Empty         }},
		{ RESOURCE_TYPE.UNIT_FULL,				new string[]{ "I{0}"							, "_FULL"              }},
		{ RESOURCE_TYPE.UNIT_DETAIL,			new string[]{ "I{0}"							, "_DETAIL"            }},
		{ RESOURCE_TYPE.UNIT_ICON,				new string[]{ "I{0}"							, "_ICON"              }},
		{ RESOURCE_TYPE.UNIT_SPDICON,			new string[]{ "I{0}"							, "_SPDICON"           }},
		{ RESOURCE_TYPE.UNIT_CUTIN,				new string[]{ "I{0}"							, "_CUTIN"             }},
		{ RESOURCE_TYPE.GUARDIAN_DETAIL,		new string[]{ "I{0}"							, "_DETAIL"            }},
		{ RESOURCE_TYPE.GUARDIAN_CUTIN,			new string[]{ "I{0}"							, "_{0:D2}_CUTIN"      }},
		{ RESOURCE_TYPE.MINI_CHARA_FULL,		new string[]{ "I{0}"							, "_FULL"			   }},
		{ RESOURCE_TYPE.MINI_CHARA_TEX,			new string[]{ "I{0}"							, "_BATTLE"			   }},
		{ RESOURCE_TYPE.MINI_CHARA_UV,			new string[]{ "I{0}"							, "_UV"				   }},
		{ RESOURCE_TYPE.BG_QUEST_STEP,			new string[]{ "I{0}"							, "_STEP"              }},
		{ RESOURCE_TYPE.BG_QUEST_BATTLE,		new string[]{ "I{0}"							, "_BATTLE"            }},
		{ RESOURCE_TYPE.BG_ARENA_BATTLE,		new string[]{ "I{0}"							, "_BATTLE"		   	   }},
		{ RESOURCE_TYPE.BG_ARENA_SYMBOL,		new string[]{ "{0}"								, "_MYROOM_PVP"        }},
		{ RESOURCE_TYPE.EMBLEM,					new string[]{ "I{0}"							, string.Empty         }},
	};

	// -------------------------------------------------------------------------
	// フレームレートを変更する.
	// -------------------------------------------------------------------------
	public static void SetFrameLate(FPS_LEVEL late)
	{
		// The FPS level is turned into a concrete frame rate by AppDefineFunctions, and that rate
		// becomes the engine-wide target.
		Application.targetFrameRate = AppDefine.AppDefineFunctions.GetFrameLate(late);
		SADebug.LogWarning("FPS変更 : " + Application.targetFrameRate + "\n" + late);
	}

	/// <summary>
	/// Written only while a touch is held, so after release it keeps the last touched position.
	/// </summary>
	private Vector3 touchScreenPos = new Vector3(0.0f, 0.0f, 0.0f);
	public static Vector3 TouchScreenPos { get { return AppManager.Instance.touchScreenPos; } }

	public static bool IsTouchNow { get { return AppManager.Instance.isTouchNow; } }
	public static bool IsTouchTimingNow { get { return AppManager.Instance.isTouchTimingNow; } }

	/// <summary>
	/// コルーチンスタート
	/// </summary>
	IEnumerator Start()
	{
		// コンポーネントがアタッチされるのを確実に待つために数フレーム待つ
		yield return null;

		// DB系の情報は直ぐに閉じる
		SADBManager.Instance.CloseAll();

        //Twitter Consumer key setting
        TwitterConnector.Twitter.ConsumerKey = twitterConsumerKey;
        TwitterConnector.Twitter.ConsumerSecret = twitterConsumerSecret;

        //キャッシュの有効期限
        UnityEngine.Caching.expirationDelay = 60 * 60 * 24 * 150;

        // バックグラウンドでも動かすために保険
        Application.runInBackground = true;
		
		// n秒は画面のオフをさせない
		Screen.sleepTimeout = SLEEP_TIMEOUT_SEC;

		// FPS変更
		SetFrameLate(AppDefine.FPS_LEVEL.NORMAL);
		
		// GUIハンドラ系初期化
		gameObject.AddComponent<SAResourceManager>();
		gameObject.AddComponent<SAAudioManager>(); // SEの再生にResource利用が有るのでResource生成

		// ダウンロード系
		_dataUpdateViewPrefab =  Resources.Load<GameObject>("Release/105_Boot/UIView_DataUpdate");	// GUIの移動で起動が重いのでここでロード
		
		// GetString returns an empty string when the key was never saved, so a first launch also
		// counts as a version change and clears the download-complete flag.
		string oldVersion = PlayerPrefs.GetString(LATEST_VERSION_NUMBER);
		string nowVersion = SAGameSettings.Instance.BundleVersion;
		
		if (oldVersion != nowVersion){ 	// バージョンが違う場合なにか変更が加えられたとみなしてダウンロードを終えた判定をクリアする
			PlayerPrefs.SetInt(DOWNLOAD_COMPLETE, 0);
		}
		// Always saves the current version, so the flag is cleared only on the first launch after
		// each version change.
		PlayerPrefs.SetString(LATEST_VERSION_NUMBER, nowVersion);

		// ちょっと特殊だけどDBの初期読み込み
		GameObject dataUpdateViewObject = SACustomBehaviour.CreateWork(_dataUpdateViewPrefab, GUIRootMain);
		// The prefab must carry UIView_DataUpdate; without it this is null and the StartDataUpdate
		// call below fails.
		UIView_DataUpdate dataUpdateView = dataUpdateViewObject.GetComponent<UIView_DataUpdate>();
		
		// ちらつきを抑える
		yield return null;

		MaskObject.setFaderModeFill(false);	// つけなおす時に強制カバー
		// Blocks the boot until the view's data-update coroutine has fully run.
		yield return StartCoroutine (dataUpdateView.StartDataUpdate(this));
		
		// Waits for the fader to finish its transition before the dismiss timer starts, so the
		// three seconds count from a settled screen.
		yield return new WaitWhile(() => { return !MaskObject.isIdle();});
		
		// 3秒後か、タッチ後に消す
		bool isDestroyDataUpdateView = false;
		// Amb follows whichever source emits first, the three-second timer or a click on the view,
		// and Take(1) makes sure the flag is set only once.
		IDisposable destroyDisposable = Observable.Amb (
			Observable.Timer (TimeSpan.FromSeconds(3)).AsUnitObservable(),
			dataUpdateView.OnClickObservable
		)
		.Take(1)
		.Subscribe((_) => {
			isDestroyDataUpdateView = true;
		});
		
		// 待ちます
		yield return new WaitWhile(() => { return !isDestroyDataUpdateView;});
		
		// Covers the screen again and waits for the fader to finish, so the view is destroyed
		// while it is hidden.
		MaskObject.setFaderModeFill(true);
		yield return new WaitWhile(() => { return !MaskObject.isIdle();});
		
		// Disposing the subscription before Destroy stops the view's click stream from being
		// observed after the object is gone.
		destroyDisposable.Dispose();
		
		GameObject.Destroy(dataUpdateViewObject);

		// スタックマネージャー起動
		gameObject.AddComponent<SAStackManager>();
		// 進行状態に依存しない静的なメモリを持つパラメータ
		gameObject.AddComponent<AppGNaviStaticParam>();
		// 汎用的なチュートリアル制御系
		gameObject.AddComponent<AppTutorialManager>();
		// TIPS表示
		gameObject.AddComponent<AppTipsManager>();
		//ノビスのミッションクリア情報
		gameObject.AddComponent<AppNoviceMissionManager>();
        //課金監視リスナー
        gameObject.AddComponent<GoogleIABEventListener>();
        gameObject.AddComponent<StoreKitEventListener>();
        //KPI計測委譲用クラス
        gameObject.AddComponent<AppKpiManager>();


        // The content manager gets the mask fader and the GUI root right after it is added, before
        // any boot scene runs.
        _contentRoot = gameObject.AddComponent<AppUIContentManager>();
		AppUISystemManager uiSys = gameObject.AddComponent<AppUISystemManager>();

		_contentRoot.AddFader(MaskObject);
		_contentRoot.SetTransRoot(GUIRootMain);

		// 音量登録
		SAAudioManager.SetMasterVolumeAtType(AUDIO_TYPE.BGM, 0.8f);
		// Master volumes per audio type: BGM and SE at 0.8, voice at full 1.0.
		SAAudioManager.SetMasterVolumeAtType(AUDIO_TYPE.SE, 0.8f);
		SAAudioManager.SetMasterVolumeAtType(AUDIO_TYPE.VOICE, 1.0f);

        uiSys.BootSceneName = _ReleaseBootSceneName;
		
		// 常時キャッシュ
		SAResourceManager.Instance.SetEternalyCacheResID("RES_ID_COMMONUIATLAS");
		// These resource IDs are marked for permanent caching, so the shared UI and unit-icon
		// atlases stay loaded across screens.
		SAResourceManager.Instance.SetEternalyCacheResID("RES_ID_TEXCOMMONUIATLAS");
		SAResourceManager.Instance.SetEternalyCacheResID("RES_ID_MGSPRITES_UNITICON_0_ATLAS");
		SAResourceManager.Instance.SetEternalyCacheResID("RES_ID_MGSPRITES_UNITICON_1_ATLAS");
		SAResourceManager.Instance.SetEternalyCacheResID("RES_ID_MGSPRITES_UNITICON_2_ATLAS");
		SAResourceManager.Instance.SetEternalyCacheResID("RES_ID_MGSPRITES_UNITICON_3_ATLAS");
		SAResourceManager.Instance.SetEternalyCacheResID("RES_ID_MGSPRITES_UNITICON_0");
		SAResourceManager.Instance.SetEternalyCacheResID("RES_ID_MGSPRITES_UNITICON_1");
		SAResourceManager.Instance.SetEternalyCacheResID("RES_ID_MGSPRITES_UNITICON_2");
		SAResourceManager.Instance.SetEternalyCacheResID("RES_ID_MGSPRITES_UNITICON_3");
		
		//Androidの画面上に上層する権限があるか？
		
		try {
			// Asks for the overlay permission only when it is missing. Any exception is logged and
			// swallowed so the boot continues.
			if (SAManagerBase<LocalPush>.Instance.PushObject.HasOverlayPermission() == false) {
				SAManagerBase<LocalPush>.Instance.PushObject.RequestOverlayPermission(false);
			}
		} catch (Exception e) {
			AppDebug.LogError($"1 : {e}");
		}

		// アプリアイコンのバッジを消去
		try {
			// A failure to clear the badge is only logged and does not stop startup.
			IconBadgeCleanerBinding.Clean();
		} catch (Exception e) {
			AppDebug.LogError($"アプリアイコンバッジの消去に失敗 : {e}");
		}

		// Set once all components exist, but before the recorder wait below, so the shop request
		// and the FPS or volume updates can still be pending after initialisation is reported.
		_isInit = true;
		
		// ロードされるまでまつ
		yield return new WaitWhile (() => {return !SAUtil_DataRecorder.IsInit;});
		// One more frame lets components that create other components finish their setup before
		// the shop info is requested.
		yield return 0; // 子供が子供を作っているので一度待つ
		
		// ショップアイテムのリストを取得
		StoreManager.Instance.getShopItemInfo();

		// 他画面のFPS設定
		SetFrameLate(AccountManager.OtherFPS);

		// 一度もセットしていない場合は更新
		if (AccountManager.IsVolumeReseted == false) {
			// The flag is set first, so these defaults (SE 50, BGM 50, voice 100) are applied only
			// once per account setting.
			AccountManager.IsVolumeReseted = true;
			AccountManager.SEVolume    = 50;
			AccountManager.BgmVolume   = 50;
			AccountManager.VoiceVolume = 100;
			SADebug.LogWarning("音量リセット");
		}	
	}

	/// <summary>
	/// Update
	/// </summary>
	void Update()
	{
		// タッチタイミングの解除
		isTouchTimingNow = false;
		
		// タッチの状況
		if (0 < Input.touchCount) {
			// Rising edge: isTouchTimingNow was cleared at the top of this frame, so it is true
			// only on the first frame of a new touch.
			if (isTouchNow == false) {
				// タッチタイミング
				isTouchTimingNow = true;
			}
			// タッチ中
			isTouchNow = true;
		} else {
			isTouchNow = false;
		}
		// Reads Input.mousePosition rather than touch data, and only while a touch is held.
		if (isTouchNow){
			touchScreenPos = Input.mousePosition;
		}
	}

    [SerializeField]
    private string twitterConsumerKey = string.Empty;
    [SerializeField]
    private string twitterConsumerSecret = string.Empty;

    /// <summary>
    /// ファイルパスからリソースIDに解決する関数.
    /// 正しい値が得られない場合は文字列の長さが0の文字列が返ってくる.
    /// </summary>
    public static string GetFilePathToResourceID(RESOURCE_TYPE type, string filepath, int subId=0)
	{
		// A null or empty path returns an empty string before any table lookup.
		if ( SAUtility.IsNullOrEmpty(filepath) ){
			return string.Empty;
		}

		if (_resDummyNameBase.ContainsKey(type)) {
			return _resDummyNameBase[type];
		}
		else if (_resNameBase.ContainsKey(type)) {
			// When subId is 0 the suffix is appended as written, without formatting. The whole
			// name, including the path, is upper-cased, so "abc" as a unit icon gives
			// "RES_ID_IABC_ICON".
			if(subId==0){
				return "RES_ID_" + (string.Format(_resNameBase[type][0], filepath) + _resNameBase[type][1]).ToUpper();
			}else{
				return "RES_ID_" + (string.Format(_resNameBase[type][0], filepath) + string.Format(_resNameBase[type][1], subId)).ToUpper();
			}
		}
		// A type found in neither table also gives an empty string, the same result as an empty
		// path.
		return string.Empty;
	}
	
	/// <summary>
	/// Restarts the app by removing the dispatcher's scene object and reloading the boot scene.
	/// </summary>
	public static void Restert()
	{
		// Finds the UniRx dispatcher's object by the name the library exposes, so the reloaded
		// scene does not keep the old one.
		GameObject GameObject = GameObject.Find(UniRx.MainThreadDispatcher.InstanceName);
		
		if (GameObject != null)
		{
			Destroy (GameObject);
		}
		
	    UnityEngine.SceneManagement.SceneManager.LoadScene("boot");

	}
}
