/*
 * Describes one SQLite database and connects to it. The entry decides where the working copy lives
 * and reuses that copy when allowed. Otherwise it fetches the file from streaming assets or the
 * configured DB URL, writes it to disk, opens it and checks it with a query. ConnectDBAsObservable
 * is the entry point: it first compares the encryption setting recorded in PlayerPrefs with the
 * current one, then picks a copy path through GetCopyedDBPath, and OpenDB sets DB and IsOpen.
 * CloseDB and DeleteCopyDB undo that state, and a failed check deletes the whole copy directory so
 * the next connect fetches again.
 */
using System;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UniRx;
using WeldaNex.InternalSystem;

namespace WeldaNex
{
    [System.Serializable]
    public class DBInfo
    {
        /// <summary>
        /// Set in the serialized settings. User data lives under persistentDataPath, keeps its
        /// DBName as the file name and is reused whenever its copy exists; other databases are
        /// named by version and can be fetched again.
        /// </summary>
        [SerializeField]
        private bool isUserData;
        /// <summary>
        /// Configured per database. When true, a non-user database is always fetched from streaming
        /// assets again, whatever value is passed to connect.
        /// </summary>
        [SerializeField]
        private bool isForceUseStreamingAssets;
        [SerializeField]
        private string dbName = string.Empty;

        public string DBName
        {
            get
            {
                return dbName;
            }
        }

        public bool IsUserData
        {
            get
            {
                return isUserData;
            }
        }

        public bool IsForceUseStreamingAssets
        {
            get
            {
                return isForceUseStreamingAssets;
            }
        }

        /// <summary>
        /// Ends with a slash because GetCopyedDBDirectory appends directly to it. Only user data
        /// goes to persistentDataPath; every other database sits in the temporary cache.
        /// </summary>
        public string CopyedDBPathBase
        {
            get
            {
                return (IsUserData ? Application.persistentDataPath : Application.temporaryCachePath) + "/";
            }
        }

        /// <summary>
        /// Set only when OpenDB actually opens a connection, and cleared by CloseDB. DeleteCopyDB
        /// checks it so the file is closed before its directory is removed.
        /// </summary>
        public bool IsOpen
        {
            get;
            private set;
        }

        public SQLiteDB DB
        {
            get;
            private set;
        }

        /// <summary>
        /// Stored in PlayerPrefs as an int so a later launch can tell whether the stored copy was
        /// opened with or without the password. NotOpend means nothing has been recorded yet.
        /// </summary>
        private enum OpenStatus
        {
            NotOpend,
            PasswordEnable,
            PasswordDisable,
        }

        public class DataBaseOpenException : SASystemException
        {
            /// <summary>
            /// Each number is passed to the base exception as its int code, one per failure point
            /// in ConnectDBAsObservable.
            /// </summary>
            public enum ERROR_CODE
            {
                OPEN_FAILED = 14001,
                GET_FAILED = 14002,
                PASSWORD_SETTING_ERROR = 14003,
            }

            public DataBaseOpenException( ERROR_CODE errorCode )
                : base( ( int ) errorCode )
            {
            }

            public DataBaseOpenException( string message, ERROR_CODE errorCode )
                : base( message, ( int ) errorCode )
            {
            }

            public DataBaseOpenException( string message, Exception inner, ERROR_CODE errorCode )
                : base( message, inner, ( int ) errorCode )
            {
            }
        }

        /// <summary>
        /// Subscribes with only an OnNext handler, so callback runs once with the opened DB and
        /// errors are not handled here.
        /// </summary>
        public void ConnectDB( string dbVersion, bool isForceUseStreamingAssets, Action<SQLiteDB> callback, Action onUpdateDB )
        {
            ConnectDBAsObservable( dbVersion, isForceUseStreamingAssets, onUpdateDB )
                .Subscribe( callback );
        }

