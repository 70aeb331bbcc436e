/*
 * Holds the player's account data and app settings in one instance created by a static
 * initializer. Each value is kept as text in a keyed SAUtil_RecordStringProperty with a default.
 * Static properties read and write those records through Instance, converting ints, bools and FPS
 * levels to and from text on every access. Initialize creates one record per notification option
 * and sends the stored volumes to the audio manager once it exists. A fixed subset of records,
 * plus the notification options and registered tip flags, is exported as one encrypted
 * tab-separated Key:Value string and imported back by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;
using WeldaNex;
using UniRx;



/// <summary>
/// ユーザー情報管理
/// </summary>
public class AccountManager : ISAUserInfo
{
    
    /// <summary>
    /// Every static property below reaches its record through this instance, so none of them need a
    /// caller-held reference.
    /// </summary>
    public static AccountManager Instance { get { return instance; } }
    
    private AccountManager()
    {
        // Runs after all instance field initializers, so the records Initialize subscribes to
        // already exist.
        Initialize();
    }

	//シングルトンはインスタンス変数で保持
	private static AccountManager instance = new AccountManager();
	#region [ISAUserInfo]

	string ISAUserInfo.getAppVersion()
	{
		return AppVersion;
	}

	string ISAUserInfo.getEncryptUserInfo()
	{
		ISAUserInfo userInfo = this;
		// Joins the user ID, the password and a stamp of two-digit month, day, hour, minute and
		// second with "::", then encrypts the whole string; the ID comes from getUserId, so a
		// non-numeric UserID appears as -1.
		return SAUtility.EncryptRJ256(userInfo.getUserId() + "::" + Password + "::" + System.DateTime.Now.ToString("MMddHHmmss"));
	}

	string ISAUserInfo.getPassword()
	{
		return Password;
	}

	int ISAUserInfo.getUserId()
	{
		// Any parse failure, including the empty default of the USER_ID record, yields -1 instead
		// of an exception.
		try { return int.Parse(UserID); }
		catch { return -1; }
	}

	#endregion

	/// <summary>ユーザーID</summary>
	public static string UserID { get { return Instance._userID.Value; } set { Instance._userID.Value = value; } }
	/// <summary>パスワード</summary>
    public static string Password { get { return Instance._password.Value; } set { Instance._password.Value = value; } }
	/// <summary>ユーザー名</summary>
    public static string UserName { get { return Instance._userName.Value; } set { Instance._userName.Value = value; } }
	/// <summary>月額課金会員か</summary>
    public static int UserTmpPay { get { return int.Parse(Instance._userTmpPay.Value); } set { Instance._userTmpPay.Value = value.ToString(); } }
	/// <summary>ユーザー年齢区分</summary>
    public static int UserAgeDiv { get { return int.Parse(Instance._userAgeDiv.Value); } set { Instance._userAgeDiv.Value = value.ToString(); } }
	/// <summary>チュートリアル位置</summary>
	public static string TutorialStep { get { return Instance._tutorialStep.Value; } set { Instance._tutorialStep.Value = value; } }

	/// <summary>初期音量が設定されたか</summary>
	public static bool IsVolumeReseted { get { return int.Parse(Instance._isVolumeReseted.Value) == 1; } set { Instance._isVolumeReseted.Value = value ? "1" : "0"; } }

	/// <summary>BGM音量</summary>
    public static int BgmVolume
    {
        // The record holds the volume as decimal text, defaulting to 50; text that is not an
        // integer makes int.Parse throw here, as in every int and bool getter in this class.
        get { return int.Parse(Instance._bgmVolume.Value); }
        set { Instance._bgmVolume.Value = value.ToString(); }
    }
	/// <summary>SE音量</summary>
    public static int SEVolume
    {
        get { return int.Parse(Instance._seVolume.Value); }
        set { Instance._seVolume.Value = value.ToString(); }
    }
	/// <summary>Voice音量</summary>
    public static int VoiceVolume
    {
        // Defaults to 100, against 50 for BGM and SE.
        get { return int.Parse(Instance._voiceVolume.Value); }
        set { Instance._voiceVolume.Value = value.ToString(); }
    }

	/// <summary>フレーム設定</summary>
	public static AppDefine.FPS_LEVEL BattleFPS {
		// Stored as the enum's integer value; an integer with no named member still casts without
		// error.
		get { return (AppDefine.FPS_LEVEL)int.Parse(Instance._battleFPS.Value); }
		set { Instance._battleFPS.Value = ((int)value).ToString(); } 
	}


	/// <summary>フレーム設定</summary>
	public static AppDefine.FPS_LEVEL OtherFPS {
		get { return (AppDefine.FPS_LEVEL)int.Parse(Instance._otherFPS.Value); }
		set { Instance._otherFPS.Value = ((int)value).ToString(); } 
	}


	/// <summary>ポストフィルール設定</summary>
	public static bool PostFilterEnable 
	{
		// Flags are stored as "1" or "0"; any other integer reads as false.
		get { return int.Parse(Instance._postFilterEnable.Value) == 1; }
		set { Instance._postFilterEnable.Value = value ? "1" : "0"; } 
	}

    /// <summary>twitter投稿設定</summary>
    public static bool IsTwitterPostSetting
    {
		get { return int.Parse(Instance._twitterPostSetting.Value) == 1; }
		set { Instance._twitterPostSetting.Value = value ? "1" : "0"; } 
	}

    /// <summary>アプリが移行する前にインストールされたか設定</summary>
    public static bool IsFirstMigration
    {
        get { return int.Parse(Instance._isFirstMigration.Value) == 1; }
        set { Instance._isFirstMigration.Value = value ? "1" : "0"; }
    }


    /// <summary>挨拶</summary>
    public static string GreetingText
    {
        get { return Instance._greetingText.Value; }
        set { Instance._greetingText.Value = value; }
    }

    public static class MigrationVersion { public const int Zero = 0; public const int Update = 1; }	// values of MigrationVesionCode ("1" from 2.0.0 on)
    /// <summary>移行したバージョン</summary>
    public static int MigrationVesionCode
    {
        // Compare with MigrationVersion; the record defaults to 1, which equals
        // MigrationVersion.Update.
        get { return int.Parse(Instance._migrationVersionCode.Value); }
        set { Instance._migrationVersionCode.Value = value.ToString(); }
    }
    

    /// <summary> アプリバージョン</summary>
    public static string AppVersion { get { return SAGameSettings.Instance.BundleVersion; } }


    /// <summary>プッシュ通知が有効か(全体)</summary>
    public static bool IsEnableNotification
    {
        get { return int.Parse(Instance._isEnableNotification.Value) == 1; }
        // Writes the same "1"/"0" text as the other flags, by formatting the integer.
        set { Instance._isEnableNotification.Value = (value ? 1 : 0).ToString(); }
    }
    
    /// <summary>Lobi購入連携で購入可能かどうか</summary>
    public static bool IsLobiExternalAction
    {
        get { return int.Parse(Instance._isLobiExternalAction.Value) == 1; }
        set { Instance._isLobiExternalAction.Value = (value ? 1 : 0).ToString(); }
    }

	/// <summary>
	/// 初期化
	/// </summary>
	private void Initialize()
	{

		//通知オプションを生成する
		foreach(LocalPush.NOTIFICATION_OPTION_TYPE type in LocalPush.NOTIFICATION_OPTION_TYPES.Keys)
		{
			// Each option's record is keyed by the enum member's name and defaults to "1", so
			// options start enabled; these must exist before MigrationTargetStringList is first
			// built, since that list is cached.
			this._isEnableNotificationOptions.Add(type, new SAUtil_RecordStringProperty(type.ToString(), "1"));
		}

		// Takes what the record's FirstAsObservable emits, skips null or empty text, waits until
		// SAAudioManager.Instance is non-null, then applies the volume multiplied by 0.01, so a
		// stored 50 becomes 0.5f. The volume is re-read through BgmVolume when the wait ends, so a
		// change made during the wait is what gets applied.
		_bgmVolume.FirstAsObservable()
		  .Where(str => !WeldaNex.SAUtility.IsNullOrEmpty(str))
		  .SelectMany(str => WeldaNex.SAUtility.waitConditionsCompleteObservable(() => WeldaNex.SAAudioManager.Instance != null))
		  .Subscribe(_ => WeldaNex.SAAudioManager.SetVolumeAtTypeOptionSetting(WeldaNex.AUDIO_TYPE.BGM, BgmVolume * 0.01f));

		// Same chain for SE; the default 50 is applied as 0.5f.
		_seVolume.FirstAsObservable()
		  .Where(str => !WeldaNex.SAUtility.IsNullOrEmpty(str))
		  .SelectMany(str => WeldaNex.SAUtility.waitConditionsCompleteObservable(() => WeldaNex.SAAudioManager.Instance != null))
		  .Subscribe(_ => WeldaNex.SAAudioManager.SetVolumeAtTypeOptionSetting(WeldaNex.AUDIO_TYPE.SE, SEVolume * 0.01f));

		// Same chain for voice; the default 100 is applied as 1.0f.
		_voiceVolume.FirstAsObservable()
		  .Where(str => !WeldaNex.SAUtility.IsNullOrEmpty(str))
		  .SelectMany(str => WeldaNex.SAUtility.waitConditionsCompleteObservable(() => WeldaNex.SAAudioManager.Instance != null))
		  .Subscribe(_ => WeldaNex.SAAudioManager.SetVolumeAtTypeOptionSetting(WeldaNex.AUDIO_TYPE.VOICE, VoiceVolume * 0.01f));
		

	}



    /// <summary>引き継ぎ処理の対象のリスト</summary>
    private List<SAUtil_RecordStringProperty> MigrationTargetStringList
    {
        get
        {
            if (migrationTargetStringList == null) {
                // Built once on first access and then reused. User ID, password, age division,
                // greeting text and the external-action flag are left out, so export and import
                // never touch them.
                migrationTargetStringList = new List<SAUtil_RecordStringProperty>() {
                    this._userName, 
                    this._userTmpPay,
                    this._tutorialStep,
                    
                    this._isVolumeReseted,
                    this._bgmVolume,
                    this._seVolume,
                    this._voiceVolume,
                    this._battleFPS,
                    this._otherFPS,
                    this._postFilterEnable,

                    this._isEnableNotification,
                    
                    this._migrationVersionCode, 
                    this._twitterPostSetting,
                    this._isFirstMigration
                };

                // Copies the option records that exist at build time; those created in Initialize
                // are always present.
                foreach (SAUtil_RecordStringProperty target in this._isEnableNotificationOptions.Values)
                {
                    migrationTargetStringList.Add(target);
                }

                // Only tip flags registered through SetupTipsShowedProperty before this first
                // build are included; keys registered later are missed by export and import.
                foreach (SAUtil_RecordStringProperty target in this._tipsShowedFlags.Values)
                {
                    migrationTargetStringList.Add(target);
                }
            }
            return migrationTargetStringList;
        }
    }
    private List<SAUtil_RecordStringProperty> migrationTargetStringList = null;

    /// <summary>
    /// 暗号化済み引き継ぎ文字列を出力する
    /// </summary>
    /// <returns>暗号化済みの引き継ぎデータ</returns>
    public static string exportEncryptMigrationData()
    {
        //plainStrに必要な情報を結合する
        string plainData = SAUtility.chain<StringBuilder>(new StringBuilder(), builder => {
            // Each record becomes its key, a colon, its value and a tab, in list order, for
            // example BGM_VOLUME:50 followed by a tab.
            foreach (SAUtil_RecordStringProperty migrationTargetString in Instance.MigrationTargetStringList)
            {
                builder.Append(migrationTargetString.Key);
                builder.Append(":");
                // Tabs are removed from values because a tab separates records; colons are kept,
                // which import handles by splitting only at the first colon.
                builder.Append(migrationTargetString.Value.Replace("\t", string.Empty));
                builder.Append("\t");
            }
        }).ToString();

        //暗号化
        string encryptData = SAUtility.chain<string>(SAUtility.EncryptRJ256(plainData), encrypted => {

            // Both the plain and the encrypted form are written to the debug log.
            SADebug.Log("ユーザデータ(plainData):" + plainData);
            SADebug.Log("ユーザデータ(encryptData):" + encrypted);
        });
        
        return encryptData;
    }

    /// <summary>
    /// 暗号化されたデータから 引き継ぎ処理でエラーが発生しないかを調べ、エラーが発生しなければ引き継ぎ処理を行う
    /// </summary>
    /// <param name="encryptData">暗号化された引き継ぎデータ</param>
    /// <returns>引き継ぎ処理が行われたらtrue そうでなければfalse</returns>
    public static bool importMigrationData(string encryptData)
    {
        //復号化
        string[] dataList = SAUtility.chain<string>(SAUtility.DecryptRJ256(encryptData), decryptData =>
        {
            // The decrypted text is logged and then split on tabs; the trailing tab written by
            // export leaves an empty last entry.
            SADebug.Log("ユーザデータ(decryptData):" + decryptData);
            SADebug.Log("ユーザデータ(encryptData):" + encryptData);
        }).Split('\t');

        if (dataList.Length <= 0) {
			SADebug.LogError("ユーザ情報が不正です");
			return false;
		}

        foreach (var  data in dataList)
        {
            // Skips empty entries such as the one after the final tab.
            if (string.IsNullOrEmpty(data)) continue;

            //キーと値を:で区切り、それぞれを対応するフィールドに代入するか、フィールドなしの場合はスキップする
            int firstColonIndex = data.IndexOf(':');
        
            // -1 means no colon and 0 means an empty key; both are logged and skipped without
            // stopping the import.
            if (firstColonIndex <= 0)
            {
                SADebug.LogWarning("移行できない情報をスキップします val=[" + data + "]");
            }
            else
            {
                // Splits at the first colon only: TUTORIAL_STEP:3:a gives key TUTORIAL_STEP and
                // value 3:a.
                string key = data.Substring(0, firstColonIndex);
                string value = data.Substring(firstColonIndex + 1);

                //安全に引き継ぎ処理を行う（''properties'').Value変更→データ永続化）
                Instance.MigrationTargetStringList.ToObservable()
                    .Where(migrationTargetString => migrationTargetString.Key == key)
                    .Subscribe(migrationTargetString =>
                    {
                        
                        // Assigns to each list record whose Key matches; a key matching none is
                        // ignored silently, and when a key appears twice the later entry's value
                        // is the one left.
                        migrationTargetString.Value = value;
                    }
                );
            }
        }
        

		// Returns true once the loop finishes, even if no entry matched a known key.
		return true;
	}

    

	/// <summary>
	/// 通知オプションの値を取得する
	/// </summary>
	public bool getNotificationOptionValue(LocalPush.NOTIFICATION_OPTION_TYPE type)
	{
		// Option types with no record read as disabled.
		if(!this._isEnableNotificationOptions.ContainsKey(type))
		{
			return false;
		}
		// Only a stored 1 reads as enabled.
		return int.Parse(this._isEnableNotificationOptions[type].Value) == 1;
	}
	/// <summary>
	/// 通知オプションの値を設定する
	/// </summary>
	public void setNotificationOptionValue(LocalPush.NOTIFICATION_OPTION_TYPE type, bool value)
	{
		// Option types with no record are ignored rather than added.
		if(!this._isEnableNotificationOptions.ContainsKey(type))
		{
			return;
		}
		this._isEnableNotificationOptions[type].Value = (value ? 1 : 0 ).ToString();
	}


	public enum TipsStatus { SHOWED = 1 }	// a tip's flag: "0" (as registered) until shown
	/// <summary>
	/// Tips表示済みフラグを登録する
	/// </summary>
	public void SetupTipsShowedProperty(string key)
	{
		// Registering the same key twice keeps the existing record and its value.
		if(!this._tipsShowedFlags.ContainsKey(key))
		{
			// New tip flags start at "0", meaning not yet shown.
			this._tipsShowedFlags.Add(key, new SAUtil_RecordStringProperty(key, "0"));
		}
	}

	/// <summary>
	/// Tips表示済みフラグを設定する
	/// </summary>
	public void setTipsShowed(string key, string value)
	{
		// Writes the given text as is; unregistered keys are ignored.
		if(this._tipsShowedFlags.ContainsKey(key))
		{
			this._tipsShowedFlags[key].Value = value;
		}
	}

	/// <summary>
	/// Tips表示済みフラグを取得する
	/// </summary>
	public string getTipsShowed(string key)
	{
		if(this._tipsShowedFlags.ContainsKey(key))
		{
			return this._tipsShowedFlags[key].Value;
		}
		// An unregistered key reports "1", which equals TipsStatus.SHOWED.
		return "1";
	}
    
    #region フィールド

	//フィールド
	//※SPKjsonファイルから読み込むプロパティは以下のような専用クラスへ保存するようにする
	private SAUtil_RecordStringProperty _userID					= new SAUtil_RecordStringProperty("USER_ID", string.Empty);
	private SAUtil_RecordStringProperty _password					= new SAUtil_RecordStringProperty("PASSWORD", string.Empty);
	private SAUtil_RecordStringProperty _userName					= new SAUtil_RecordStringProperty("USER_NAME", string.Empty);
	/// <summary>
	/// Defaults to empty text, so UserTmpPay must be set before it is read, because int.Parse
	/// rejects empty text.
	/// </summary>
	private SAUtil_RecordStringProperty _userTmpPay				= new SAUtil_RecordStringProperty("USER_TMP_PAY", string.Empty);
	private SAUtil_RecordStringProperty _userAgeDiv				= new SAUtil_RecordStringProperty("AGE_DIV", 0.ToString());
	private SAUtil_RecordStringProperty _tutorialStep			= new SAUtil_RecordStringProperty("TUTORIAL_STEP", string.Empty);
	private SAUtil_RecordStringProperty _isVolumeReseted		= new SAUtil_RecordStringProperty("IS_VOLUME_RESETED", 0.ToString());
	private SAUtil_RecordStringProperty _bgmVolume				= new SAUtil_RecordStringProperty("BGM_VOLUME", 50.ToString());
	private SAUtil_RecordStringProperty _seVolume					= new SAUtil_RecordStringProperty("SE_VOLUME", 50.ToString());
	private SAUtil_RecordStringProperty _voiceVolume				= new SAUtil_RecordStringProperty("VOICE_VOLUME", 100.ToString());
	/// <summary>
	/// Battle defaults to NORMAL, 30 frames per second through GetFrameLate, and other scenes to
	/// LOW, 20.
	/// </summary>
	private SAUtil_RecordStringProperty _battleFPS				= new SAUtil_RecordStringProperty("BATTLE_FPS", ((int)AppDefine.FPS_LEVEL.NORMAL).ToString());
	private SAUtil_RecordStringProperty _otherFPS					= new SAUtil_RecordStringProperty("OTHER_FPS", ((int)AppDefine.FPS_LEVEL.LOW).ToString());
	private SAUtil_RecordStringProperty _postFilterEnable			= new SAUtil_RecordStringProperty("POSTFILTER_ENABLE", 1.ToString());
	private SAUtil_RecordStringProperty _twitterPostSetting		= new SAUtil_RecordStringProperty("TWITTER_POST_SETTING", 1.ToString());
	private SAUtil_RecordStringProperty _isFirstMigration			= new SAUtil_RecordStringProperty("FIRST_MIGRATION", 1.ToString());

	//[10/13] No.364 VERSION_UP 挨拶文字列
	private SAUtil_RecordStringProperty _greetingText				= new SAUtil_RecordStringProperty("GREETING_TEXT", string.Empty);
	
	//[2/6] No.610 アプリバージョン2.0.0〜
	private SAUtil_RecordStringProperty _migrationVersionCode		= new SAUtil_RecordStringProperty("APP_VERSION_CODE", 1.ToString());
	//[8/14] No.221 端末のアプリ通知許可設定
	private SAUtil_RecordStringProperty _isEnableNotification		= new SAUtil_RecordStringProperty("ENABLE_NOTIFICATION", 1.ToString());
	//[Lobi extern ]
	private SAUtil_RecordStringProperty _isLobiExternalAction		= new SAUtil_RecordStringProperty("LOBI_EXTERNAL_ACTION", 0.ToString());
	//[10/21] No.274 通知オプションの権限
	private Dictionary<LocalPush.NOTIFICATION_OPTION_TYPE , SAUtil_RecordStringProperty> _isEnableNotificationOptions = new Dictionary<LocalPush.NOTIFICATION_OPTION_TYPE , SAUtil_RecordStringProperty>();
	/// Tips表示済みフラグ
	private Dictionary<string , SAUtil_RecordStringProperty> _tipsShowedFlags = new Dictionary<string , SAUtil_RecordStringProperty>();


	#endregion
}



namespace AppDefine
{
	public static class AppDefineFunctions
	{
		/// <summary>
		/// Only LOW, NORMAL and HIGH are mapped.
		/// </summary>
		private static Dictionary<FPS_LEVEL, int> FPS_LEVEL_VALUE = new Dictionary<FPS_LEVEL, int>() {
			{ FPS_LEVEL.LOW, 20 },
			{ FPS_LEVEL.NORMAL, 30 },
			{ FPS_LEVEL.HIGH, 60 },
		};

		/// <summary>
		/// Extension method, so a level converts with level.GetFrameLate(); HIGH gives 60.
		/// </summary>
		public static int GetFrameLate(this FPS_LEVEL frameLate)
		{
			// A level missing from the map makes the indexer throw KeyNotFoundException.
			return FPS_LEVEL_VALUE[frameLate];
		}
	}
}
