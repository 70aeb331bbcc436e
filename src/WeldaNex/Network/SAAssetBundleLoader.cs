/*
 * Keeps one shared registry of asset bundles keyed by bundle name. It counts outside requests,
 * loads bundles through UniRx observables and unloads them when their request count falls to zero.
 * Callers register interest with countUpRequest and then subscribe to loadBundle. The first call
 * for a name marks the entry Requested, waits for a free slot under the load limit, loads through
 * one of three modes and stores the bundle, while later calls for the same name wait on that entry
 * instead of loading again. The unload methods release the bundle but keep its dictionary entry,
 * so a new loadBundle call starts a fresh load, and progress of loads in flight is exposed per
 * bundle and as an average.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using UniRx;
using System.IO;
using System.Text;

namespace WeldaNex.InternalSystem
{
    /// <summary>
    /// AssetBundleをロードを管理するクラス
    /// Unity5.3以上向け
    /// </summary>
    public class SAAssetBundleLoader
    {
        /// <summary>
        /// インスタンス
        /// </summary>
        static SAAssetBundleLoader instance = new SAAssetBundleLoader();
        
        /// <summary>
        /// 現在ロード中のバンドル数
        /// </summary>
        static int loadingCount = 0;

        /// <summary>
        /// 同時ロード数の上限
        /// </summary>
        static int loadLimit = 5;
        
        /// <summary>
        /// Sole access point to the registry; the constructor is private, so the statically
        /// initialised field is the only instance and every caller shares one dictionary.
        /// </summary>
        public static SAAssetBundleLoader Instance
        {
            get{ return instance; }
        }
        
        //AssetBundle格納領域
        Dictionary<string, BundleInfo> holdBundleInfos = new Dictionary<string, BundleInfo>();
        
        // BundleInfoクラス
        class BundleInfo
        {
            /// <summary>
            /// Null until a load succeeds and again after any unload; isHoldBundle and
            /// getHoldBundle read it to decide whether a bundle is ready.
            /// </summary>
            public AssetBundle bundle; // バンドル
            /// <summary>
            /// Raised by countUpRequest and lowered by countDownRequest, which does not clamp it,
            /// so it can go below zero; every unload check therefore tests &lt;= 0 rather than ==
            /// 0.
            /// </summary>
            public int requestCount; // リクエストの数
            public bool isAutoUnload = true; // リクエストの数が0になった際に自動でアンロードするか
            
            /// <summary>
            /// There is no loaded state: a finished load stays Requested with bundle set, so
            /// Requested means either in flight or ready, and isHoldBundle tells the two apart.
            /// </summary>
            public enum RequestState
            {
                NotRequest = 0, // ダウンロードする前
                Requested = 1, // ダウンロード中
                Error = 2, // ダウンロードエラー
            }
            /// <summary>
            /// Starts as NotRequest for a new entry; unloadBundle and a timeout reset it to
            /// NotRequest, and a failed load sets Error.
            /// </summary>
            public RequestState loadState; // 読み込み状態
            /// <summary>
            /// Set when loadBundle gets a load slot and left on the entry after the load ends (it
            /// is disposed on success), so the progress getters can still reach it.
            /// </summary>
            public ReactiveProperty<float> progressObserver; // 進捗を見るためのObserver
        }
        
        private SAAssetBundleLoader() { }

        #region 備え付けられている関数
        /// <summary>
        /// 指定したバンドルを保持しているかどうかを返す
        /// </summary>
        public bool isHoldBundle(string bundleName)
        {
            if(!holdBundleInfos.ContainsKey(bundleName)) return false;
            // An entry can exist without a bundle, for instance after countUpRequest alone, during
            // a load or after an unload, so the key check alone is not enough.
            return holdBundleInfos[bundleName].bundle != null;
        }

        /// <summary>
        /// 指定したバンドルを取得
        /// </summary>
        public AssetBundle getHoldBundle(string bundleName)
        {
            // Returns null both for unknown names and for registered names whose bundle is not
            // loaded yet or was released.
            if(!holdBundleInfos.ContainsKey(bundleName)) return null;
            return holdBundleInfos[bundleName].bundle;
        }

        /// <summary>
        /// バンドルに対してリクエストがあることを通知
        /// </summary>
        public void countUpRequest(string bundleName)
        {
            // Creates the entry on first use; this is the only method that adds entries, and
            // loadBundle's state updates and hold rely on the entry already being present.
            if(!holdBundleInfos.ContainsKey(bundleName))
            {
                var info = new BundleInfo();
                holdBundleInfos.Add(bundleName, info);
            }
            holdBundleInfos[bundleName].requestCount++;
        }
        
        /// <summary>
        /// バンドルに対してリクエストが終わったことを通知
        /// </summary>
        public void countDownRequest(string bundleName)
        {
            // Unknown names are ignored, so a stray call cannot create an entry.
            if(!holdBundleInfos.ContainsKey(bundleName))
            {
                return;
            }
            
            var info = holdBundleInfos[bundleName];
            info.requestCount--;

            // Example: two callers count up to 2; the first countDownRequest leaves 1 and keeps
            // the bundle, the second reaches 0 and unloads it, unless auto unload was turned off
            // with setAutoUnloadFlag.
            if(info.requestCount <= 0 && info.isAutoUnload)
            {
                unloadBundle(bundleName, info);
            }
        }
        
        /// <summary>
        /// リクエストが存在しないバンドルをアンロードする
        /// </summary>
        public void unloadIsNotRequest(string bundleName)
        {
            // バンドルが存在しているか
            if(!holdBundleInfos.ContainsKey(bundleName)) return;
            
            var info = holdBundleInfos[bundleName];
            
            // リクエストがない場合
            if(info.requestCount <= 0)
            {
                // Unloads regardless of isAutoUnload, so a caller can release a bundle whose auto
                // unload was turned off once no requests remain.
                unloadBundle(bundleName, info);
            }
        }
        
        /// <summary>
        /// 自動的にアンロードするかどうか設定する
        /// </summary>
        public void setAutoUnloadFlag(string bundleName, bool isAutoUnload)
        {
            // バンドルが存在しているか
            if (!holdBundleInfos.ContainsKey(bundleName)) return;

            var info = holdBundleInfos[bundleName];
            info.isAutoUnload = isAutoUnload;

            // リクエストがない場合
            if (info.requestCount <= 0 && isAutoUnload)
            {
                // Turning auto unload back on for a bundle with no open requests releases it at
                // once instead of waiting for another countDownRequest; turning it off never
                // unloads.
                unloadBundle(bundleName, info);
            }
        }
        
        /// <summary>
        /// リクエスト数を取得する
        /// </summary>
        public int requestCount(string bundleName)
        {
            // -1 marks an unregistered name, distinct from a registered entry whose count is 0 or
            // below.
            if(!holdBundleInfos.ContainsKey(bundleName)) return -1;
            var info = holdBundleInfos[bundleName];
            return info.requestCount;
        }

        /// <summary>
        /// リクエスト済みかどうか取得する
        /// </summary>
        public bool isRequested(string bundleName)
        {
            // getRequestState reports Error for unknown names, so an unregistered bundle is never
            // treated as requested.
            var state = getRequestState(bundleName);
            return state == BundleInfo.RequestState.Requested;
        }
        #endregion


        #region ダウンロード進捗について

        /// <summary>
        /// バンドルの進捗をObservable.ReactivePropertyで返す
        /// </summary>
        public IObservable<float> getProgressObserver(string bundleName)
        {
            // Null for unknown names and also for registered names that have not yet been given a
            // load slot.
            if (!holdBundleInfos.ContainsKey(bundleName)) return null;
            var info = holdBundleInfos[bundleName];
            return info.progressObserver;
        }

        /// <summary>
        /// すべてのダウンロード進捗を{バンドル名, 進捗}という辞書型で返す
        /// </summary>
        public Dictionary<string, float> getAllProgress()
        {
            // Only bundles still loading are included: Requested, with a progress property, and a
            // value below 1, so finished or failed bundles drop out.
            return holdBundleInfos.Where(kv => kv.Value != null
                        && kv.Value.loadState == BundleInfo.RequestState.Requested
                        && kv.Value.progressObserver != null
                        && kv.Value.progressObserver.Value < 1f)
                        .ToDictionary(kv => kv.Key, kv => kv.Value.progressObserver.Value);
        }

        /// <summary>
        /// ダウンロード中のバンドルの平均進捗を取得する
        /// </summary>
        public float getProgressPercent()
        {
            // The count is discarded; the result is the same average getProgressSum computes.
            int dummy = 0;
            return getProgressSum(out dummy);
        }

        /// <summary>
        /// ダウンロード中のバンドルの平均進捗を取得する
        /// downloadCountはダウンロード中のバンドル数を受け取る引数
        /// </summary>
        public float getProgressSum(out int downloadCount)
        {
            // Despite the name the result is an average: with progress values 0.2 and 0.6 the sum
            // 0.8 is divided by 2, giving 0.4, and downloadCount is 2.
            var newDic =  holdBundleInfos.Where(kv => kv.Value != null
                                         && kv.Value.loadState == BundleInfo.RequestState.Requested
                                         && kv.Value.progressObserver != null
                                         && kv.Value.progressObserver.Value < 1f)
                                 .Select(kv => kv.Value.progressObserver.Value);

            var list = newDic.ToList();
            
            downloadCount = list.Count;
            // With nothing loading it returns 0 and avoids dividing by zero.
            if(downloadCount == 0) return 0;
            
            return list.Sum()/list.Count;
        }

        #endregion
        
        #region インナーメソッド
        /// <summary>
        /// バンドルを保持する
        /// </summary>
        void hold(string bundleName, AssetBundle holdBundle)
        {
        	// Indexes the dictionary directly with no key check, so the entry must already exist
        	// when a load succeeds.
        	holdBundleInfos[bundleName].bundle = holdBundle;
        }

        /// <summary>
        /// とにかく全てのバンドルをアンロードする
        /// </summary>
        public void allForceUnload()
        {
            // unloadの対象をリスト化してからアンロードする。
            holdBundleInfos.Keys.ToList().ForEach(key =>
                          {
                              // Iterates over a copy of the keys; entries stay in the dictionary
                              // and request counts are left untouched, only bundles and states are
                              // reset.
                              unloadBundle(key, holdBundleInfos[key]);
                          });
        }

        /// <summary>
        /// 指定したバンドルをアンロードする
        /// </summary>
        void forceUnload(string bundleName)
        {
            // Used by loadBundle when a Requested entry turns out to have no bundle, clearing its
            // state so a later call can load again.
            if(holdBundleInfos.ContainsKey(bundleName))
            {
                var info = holdBundleInfos[bundleName];
                unloadBundle(bundleName, info);
            }
        }
        
        /// <summary>
        /// バンドル開放
        /// </summary>
        private void unloadBundle(string bundleName, BundleInfo info)
        {
            // バンドル開放
            if(info.bundle != null)
            {
                // Unload(false) frees the bundle itself but leaves assets already loaded from it
                // alive.
                info.bundle.Unload(false);
            }
            // Clearing the bundle and resetting to NotRequest is what lets the next loadBundle
            // call start a new load instead of waiting on this entry.
            info.bundle = null;

            // 状態の初期化
            info.loadState = BundleInfo.RequestState.NotRequest;
        }

        /// <summary>
        /// 状態を取得する
        /// </summary>
        private BundleInfo.RequestState getRequestState(string bundleName)
        {
            // Unknown names report Error rather than NotRequest.
            if(!holdBundleInfos.ContainsKey(bundleName)) return BundleInfo.RequestState.Error;
            var info = holdBundleInfos[bundleName];
            return info.loadState;
        }

        /// <summary>
        /// バンドルの状態を更新する
        /// </summary>
        private void updateRequestState(string bundleName, BundleInfo.RequestState requestState)
        {
            // Does nothing for unknown names, so a loadBundle call made without a prior
            // countUpRequest records no Requested state for other callers to wait on.
            if(!holdBundleInfos.ContainsKey(bundleName)) return;
            var info = holdBundleInfos[bundleName];
            info.loadState = requestState;
        }
        #endregion

        #region Bundleをロードする処理

        /// <summary>
        /// Chosen per loadBundle call and passed to getBundleLoadObservable, where CacheOrDownload
        /// falls to the switch's default branch.
        /// </summary>
        public enum BundleLoadMode
        {
            TempOrDownload, // ファイルから読み込み、なければダウンロードして一時保管
            CacheOrDownload, // WWWのLoadFromCacheOrDownload でバンドル取得
            DownloadOnly, // ダウンロードのみ
        }
        
        /// <summary>
        /// バンドルをロードするObservableを実行する
        /// Create→Subscribeの流れは避けて基本的にはこちらを使用する
        /// </summary>
        public IObservable<AssetBundle> loadBundle(string url, string bundleName, BundleLoadMode bundleLoadMode, Hash128 hash128 = new Hash128())
        {
            // Create wraps Defer so the held-or-requested decision is made again on every
            // subscription, including each resubscription OnErrorRetry makes after a timeout.
            return Observable.Create<AssetBundle>(loadBundleObserver =>
            Observable.Defer<AssetBundle>(() => 
            
            {
                IObservable<AssetBundle> result = null;
                
                // ダウンロード済みならそれを返す
                if(isRequested(bundleName))
                {
                    // Shared by both waiting branches: emits the held bundle, or, if the entry has
                    // no bundle, clears it with forceUnload and fails with EMPTY_HOLD_BUNDLE.
                    Action<IObserver<AssetBundle>> getHoldBundleAction = observer =>
                    {
                        var bundle = getHoldBundle(bundleName);
                        if(bundle != null)
                        {
                            observer.OnNext(bundle);
                            observer.OnCompleted();
                        }
                        else
                        {
                            forceUnload(bundleName);
                            observer.OnError(
                                new BundleLoadException("ロード失敗 : ホールドされているバンドルが空でした\n"+url,
                                                           BundleLoadException.ERROR_CODE.EMPTY_HOLD_BUNDLE)
                            );
                        }
                    };
                    
                    // すでにホールドしているかどうか
                    if(isHoldBundle(bundleName))
                    {
                        // Bundle already stored: it is emitted synchronously on subscribe and
                        // there is nothing to dispose.
                        result = Observable.Create<AssetBundle>(observer =>
                        {
                            getHoldBundleAction(observer);
                            return Disposable.Empty;
                        });
                    }
                    else
                    {
                        // Another subscription is still loading this name, so this waits until it
                        // stores the bundle or sets Error; on Error the action finds no bundle and
                        // fails. After a timeout the state is NotRequest, so a waiter keeps
                        // waiting until a retried load stores the bundle.
                        result = Observable.Create<AssetBundle>(observer =>
                                                                SAUtility.waitConditionsCompleteObservable(
                                                                    () =>
                                                                    {
                                                                        return 
                                                                            isHoldBundle(bundleName)
                                                                            || getRequestState(bundleName) == BundleInfo.RequestState.Error;
                                                                    }
                                                                ).Subscribe(_ =>
                                                                {
                            getHoldBundleAction(observer);
                        }));
                    }
                }
                else
                {
                    result = Observable.Create<AssetBundle>(observer =>
                    {
                        // Marked before waiting for a slot, so calls made while this one is queued
                        // take the waiting branch instead of starting a duplicate load.
                        updateRequestState(bundleName, BundleInfo.RequestState.Requested);

                        // 同時接続数を調整しながらバンドルをロードする
                        return SAUtility.waitConditionsCompleteObservable(
                            () =>
                            {
                                // loadingCount is static and shared by all bundles; it rises when
                                // the load observable is subscribed and falls in Finally, and this
                                // predicate lets the load proceed only while it is below loadLimit
                                // (5).
                                return loadingCount < loadLimit;
                            }).Subscribe(_ => // 同時ロード数の上限に達していない時
                                         {
                            // 進捗管理
                            var progressStreamSource = new ScheduledNotifier<float>();
                            // The notifier is handed to the loader as its progress sink and the
                            // ReactiveProperty republishes its values; the same property drives
                            // the timeout below and the progress getters.
                            var progressObserver = progressStreamSource.ToReactiveProperty();

                            // ReactivePropertyをBundleInfoに渡しておく
                            if(holdBundleInfos.ContainsKey(bundleName)) holdBundleInfos[bundleName].progressObserver = progressObserver;

                            // バンドルロードの実行
                            var disposable = getBundleLoadObservable(url, bundleName, bundleLoadMode, hash128, progressStreamSource)
                                        .DoOnSubscribe(() => loadingCount++)
                                        .Finally(() => loadingCount--)
                                        .Subscribe(www =>
                                                   {
                                // A response can arrive without a bundle; that case is reported as
                                // GET_BUNDLE with the response URL.
                                var bundle = www.assetBundle;
                                if(bundle != null)
                                {
                                    // Stored before emitting so subscribers waiting on
                                    // isHoldBundle find it; the state stays Requested.
                                    hold(bundleName, bundle);

                                    progressObserver.Dispose();
                                    observer.OnNext(bundle);
                                    observer.OnCompleted();
                                }
                                else
                                {
                                    updateRequestState(bundleName, BundleInfo.RequestState.Error);

                                    observer.OnError(
                                        new BundleLoadException("ロード失敗 : このURLにAssetBundleは存在しません\n"+www.url,
                                                                   BundleLoadException.ERROR_CODE.GET_BUNDLE)
                                    );
                                }
                                // The response is disposed after the bundle is taken from it, on
                                // both the success and the missing-bundle path.
                                www.Dispose();
                            }, error => 
                                                    {
                                // Setting Error releases any waiting subscribers, which then fail
                                // with EMPTY_HOLD_BUNDLE; this error is not a timeout, so
                                // OnErrorRetry passes it on.
                                updateRequestState(bundleName, BundleInfo.RequestState.Error);
                                observer.OnError(
                                    new BundleLoadException("ロード失敗 : バンドルが取得できませんでした\n"+url,
                                                               BundleLoadException.ERROR_CODE.GET_BUNDLE)
                                );
                            });

                            // 数秒の間全く進捗が更新されてない場合はすべて破棄してタイムアウトとする
                            progressObserver.Timeout(TimeSpan.FromSeconds(5)).Subscribe(newValue => { }, ex =>
                            {
                                // Runs when the property publishes no value for five seconds: the
                                // load subscription is disposed and the state returns to
                                // NotRequest, so the resubscription made by OnErrorRetry starts a
                                // new load.
                                disposable.Dispose();
                                progressObserver.Dispose();
                                updateRequestState(bundleName, BundleInfo.RequestState.NotRequest);
                                observer.OnError(
                                    new TimeoutException("ロード失敗 : タイムアウトが発生しました。" + url, ex)
                                );
                            });

                        });
                    });
                }
                return result;
            })
                .OnErrorRetry((System.TimeoutException ex) =>
                {
                    // Errors of type System.TimeoutException are logged and retried after a
                    // five-second delay by resubscribing to the Defer; other errors go straight to
                    // the outer observer.
                    SADebug.LogException(ex);
                }, TimeSpan.FromSeconds(5))
                                // ロードしたバンドルをここで出力
                                .Subscribe(bundle =>
                                           {
                                               loadBundleObserver.OnNext(bundle);
                                               loadBundleObserver.OnCompleted();
                                           }, ex =>
                                           {
                                               loadBundleObserver.OnError(ex);
                                           }));
        }

        /// <summary>
        /// ダウンロードモードによって、バンドルのロード方法を変更する
        /// </summary>
        IObservable<WWW> getBundleLoadObservable(
            string url, string bundleName,  BundleLoadMode bundleLoadMode, Hash128 hash128, IProgress<float> progress)
        {
            // Each case returns a WWW observable that reports progress into the given sink;
            // loadBundle subscribes to it once a slot is free.
            switch (bundleLoadMode)
            {
                // キャッシュ機能を使用せずにダウンロードのみ
                case BundleLoadMode.DownloadOnly:
                    // No cache or temporary file is used, so every load in this mode downloads
                    // again.
                    return UniRx.ObservableWWW.GetWWW(url, null, progress);
                
                // 一時フォルダから読み込みはじめ、見つからなければ
                // ダウンロードして読み込む(ダウンロード時は専用の一時ファイルがつくられる)
                case BundleLoadMode.TempOrDownload:

                    // 一時フォルダフルパス
                    var tempBundlePath =
                        SAUtility.chain(new StringBuilder(), builder =>
                                        {
                            // The path is temporaryCachePath/hash/bundleName, so a different hash
                            // looks in a different folder and does not pick up a file stored for
                            // another hash.
                            builder.Append(Application.temporaryCachePath);
                            builder.Append("/");
                            builder.Append(hash128);
                            builder.Append("/");
                            builder.Append(bundleName);
                        }).ToString();
                
                    // ファイルがあるかを判定
                    if(!File.Exists(tempBundlePath))
                    {
                        // ファイルが存在しないのでダウンロードして保存
                        return SAUtility.copyByteDataAsObservable(url, tempBundlePath, null, progress);
                    }
                    // 一時ファイルからAssetBundleを取得
                    return Observable.Create<WWW>(observer =>
                                                  {
                        // The existing file is read through WWW with the local URL scheme prefix,
                        // reporting into the same progress sink.
                        return ObservableWWW.GetWWW(SAUtility.LocalURLScheme + tempBundlePath, null, progress)
                            .Subscribe(www =>
                                       {
                            // 一時ファイルの中身が空だったら再取得
                            if(www.bytes.Length > 0)
                            {
                                observer.OnNext(www);
                                observer.OnCompleted();
                            }
                            else
                            {
                                // 不要である一時ファイルの削除
                                File.Delete(tempBundlePath);

                                // The empty file is deleted first, so a later loadBundle call
                                // finds no file and downloads it again; this error is not a
                                // timeout and is not retried automatically.
                                observer.OnError(
                                    new BundleLoadException("ロード失敗 : 0バイトのファイルです。",
                                                               BundleLoadException.ERROR_CODE.BUNDLE_TEMP_COPY)
                                );


                            }
                        }, ex =>
                                       {
                            // Read failures wrap the original exception as GET_TEMP_BUNDLE, and
                            // the file is kept.
                            observer.OnError(
                                new BundleLoadException("ロード失敗 : Tempファイルの取得に失敗しました。", ex,
                                                           BundleLoadException.ERROR_CODE.GET_TEMP_BUNDLE)
                            );
                        });

                    });

                // WWWのLoadFromCacheOrDownload でバンドルを取得する
                default:
                    // Unity's cache, keyed by the URL and hash128, decides whether a download is
                    // needed.
                    return ObservableWWW.LoadFromCacheOrDownloadWWW(url, hash128, progress);
            }
        }

        #endregion
        
        #region Exception

        public class BundleLoadException:SASystemException
        {
            /// <summary>
            /// new hides a member of the same name on SASystemException; each code is cast to int
            /// and passed to the base constructor.
            /// </summary>
            new public enum ERROR_CODE
            {
                /// <summary>
                /// Codes 12001 to 12004 mark the failure points in this loader: empty held bundle,
                /// failed or bundle-less response, empty temporary file, and failed temporary file
                /// read.
                /// </summary>
                EMPTY_HOLD_BUNDLE = 12001,
                GET_BUNDLE = 12002,
                BUNDLE_TEMP_COPY = 12003,
                GET_TEMP_BUNDLE = 12004
            }

            public BundleLoadException(ERROR_CODE errorCode)
                :base((int)errorCode)
            {}

            public BundleLoadException(string message, ERROR_CODE errorCode)
                :base(message, (int)errorCode)
            {}


            public BundleLoadException(string message, Exception inner, ERROR_CODE errorCode)
                :base(message, inner, (int)errorCode)
            {}

        }

        #endregion
    }
}