        /// <summary>
        /// The reuse path opens the file immediately, before anyone subscribes, while the fetch
        /// path starts only when the returned observable is subscribed. Example: DBName
        /// "master.db", dbVersion "103" and no user data give
        /// temporaryCachePath/masterCopyDBRoot/103.db. When streaming assets are forced the file is
        /// 103_ForceUseStreamingAssets.db instead, so the two sources never share a file.
        /// </summary>
        public IObservable<SQLiteDB> ConnectDBAsObservable( string dbVersion, bool isForceUseStreamingAssets, Action onUpdateDB )
        {
            // The key is built from the password setting itself, so changing the password starts
            // again from NotOpend.
            var key = SAGameSettings.Instance.dbSecurityPass + "_openedStatus";
            var openedStatus = ( OpenStatus ) PlayerPrefs.GetInt( key, ( int ) OpenStatus.NotOpend );
            var currentPermitStatus = ( OpenStatus ) ( string.IsNullOrEmpty( SAGameSettings.Instance.dbSecurityPass ) || !SAGameSettings.Instance.dbEncrypt ? OpenStatus.PasswordDisable : OpenStatus.PasswordEnable );
            // Example: a copy opened while dbEncrypt was false recorded PasswordDisable. Turning
            // dbEncrypt on with a password gives PasswordEnable; the two differ, so connecting
            // fails instead of applying a key to a file stored without one.
            if ( openedStatus != OpenStatus.NotOpend && openedStatus != currentPermitStatus )
            {
                var scene = SceneManager.GetActiveScene();
                // Skips reloading the maintenance scene when it is already active; the error
                // observable is returned either way.
                if ( scene.name != "maintenance" )
                {
                    SystemErrorManager.Title = "データ取得エラー";
                    SystemErrorManager.Message = "データベースのオープンに失敗しました。";
                    SystemErrorManager.Url = string.Empty;
                    SceneManager.LoadScene( "maintenance", LoadSceneMode.Single );
                }
                return Observable.Throw<SQLiteDB>( new DataBaseOpenException( DataBaseOpenException.ERROR_CODE.PASSWORD_SETTING_ERROR ) );
            }
            // Reached only when the statuses match or nothing was recorded, so the first passing
            // check fixes the status for later launches.
            PlayerPrefs.SetInt( key, ( int ) currentPermitStatus );
            // Computed before the empty-version override below. An empty version therefore yields
            // a file named only by the extension, which the suffix step turns into
            // _ForceUseStreamingAssets plus the extension.
            var copyedDBPath = GetCopyedDBPath( dbVersion );
            if ( SAUtility.IsNullOrEmpty( dbVersion ) )
            {
                // dbVersionがnullな場合は強制的にStreamingAssetsのDBを利用する。
                isForceUseStreamingAssets = true;
            }
            if (isForceUseStreamingAssets && !IsUserData)
            {
                // 本来のファイル名の後に「_ForceUseStreamingAssets」を追加する
                copyedDBPath = Path.GetDirectoryName(copyedDBPath) + "/" + Path.GetFileNameWithoutExtension(copyedDBPath) + "_ForceUseStreamingAssets" + Path.GetExtension(copyedDBPath);
            }
            // Reuse needs an existing file and either user data or no forcing from the argument or
            // the field. The argument may already have been forced by an empty version, so in that
            // case non-user data is always fetched again.
            if (File.Exists( copyedDBPath )
                && ( IsUserData || ( !isForceUseStreamingAssets && !this.isForceUseStreamingAssets ) ) )
            {
                OpenDB( copyedDBPath );
                return Observable.Return( DB );
            }
            // Uses the streaming assets base whenever either flag forces it, otherwise the current
            // DB URL from game settings; DBName is appended as the file name.
            var settingData = this.isForceUseStreamingAssets || isForceUseStreamingAssets ? SAUtility.StreamingAssetsURL : SAGameSettings.Instance.GetCurrentDBURL();
            return Observable.Create<SQLiteDB>(
                observer =>
                {
                    SAAssetBundleManager.LoadAsObservable<WWW>( settingData + DBName, LoadAssetBundle.Mode.StreamingAssets, DBName )
                    .Subscribe( www =>
                    {
                        // A load that finishes with an error string is reported as GET_FAILED
                        // without touching the disk.
                        if ( SAUtility.IsNullOrEmpty( www.error ) )
                        {
                            try
                            {
                                SADebug.Log( "Copy DB : " + www.url );
                                // The directory may be missing on first run or after DeleteCopyDB,
                                // so it is created first; WriteAllBytes then overwrites any
                                // earlier copy at the same path.
                                Directory.CreateDirectory( Path.GetDirectoryName( copyedDBPath ) ); File.WriteAllBytes( copyedDBPath, www.bytes );
                                OpenDB( copyedDBPath );

                                //ファイルが壊れていたりしていると、ここでExceptionが発生する
                                var dbAllRecordCount = "select name from sqlite_master where type='table' order by name";
                                var query = new SQLiteQuery( DB, dbAllRecordCount );
                                query.Step();
                                query.Release();

                                // Runs only after a fresh copy has passed the check, never on the
                                // reuse path.
                                if ( onUpdateDB != null )
                                {
                                    //コピー完了時にDBを更新する必要がある場合はコールバックを呼び出す
                                    onUpdateDB();
                                }
                                observer.OnNext( DB );
                                observer.OnCompleted();
                            }
                            catch ( Exception ex )
                            {
                                // Closing the DB and removing the whole copy directory keeps a bad
                                // file from being reused on the next connect.
                                DeleteCopyDB();
                                observer.OnError( new DataBaseOpenException( ( " DBのオープンに失敗しました\nDBName : " + DBName ), ex, DataBaseOpenException.ERROR_CODE.OPEN_FAILED ) );
                            }
                        }
                        else
                        {
                            observer.OnError( new DataBaseOpenException( "DBの取得に失敗しました\nDBName : " + DBName, DataBaseOpenException.ERROR_CODE.GET_FAILED ) );
                        }
                    }, ex =>
                    {
                        // Failures raised inside the loader itself map to the same GET_FAILED code
                        // as an error string.
                        observer.OnError( new DataBaseOpenException( "DBの取得に失敗しました\nDBName : " + DBName, DataBaseOpenException.ERROR_CODE.GET_FAILED ) );                    
                    } );
                    
                    // Disposing the subscription cancels nothing; the load keeps running after
                    // unsubscribe.
                    return Disposable.Empty;                    
                }
            );
        }

