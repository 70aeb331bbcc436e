/*
 * Tracks resources requested by name through SAResourceManager in one dictionary whose uppercased
 * keys map to null while a load is pending and to the loaded object once it arrives. Request adds
 * the pending entry and subscribes to the load; a null result removes the entry, so failed loads
 * do not keep IsLoadEnd false. IsLoadEnd, LoadWait, IsLoaded and GetNameList read that dictionary,
 * and Get returns a stored object after logging if it was not requested, not loaded or of another
 * type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace WeldaNex
{
    /// <summary>
    /// リソースを補助・管理するクラス
    /// リソースロード状況を外部から参照することが可能
    /// </summary>
    public class SAResourceLoadHelper
    {
        // 管理辞書
        private Dictionary<string, object> _prefabDic = new Dictionary<string, object>();
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SAResourceLoadHelper()
        {
        }
                
        /// <summary>
        /// ロード完了フラグ
        /// </summary>
        public bool IsLoadEnd
        {
            // True when no entry is still null; an empty dictionary, before any Request, counts as
            // finished.
            get
            {
                foreach(string key in _prefabDic.Keys)
                {
                    if(_prefabDic[key] == null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        
        /// <summary>
        /// リソースロードの完了待ち
        /// </summary>
        /// <returns>待機用のyield</returns>
        public IEnumerator LoadWait()
        {
            while(!IsLoadEnd)
            {
                // Yields once per pass, so in a Unity coroutine the check repeats each frame until
                // every pending entry is filled or removed.
                yield return 0;
            }
        }
        
                
        /// <summary>
        /// 指定リソースのロードリクエスト
        /// </summary>
        /// <param name="name">リソースを特定する名前</param>
        public void Request(string name)
        {
            // The plain overload loads a GameObject.
            Request<GameObject>(name);
        }
        
        /// <summary>
        /// 指定リソースのロードリクエスト
        /// </summary>
        /// <typeparam name="T">取得するリソースの型(default = GameObject)</typeparam>
        /// <param name="name">リソースを特定する名前</param>
        public void Request<T>(string name) where T : class
        {
            // Names are compared uppercased, so "ui" and "UI" share one entry and a repeated
            // request does nothing.
            if(_prefabDic.ContainsKey(name.ToUpper()))
            {
                return;
            }

            string resID = SetName(name);
            
            // The pending null entry is added before subscribing, so IsLoadEnd reports unfinished
            // until the callback fills or removes it.
            UniRx.ObservableExtensions.Subscribe(SAResourceManager.LoadResourceObjectAsObservable<T>(resID, false, typeof(T)), resource =>
            {
                if(resource != null)
                {
                    _prefabDic[resID] = resource;                    
                }
                else
                {
                    _prefabDic.Remove(resID);
                }
            });
        }

        
        /// <summary>
        /// ロードし終わったリソースを取得できる関数
        /// </summary>
        /// <typeparam name="T">取得するリソースの型(default = GameObject)</typeparam>
        /// <param name="resID">リソースを特定する名前</param>
        /// <returns>取得したリソース</returns>
        public T Get<T>(string resID) where T : class
        {
            // The lookup uppercases resID as Request did, so any casing of the requested name
            // works.
            if(!_prefabDic.ContainsKey(resID.ToUpper()))
            {
                SADebug.LogError("Loader.Request()で未要求のIDロード要求が発生 ID=" + resID);
                return (T)null;
            }

            // ロードが完了していない場合はエラーを出力してnullを返す
            if(_prefabDic[resID.ToUpper()] == null)
            {
                SADebug.LogError("Loader.Request()でロード未完了RES_IDに対するロード要求が発生 ID=" + resID);
                return (T)null;
            }

            if(!(_prefabDic[resID.ToUpper()] is T))
            {
                // Only logs: execution continues to the cast below.
                SADebug.LogError(
                    "データ型が不一致です ID=" + resID + ", " +
                    "要求されたデータ型=" + typeof(T).FullName + ", " +
                    "実際=" + _prefabDic[resID.ToUpper()].GetType().FullName);
            }
            
            
            return (T)_prefabDic[resID.ToUpper()];
        }
        
        /// <summary>
        /// ロードリクエストを送った中でロードが終わっているもののリストを取得する
        /// </summary>
        /// <returns>ロードが完了したリソースの名前リスト</returns>
        public List<string> GetNameList()
        {
            var result = new List<string>();
            
            // Keys come back uppercased, as stored, not in the caller's casing.
            foreach(string key in _prefabDic.Keys)
            {
                // ロードが終わっていない場合
                if(!IsLoaded(key))
                {
                    continue;
                }
                
                result.Add(key);
            }
            
            return result;
        }
        
        /// <summary>
        /// ロードが終わったかどうか
        /// </summary>
        /// <param name="name">チェックしたいリソースを特定する名前</param>
        /// <returns>ロード完了フラグ</returns>
        public bool IsLoaded(string name)
        {
            // A name never requested, one still pending and one whose load failed and was removed
            // all give false.
            if(!_prefabDic.ContainsKey(name.ToUpper()))
            {
                return false;
            }
            
            
            if(_prefabDic[name.ToUpper()] == null)
            {
                return false;
            }
            
            return true;
        }
                
        /// <summary>
        /// リソースの管理名を作る(辞書もここでつくる)
        /// </summary>
        /// <param name="name">リソースの名前</param>
        /// <returns>リソースの管理名</returns>
        private string SetName(string name)
        {
            name = name.ToUpper();
            
            // Request checks ContainsKey before calling this, which keeps Add from meeting a
            // duplicate key on that path.
            _prefabDic.Add(name, null);
            
            return name;
        }
    }
}
