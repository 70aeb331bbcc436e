/*
 * Gives access to the configured DBInfo entries by name through one shared instance and forwards
 * connect, close and delete calls to them. Each by-name method looks up its entry in SADBSettings
 * through GetDBInfo, which throws when the name is not listed. The All variants walk every listed
 * entry instead.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using WeldaNex.InternalSystem;

namespace WeldaNex
{
    public class SADBManager
    {
        /// <summary>
        /// The private constructor and eagerly initialised static field make the instance exist
        /// once, created when the class is first used.
        /// </summary>
        private SADBManager() { }
        private static SADBManager instance = new SADBManager();

        public static SADBManager Instance
        {
            get {
                return instance;
            }
        }

        /// <summary>
        /// When two entries share a name, the first one in the list is returned.
        /// </summary>
        public DBInfo GetDBInfo (string dbName)
        {
            var dbInfo = SADBSettings.Instance.DBInfoList.FirstOrDefault(d => d.DBName == dbName);
            if (dbInfo == null)
            {
                throw new Exception("DBInfoが登録されていません \nDBName : " + dbName);
            }
            return dbInfo;
        }

        public bool IsOpen(string dbName) {
            var info = GetDBInfo(dbName);
            return info.IsOpen;
        }

        /// <summary>
        /// onComplete is attached with DoOnCompleted, so it runs only after every database has
        /// finished; if any connection errors, it does not run.
        /// </summary>
        public void ConnectAllDB(string dbVersion, Action onComplete, bool isForceUseStreamingAssets, Func<string, Action> onUpdateDBSelector)
        {
            ConnectAllDBAsObservable(dbVersion, isForceUseStreamingAssets, onUpdateDBSelector)
                .DoOnCompleted(onComplete)
                .Subscribe();
        }

        /// <summary>
        /// Each DBInfo gets its own update callback from onUpdateDBSelector, called with its
        /// DBName; returning null means that database has no callback. Merge emits each DB as it
        /// becomes available and completes once all sources complete.
        /// </summary>
        public IObservable<SQLiteDB> ConnectAllDBAsObservable(string dbVersion, bool isForceUseStreamingAssets, Func<string, Action> onUpdateDBSelector)
        {
            return Observable.Merge(
                SADBSettings.Instance.DBInfoList.Select(dbInfo => dbInfo.ConnectDBAsObservable(dbVersion, isForceUseStreamingAssets, onUpdateDBSelector(dbInfo.DBName)))
                );
        }

        /// <summary>
        /// Subscribes with only an OnNext handler, like DBInfo.ConnectDB.
        /// </summary>
        public void ConnectDB(string dbName, string dbVersion, Action<SQLiteDB> callback, bool isForceUseStreamingAssets, Action onUpdateDB)
        {
            ConnectDBAsObservable(dbName, dbVersion, isForceUseStreamingAssets, onUpdateDB)
                .Subscribe(callback);
        }

        public IObservable<SQLiteDB> ConnectDBAsObservable(string dbName, string dbVersion, bool isForceUseStreamingAssets, Action onUpdateDB)
        {
            var info = GetDBInfo(dbName);
            return info.ConnectDBAsObservable(dbVersion, isForceUseStreamingAssets, onUpdateDB);
        }

        public void Close(string dbName)
        {
            var info = GetDBInfo(dbName);
            info.CloseDB();
        }

        /// <summary>
        /// Also closes entries that were never opened, since CloseDB checks DB for null.
        /// </summary>
        public void CloseAll()
        {
            SADBSettings.Instance.DBInfoList.ForEach(dbInfo => dbInfo.CloseDB());
        }

        public void DeleteCopyDB(string dbName)
        {
            var info = GetDBInfo(dbName);
            info.DeleteCopyDB();
        }

        /// <summary>
        /// Each DeleteCopyDB closes its open database before removing that database's directory.
        /// </summary>
        public void DeleteCopyDBAll()
        {
            SADBSettings.Instance.DBInfoList.ForEach(info => info.DeleteCopyDB());
        }            

        public bool IsExistsCopyDB(string dbName, string dbVersion) {
            var info = GetDBInfo(dbName);
            return info.IsExistsCopyDB(dbVersion);
        }
    }
}