        /// <summary>
        /// Always replaces DB with a new SQLiteDB. Opening and applying the key happen only when
        /// that object reports no connection.
        /// </summary>
        private void OpenDB(string openPath)
        {
            SADebug.Log("Open DB : " + DBName);
            this.DB = new SQLiteDB();
            if (this.DB.Connection() == null){
                SADebug.Log("Open DB Obj : " + openPath);
                this.DB.Open(openPath);
                // The key is applied right after Open and before any query, so the validation
                // query in ConnectDBAsObservable can read an encrypted file.
                if(!string.IsNullOrEmpty(SAGameSettings.Instance.dbSecurityPass) && SAGameSettings.Instance.dbEncrypt)
                {
                    //DBの暗号化
                    this.DB.Key(SAGameSettings.Instance.dbSecurityPass);
                }
                IsOpen = true;
            }
            SADebug.Log("Finish Open DB : " + DBName);
        }
        /// <summary>
        /// Can be called more than once; after the first call DB is null, so later calls only reset
        /// IsOpen.
        /// </summary>
        public void CloseDB() 
        {
            SADebug.Log("Close DB : " + DBName);
            IsOpen = false;
            if(DB != null)
            {
                DB.Close();
                DB = null;
            }
        }
        /// <summary>
        /// Removes every copy of this database at once, including all versions and the forced
        /// streaming-assets copy, because they share one directory.
        /// </summary>
        public void DeleteCopyDB() 
        {
            var copyRootPath = GetCopyedDBDirectory();
            if(IsOpen)
            {
                CloseDB();
            }
            if(Directory.Exists(copyRootPath)) {
                SADebug.Log("Delete : "+copyRootPath);
                Directory.Delete(copyRootPath, true);
            }
        }

        public bool IsExistsCopyDB(string dbVersion) {
            var copyedDBPath = GetCopyedDBPath(dbVersion);
            return File.Exists( copyedDBPath );
        }

        /// <summary>
        /// User data keeps DBName as its file name. Other databases use the version plus DBName's
        /// extension, for example "103.db".
        /// </summary>
        public string GetCopyedDBPath(string dbVersion) {
            return GetCopyedDBDirectory() + "/" + ( this.isUserData ? DBName : dbVersion + Path.GetExtension( DBName ) );
        }

        /// <summary>
        /// Example: DBName "master.db" with user data gives persistentDataPath/masterCopyDBRoot.
        /// </summary>
        public string GetCopyedDBDirectory() {
            return CopyedDBPathBase + Path.GetFileNameWithoutExtension(DBName) + "CopyDBRoot";
        }
    }
}
