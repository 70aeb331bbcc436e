/*
 * Resolves resource IDs to assets that come either from Unity's Resources folder or from
 * downloaded asset bundles, and hands them back as UniRx observables or through callbacks.
 * LoadSettingManifestAsObservable has to run first. It fills the shared manifest list, which later
 * loads search by a bundle's parent ID to build download URLs and look up version hashes; when no
 * entry matches, a load falls back to Resources. Each resource load waits for system init, checks
 * the in-memory cache, then loads the bundle dependency chain in order and reads the asset from
 * the last bundle. Around each bundle load, the bundle loader's request count is raised and later
 * lowered. Static wrappers parse the resource ID and route the request to a generic, NGUI atlas,
 * Unity sprite atlas or texture path, and can also assign the result to NGUI widgets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.U2D;
using UniRx;
using WeldaNex.InternalSystem;

namespace WeldaNex
{
    /// <summary>
    /// ダウンロード機能ありのリソースマネージャです。
    /// </summary>
    public sealed partial class SAResourceManager : SAManagerBase<SAResourceManager>
    {
        #region private

        //非キャッシュ削除リソース管理用
        private List<string> _eternalyCacheName = new List<string>();

        //キャッシュ済リソース管理用
        private Dictionary<string, UnityEngine.Object> _resourceCache = new Dictionary<string, UnityEngine.Object>();

        //マニフェスト情報 ファイル名/アセットバンドルマニフェスト
        private List<ManifestInfo> _manifestInfoList = new List<ManifestInfo>();

        #endregion

        #region public

        /// <summary>
        /// Registers a resource ID whose asset is copied into the cache after each successful load,
        /// in the Do step of LoadResourceObservableCore. An ID already in the list is not added
        /// again, so each ID appears once. The cache itself is keyed by resource name, not by this
        /// ID.
        /// </summary>
        public void SetEternalyCacheResID(string resID)
        {
            if (_eternalyCacheName.Contains(resID) == false)
            {
                _eternalyCacheName.Add(resID);
            }
        }

        /// <summary>
        /// アセットが読み込み済みであれば返します
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        public T GetCacheResource<T>(string resourceName) where T : UnityEngine.Object
        {
            // Returns null both when the name is absent and when the stored object is not a T,
            // because the as cast yields null on a type mismatch.
            if (_resourceCache.ContainsKey(resourceName))
            {
                return _resourceCache[resourceName] as T;
            }
            return null;
        }

        /// <summary>
        /// キャッシュへの追加
        /// </summary>
        /// <param name="resourceName"></param>
        /// <param name="resource"></param>
        public void SetCache(string resourceName, UnityEngine.Object resource)
        {
            // The first entry wins. A second call with the same name leaves the earlier object in
            // place, so call DeleteCache first to replace an entry.
            if (_resourceCache.ContainsKey(resourceName) == false)
            {
                _resourceCache.Add(resourceName, resource);
            }            
        }

        /// <summary>
        /// キャッシュ内にプリロード済みのAssetがあるか調べます
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        public bool IsCached(string resourceName)
        {
            // An entry stored as null, or a Unity object that has since been destroyed (Unity's
            // overloaded != treats it as null), counts as not cached, so the load path fetches it
            // again.
            return (_resourceCache.ContainsKey(resourceName) && _resourceCache[resourceName] != null);
        }

        /// <summary>
        /// キャッシュからプリロード済みのAssetを削除します
        /// </summary>
        /// <param name="resourceName"></param>
        public void DeleteCache(string resourceName)
        {
            // Dictionary.Remove returns false for an absent key, so deleting a name that was never
            // cached does nothing.
            _resourceCache.Remove(resourceName);
        }

        /// <summary>
        /// キャッシュ内に保持されているアセットをすべて削除します
        /// </summary>
        public void CacheClear()
        {
            // Empties the object cache only. The eternal-cache ID list is kept, so those IDs are
            // cached again on their next successful load.
            _resourceCache.Clear();
        }

        /// <summary>
        /// MainBundle用プロジェクトシグネチャ
        /// </summary>
        public string MainProjBundleSigneture { get; private set; }
        /// <summary>
        /// ResBundle用プロジェクトシグネチャ
        /// </summary>
        public string ResProjBundleSigneture { get; private set; }

        /// <summary>
        /// Platform folder segment, built lazily. It is appended after every base URL and before
        /// the manifest or bundle name.
        /// </summary>
        private string targetPlatform;
        /// <summary>
        /// アセットバンドル取得先疎通プラットフォーム
        /// </summary>
        private string TargetPlatform
        {
            get
            {
                // Built on first access and reused afterwards. The builder always produces
                // "Android/", whatever platform the code is running on.
                if (string.IsNullOrEmpty(targetPlatform))
                {
                    targetPlatform = new System.Text.StringBuilder().chain(builder =>
                    {
                        builder.Append("Android");
                        builder.Append("/");
                    }).ToString();
                }

                return targetPlatform;
            }
        }





        /// <summary>
        /// マニフェスト情報を非同期に取得
        /// </summary>
        /// <param name="mainProjBundleSigneture"></param>
        /// <param name="resProjBundleSigneture"></param>
        /// <returns></returns>
        public IObservable<AssetBundleManifest[]> LoadSettingManifestAsObservable(string mainProjBundleSigneture, string resProjBundleSigneture)
        {
            // Observable.Create defers the work until subscription. The signatures and manifest
            // list are therefore replaced only when someone subscribes, and each subscription
            // rebuilds the list from scratch.
            return Observable.Create<AssetBundleManifest[]>(observer =>
            {
                //各プロジェクトシグネチャ登録
                this.MainProjBundleSigneture = mainProjBundleSigneture;
                this.ResProjBundleSigneture = resProjBundleSigneture;

                // Clearing first keeps repeated calls from stacking duplicate entries. Manifests
                // loaded earlier are dropped until this load delivers new ones.
                this._manifestInfoList.Clear();

                //アセットバンドル読込指定ならメインマニフェストロード
                if (SAGameSettings.Instance.enableAssetBundle && !string.IsNullOrEmpty(SAResourceBuildSettings.Instance.MainBundleHeaderName))
                {
                    // The main manifest is registered only when asset bundles are enabled in game
                    // settings and a main header name is configured. Its base URL is the current
                    // main project bundle URL, then the main signature, then a slash.
                    this._manifestInfoList.Add(new ManifestInfo(SAResourceBuildSettings.Instance.MainBundleID
                                                                , SAResourceBuildSettings.Instance.MainBundleHeaderName
                                                                , SAGameSettings.Instance.GetCurrentMainProjectAssetBundleURL() + this.MainProjBundleSigneture + "/"
                                                                , false));
                }

                // The sub manifest depends only on its header name being set, not on the
                // enableAssetBundle flag. So it can be registered even when main bundles are
                // disabled.
                if (!string.IsNullOrEmpty(SAResourceBuildSettings.Instance.SubBundleHeaderName))
                {
                    this._manifestInfoList.Add(new ManifestInfo(SAResourceBuildSettings.Instance.SubBundleID
                                                                , SAResourceBuildSettings.Instance.SubBundleHeaderName
                                                                , SAGameSettings.Instance.GetCurrentResourceProjectAssetBundleURL() + this.ResProjBundleSigneture + "/"
                                                                , true));
                }

                // Entries whose ID is zero or less are skipped. Concat loads the rest one at a
                // time in list order, Do stores each manifest back into its ManifestInfo, and
                // ToArray emits every manifest as one array once the last load completes. For
                // example, main ID 1 and sub ID 2 yield a two-element array in main, sub order. An
                // error in any load ends the whole stream with that error.
                return this._manifestInfoList
                    .ToObservable()
                    .Where(manifestInfo => manifestInfo.ManifestID > 0)
                    .Select(manifestInfo => this.LoadManifestObservable(manifestInfo)
                                        .Do(manifest => manifestInfo.Manifest = manifest))
                                   .Concat()
                                   .ToArray()
                                   .Subscribe(observer.OnNext, observer.OnError, observer.OnCompleted);

            });
        }

        /// <summary>
        /// アセットバンドル依存解決用のマニフェストを非同期でロードするのみ
        /// </summary>
        /// <param name="manifestInfo"></param>
        private IObservable<AssetBundleManifest> LoadManifestObservable(ManifestInfo manifestInfo)
        {
            // Loads one manifest bundle and emits the AssetBundleManifest it holds. Nothing starts
            // until subscription.
            return Observable.Create<AssetBundleManifest>(observer =>
            {
                // The loader request count for the manifest name is raised before the load. Both
                // the success handler and the error handler lower it again.
                SAAssetBundleLoader.Instance.countUpRequest(manifestInfo.ManifestName);

                // The bundle info is built directly from the manifest name in DownloadOnly mode
                // instead of being parsed from the bundle data table.
                var bundleHeaderFile = this.CreateManifestBundleInfo(manifestInfo.ManifestName);

                // The URL is BaseURL, then the platform segment, then the manifest name, e.g.
                // "<base>Android/<name>". A default Hash128 is passed because no manifest is
                // available yet to look up this bundle's hash.
                return SAAssetBundleLoader.Instance.loadBundle(new StringBuilder().Append(manifestInfo.BaseURL).Append(this.TargetPlatform).Append(bundleHeaderFile._bundleName).ToString(), bundleHeaderFile._bundleName, bundleHeaderFile._loadMode, default(Hash128))
                                           .Subscribe(bundle =>
                                                      {
                                                          // Unity stores a bundle manifest inside the manifest
                                                          // bundle under the fixed asset name
                                                          // "AssetBundleManifest".
                                                          var manifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");

                                                          if (manifest != null)
                                                          {
                                                              SADebug.Log(new StringBuilder().Append("マニフェストの取得に成功:")
                                                                                             .Append("\n")
                                                                                             .Append("URL=")
                                                                                             .Append(manifestInfo.BaseURL)
                                                                                             .Append(this.TargetPlatform)
                                                                                             .Append("\n")
                                                                                             .Append("filename=").Append(bundleHeaderFile._bundleName).ToString());
                                                              observer.OnNext(manifest);
                                                              observer.OnCompleted();
                                                          }
                                                          else
                                                          {
                                                              // A bundle that downloads but holds no manifest is
                                                              // reported as GET_MANIFEST, as opposed to
                                                              // GET_MANIFEST_BUNDLE for a failed download.
                                                              observer.OnError(new AssetLoadException("バンドルからマニフェストが取得できませんでした", AssetLoadException.ERROR_CODE.GET_MANIFEST));
                                                          }

                                                          // The count is lowered after the observer has been
                                                          // notified, whether the manifest was found or not.
                                                          SAAssetBundleLoader.Instance.countDownRequest(manifestInfo.ManifestName);
                                                      },
                                                          error =>
                                                          {
                                                              SADebug.LogError(new StringBuilder().Append("マニフェストの取得に失敗:")
                                                                                                  .Append("\n")
                                                                                                  .Append("URL=")
                                                                                                  .Append(manifestInfo.BaseURL)
                                                                                                  .Append(this.TargetPlatform)
                                                                                                  .Append("\n")
                                                                                                  .Append("filename=").Append(bundleHeaderFile._bundleName).ToString());
                                                              // The loader's error is kept as the inner exception,
                                                              // wrapped with GET_MANIFEST_BUNDLE.
                                                              observer.OnError(new AssetLoadException("マニフェストバンドルの取得に失敗しました", error, AssetLoadException.ERROR_CODE.GET_MANIFEST_BUNDLE));
                                                              SAAssetBundleLoader.Instance.countDownRequest(manifestInfo.ManifestName);

                                                          });
            });
        }

        /// <summary>
        /// アセットバンドル情報を直接作成
        /// </summary>
        /// <param name="manifestName"></param>
        /// <returns></returns>
        private SAParsedInfo_BundleInfo CreateManifestBundleInfo(string manifestName)
        {
            // Fills a fresh info through chain: the manifest name as bundle name, parent bundle 0,
            // DownloadOnly load mode and no preload.
            return new SAParsedInfo_BundleInfo().chain(info =>
            {
                info._bundleName = manifestName;
                info._parentBundle = 0;
                info._loadMode = SAAssetBundleLoader.BundleLoadMode.DownloadOnly;
                info._isPreLoad = false;
            });
        }

        /// <summary>
        /// バンドルデータ取得用のバンドル情報を編クラスを作成
        /// </summary>
        /// <param name="bundleName">ファイル名</param>
        public SAParsedInfo_BundleInfo GetBundleInfo(string bundleName)
        {
            // Looks up the bundle row by name with index 0. A missing row is logged but null is
            // still returned, and callers receive that null.
            SAParsedInfo_BundleInfo info = SADataParser_BundleInfo.Instance.Parse(bundleName, 0);
            if (info == null)
            {
                Debug.LogError(string.Format("{0}の情報がありません", bundleName));
            }
            return info;
        }




        /// <summary>
        /// リソース取得用のバンドルを、ロード状態を管理するリストに登録し、バンドルロードを開始。<br />
        /// おおもとのマネージャのマニフェスト情報を適用します。<br />
        /// （ＤＢやマニフェストから名前や親情報を取得した後に実行すること）
        /// </summary>
        /// <param name="bundleInfo">バンドルの登録情報</param>
        /// <param name="manifestInfo"></param>
        /// <returns></returns>
        private IObservable<AssetBundle> LoadBundleObservable(SAParsedInfo_BundleInfo bundleInfo, ManifestInfo manifestInfo)
        {
            // These null checks only write to the log. Execution carries on to the count and load
            // below.
            if (manifestInfo == null)
            {
                Debug.LogError("マニフェストがnull");
            }

            if (bundleInfo == null)
            {
                Debug.LogError("バンドル情報がnull");
            }

            // The loader count for this bundle is raised here, before loadBundle runs. This method
            // never lowers it.
            SAAssetBundleLoader.Instance.countUpRequest(bundleInfo._bundleName);


            // The URL is BaseURL, platform segment, manifest name, a slash, then the bundle name,
            // e.g. "<base>Android/<manifest>/<bundle>". The manifest must already be loaded,
            // because its hash for this bundle name is passed to the loader.
            return SAAssetBundleLoader.Instance.loadBundle(new StringBuilder().Append(manifestInfo.BaseURL)
                                                                   .Append(this.TargetPlatform)
                                                                   .Append(manifestInfo.ManifestName)
                                                                   .Append("/")
                                                                   .Append(bundleInfo._bundleName)
                                                                   .ToString(), bundleInfo._bundleName, bundleInfo._loadMode, manifestInfo.Manifest.GetAssetBundleHash(bundleInfo._bundleName));
        }



        /// <summary>
        /// バンドルに対してバンドル親解決をし<br />
        /// 特定の順に依存解決のためにバンドルロードを開始
        /// </summary>
        /// <param name="bundleInfo"></param>
        /// <param name="manifestInfo"></param>
        /// <returns></returns>
        private IObservable<AssetBundle> LoadAllDependenciesBundleObservable(SAParsedInfo_BundleInfo bundleInfo, ManifestInfo manifestInfo)
        {
            // Deferred until subscription, so the dependency lookup runs for each subscriber.
            return Observable.Create<AssetBundle>(observer =>
            {
                // Each dependency name from the manifest becomes a bundle load, and Concat runs
                // them one after another in emitted order. DefaultIfEmpty emits a default (null)
                // bundle when there are no names, and LastOrDefault forwards only the final
                // bundle. With names A, B, C, for example, all three load in order and the
                // subscriber receives C. Any failure is wrapped as GET_BUNDLE.
                return manifestInfo.Manifest.GetAllParentDependenciesAsObservable(bundleInfo._bundleName)
                                            .Select(dependenceBundleName => this.LoadBundleObservable(this.GetBundleInfo(dependenceBundleName), manifestInfo))
                                            .Concat()
                                            .DefaultIfEmpty()
                                            .LastOrDefault()
                                            .Subscribe(observer.OnNext, error => observer.OnError(new AssetLoadException("バンドルの取得に失敗しました", error, AssetLoadException.ERROR_CODE.GET_BUNDLE)), observer.OnCompleted);

            });
        }






        /// <summary>
        /// 目的のリソースをロードします<br />
        /// Resources内に存在するリソースはResourcesからロードします<br />
        /// アセットバンドル内に存在する場合はアセットバンドルからロードします<br />
        /// T は使用するクラスを指定してください (UnityEngine.Texture2DやUnityEngine.Objectなど)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="resInfo"></param>
        /// <param name="isAsync">非同期ロードするか</param>
        /// <param name="t">読み込むリソースの型</param>
        /// <returns></returns>
        private IObservable<T> LoadResourceObservableCore<T>(SAParsedInfo_ResIDInfo resInfo, bool isAsync, Type t = null) where T : UnityEngine.Object
        {
            // Nothing is parsed or loaded until SASystemManager.IsInit holds. The rest runs inside
            // SelectMany once that wait emits.
            return SAUtility.waitConditionsCompleteObservable(() => SASystemManager.IsInit)
                .SelectMany(_ =>
                {
                    //対象のアセットバンドル情報を探す
                    var bundleInfo = string.IsNullOrEmpty(resInfo._bundleName) ? null : SADataParser_BundleInfo.Instance.Parse("BUNDLE_ID", resInfo._bundleName, 0);
                    // Stays null when the resource has no bundle name, the bundle row is missing,
                    // or no manifest's ID equals the bundle's parent ID. Any of these sends the
                    // load to Resources below.
                    var manifestInfo = default(ManifestInfo);

                    //アセットバンドルのある管理マニフェストを検索
                    if (bundleInfo != null)
                    {
                        // Scans every manifest without breaking, so if two share the parent ID the
                        // last one in the list is used.
                        foreach (var info in this._manifestInfoList)
                        {
                            if (info.ManifestID == bundleInfo._parentBundle)
                            {
                                manifestInfo = info;
                            }
                        }
                    }
                    
                    // Shared completion step. A non-null result is emitted and completed, while
                    // null becomes a GET_RESOURCE error carrying the resource ID. A failed load or
                    // a cast mismatch therefore surfaces as an error, not as a null value.
                    System.Action<IObserver<T>, T> callResult = (observer, result) =>
                    {
                        if (result != null)
                        {
                            observer.OnNext(result);
                            observer.OnCompleted();
                        }
                        else
                        {
                            observer.OnError(new AssetLoadException("リソースのロードに失敗しました : " + resInfo._resId, AssetLoadException.ERROR_CODE.GET_RESOURCE));
                        }
                    };


                    // The inner Create runs per subscription, so the cache check happens at
                    // subscribe time and sees entries added by earlier loads.
                    return Observable.Create<T>(observer =>
                    {
                        // A cache hit is looked up by resource name and answered at once, with no
                        // bundle traffic. A cached object that is not a T becomes null here and so
                        // ends in GET_RESOURCE.
                        if (this.IsCached(resInfo._resourceName))
                        {
                            callResult(observer, this.GetCacheResource<T>(resInfo._resourceName));

                            return Disposable.Empty;
                        }

                        //アセットバンドル未使用 or バンドル情報・管理マニフェストが見つからないならResource内から取得
                        if (string.IsNullOrEmpty(resInfo._bundleName) || manifestInfo == null)
                        {
                            // The async path issues Resources.LoadAsync and waits for isDone
                            // before reporting. The sync path loads and reports before returning.
                            if (isAsync)
                            {
                                // Resources loads use _resourcePath, while bundle loads further
                                // down use _resourceName.
                                var resourceLoadRequest = Resources.LoadAsync<T>(resInfo._resourcePath);
                                return SAUtility.waitConditionsCompleteObservable(() => resourceLoadRequest.isDone)
                                    .Subscribe(__ => callResult(observer, resourceLoadRequest.asset as T));
                            }
                            else
                            {
                                callResult(observer, Resources.Load<T>(resInfo._resourcePath));
                                return Disposable.Empty;
                            }
                        }

                        //アセットバンドルから取得
                        return this.LoadAllDependenciesBundleObservable(bundleInfo, manifestInfo)
                            .Subscribe(bundle =>
                            {
                                // The asset is read by _resourceName from the last bundle that the
                                // dependency chain delivered.
                                if (isAsync)
                                {
                                    var resourceLoadRequest = bundle.LoadAssetAsync<T>(resInfo._resourceName);

                                    SAUtility.waitConditionsCompleteObservable(() => resourceLoadRequest.isDone)
                                        .Subscribe(__ =>
                                        {
                                            callResult(observer, resourceLoadRequest.asset as T);
                                            // The count for the target bundle is lowered only
                                            // after the result has been delivered. The raise for
                                            // that same bundle name happened in
                                            // LoadBundleObservable.
                                            SAAssetBundleLoader.Instance.countDownRequest(bundleInfo._bundleName);
                                        });
                                }
                                else
                                {
                                    // Synchronous read from the already loaded bundle. The count
                                    // is then lowered, just as in the async branch.
                                    callResult(observer, bundle.LoadAsset<T>(resInfo._resourceName));
                                    SAAssetBundleLoader.Instance.countDownRequest(bundleInfo._bundleName);
                                }
                            },
                            error =>
                            {
                                // Dependency chain failures are reported as GET_BUNDLE_RESOURCE,
                                // wrapping the inner error, and the target bundle's count is
                                // lowered as well.
                                observer.OnError(new AssetLoadException("バンドルからのロードに失敗しました", error, AssetLoadException.ERROR_CODE.GET_BUNDLE_RESOURCE));
                                SAAssetBundleLoader.Instance.countDownRequest(bundleInfo._bundleName);
                            });

                    }).Do(resource =>
                                {
                                    // Only IDs registered through SetEternalyCacheResID are
                                    // cached, under the resource name, so later loads of that name
                                    // return at the cache check. Results that came from the cache
                                    // pass through here too, and SetCache then leaves the existing
                                    // entry unchanged.
                                    if (this._eternalyCacheName.Contains(resInfo._resId))
                                    {
                                        this.SetCache(resInfo._resourceName, resource);
                                    }
                                });

                });
        }

        /// <summary>
        /// LoadResourceObservableにコールバック引数を加えたものです
        /// </summary>
        /// <param name="resInfo"></param>
        /// <param name="type"></param>
        /// <param name="callback"></param>
        private static void LoadResourceObservableToCallback(SAParsedInfo_ResIDInfo resInfo, Type type, getObjectDetailCallback callback)
        {
            // The subject relays the single loaded object to the type check and the callback.
            var gettingSubject = new Subject<UnityEngine.Object>();

            gettingSubject.Subscribe(result =>
            {
                // The result's runtime type is checked against the requested type. On a mismatch
                // both types are logged and the callback is not called.
                var resultType = result.GetType();

                if (type.IsAssignableFrom(resultType))
                {
                    callback(resInfo._resId, result, resInfo);
                }
                else
                {
                    SADebug.LogError("指定されたタイプが間違っています"
                                    + "\n"
                                    + "指定 : " + type
                                    + "\n"
                                    + "取得 : " + resultType);
                }
            }, ex =>
            {
                // Load errors are only logged with the resource ID, and the callback is never
                // invoked on failure.
                SADebug.LogError("リソースのロードに失敗しました"
                                + "\n"
                                + "ResID : " + resInfo._resId
                                + "\n"
                                + ex);
            });


            IObservable<UnityEngine.Object> loadStream = null;

            // Texture, Texture2D and Sprite get typed loads so that Resources and bundle lookups
            // ask for those exact types. Every other type loads as UnityEngine.Object and is
            // filtered later by the type check.
            if (type == typeof(Texture))
            {
                loadStream = Instance.LoadResourceObservableCore<Texture>(resInfo, false).Select(sprite => sprite as UnityEngine.Object);
            }
            else if (type == typeof(Texture2D))
            {
                loadStream = Instance.LoadResourceObservableCore<Texture2D>(resInfo, false).Select(sprite => sprite as UnityEngine.Object);
            }
            else if (type == typeof(Sprite))
            {
                loadStream = Instance.LoadResourceObservableCore<Sprite>(resInfo, false).Select(sprite => sprite as UnityEngine.Object);
            }
            else
            {
                loadStream = Instance.LoadResourceObservableCore<UnityEngine.Object>(resInfo, false, type);
            }

            // Multicast into the subject and Connect subscribe at once. Every branch uses isAsync
            // false, so for Resources or cached entries the callback may already have run when
            // this returns.
            loadStream.Multicast(gettingSubject).Connect();
        }

        private static IObservable<Texture> SetTextureCore(SAParsedInfo_ResIDInfo resInfo, UITexture uiTexture, bool updateDimension)
        {
            // Loads the texture synchronously, assigns it as the widget's mainTexture, optionally
            // resizes it, then emits the texture and completes.
            return Observable.Create<Texture>(observer =>
            {
                return Instance.LoadResourceObservableCore<Texture>(resInfo, false).Subscribe(texture =>
                                                        {
                                                            uiTexture.mainTexture = texture;

                                                            if (updateDimension)
                                                            {
                                                                // The enabled flag is saved before MakePixelPerfect
                                                                // and written back after it, so the resize does not
                                                                // leave the flag changed.
                                                                var enable = uiTexture.enabled;
                                                                uiTexture.MakePixelPerfect();
                                                                uiTexture.enabled = enable;
                                                            }

                                                            // The widget is switched on whenever a texture
                                                            // arrives, whatever its earlier state.
                                                            uiTexture.enabled = true;

                                                            observer.OnNext(texture);
                                                            observer.OnCompleted();
                                                        });
            });
        }

        private static IObservable<SpritePair> LoadSpritePairCore(SAParsedInfo_ResIDInfo resInfo, bool isAsync)
        {
            // The atlas ID is "RES_ID_" plus the pack name, and makeLoadInfo uppercases it. Pack
            // "common", for example, becomes "RES_ID_COMMON". This parse happens as soon as the
            // method is called, before any subscription.
            var atlasResInfo = makeLoadInfo("RES_ID_" + resInfo._packName);

            return Observable.Create<SpritePair>(observer =>
            {
                // Only NGUIAtlas pack types are handled. The atlas prefab is loaded as a
                // GameObject, and its UIAtlas component is paired with the sprite's resource name.
                if (resInfo._packType == SAParsedInfo_ResIDInfo.PackType.NGUIAtlas)
                {
                    return Instance.LoadResourceObservableCore<GameObject>(atlasResInfo, isAsync).Subscribe(resultObject =>
                    {
                        var atlas = resultObject.GetComponent<UIAtlas>();

                        if (atlas != null)
                        {
                            var spritePair = new SpritePair(atlas, resInfo._resourceName);
                            observer.OnNext(spritePair);
                            observer.OnCompleted();
                        }
                        else
                        {
                            // A prefab without a UIAtlas component is reported as GET_ATLAS.
                            observer.OnError(new AssetLoadException("Atlasの取得に失敗しました\nResID : " + resInfo._resId, AssetLoadException.ERROR_CODE.GET_ATLAS));
                        }
                    });
                }
                else
                {
                    observer.OnError(new AssetLoadException("パックタイプが一致しません\nResID : " + resInfo._resId, AssetLoadException.ERROR_CODE.MISMATCH_PACK_TYPE));
                }
                // Reached only in the mismatch branch, after the error has already been signalled.
                return Disposable.Empty;
            });
        }

        private static IObservable<UIAtlas> SetSpiteCore(SAParsedInfo_ResIDInfo resInfo, UISprite uiSprite, bool updateDimension)
        {
            // Loads the atlas pair synchronously, lets SpritePair apply itself to the widget, runs
            // the same enabled-preserving pixel-perfect step, then emits the atlas.
            return Observable.Create<UIAtlas>(observer =>
            {
                return LoadSpritePairCore(resInfo, false).Subscribe(spritePair =>
                    {
                        spritePair.SetSprite(uiSprite);

                        if (updateDimension)
                        {
                            var enable = uiSprite.enabled;
                            uiSprite.MakePixelPerfect();
                            uiSprite.enabled = enable;
                        }

                        uiSprite.enabled = true;

                        observer.OnNext(spritePair.Atlas);
                        observer.OnCompleted();
                    });
            });
        }




        /// <summary>
        /// Sprites packed in a Unity SpriteAtlas are fetched from that atlas by name. Unpacked
        /// sprites load directly as Sprite.
        /// </summary>
        private IObservable<Sprite> LoadUnitySpriteObservableCore(SAParsedInfo_ResIDInfo spriteResInfo, bool isAsync)
        {
            return Observable.Create<Sprite>(observer =>
            {
                if (!string.IsNullOrEmpty(spriteResInfo._packName))
                {
                    if (spriteResInfo._packType == SAParsedInfo_ResIDInfo.PackType.MultipleSpriteAtlas)
                    {
                        // The atlas ID is "RES_ID_" plus the pack name, loaded as a SpriteAtlas
                        // through the common path, which uses the cache, Resources or bundles.
                        return this.LoadResourceObservableCore<SpriteAtlas>(makeLoadInfo("RES_ID_" + spriteResInfo._packName), isAsync).Subscribe(atlas =>
                        {
                            var targetSprite = atlas.GetSprite(spriteResInfo._resourceName);

                            // An atlas that has no sprite of that name is reported as
                            // GET_ATLAS_UNITY_SPRITE. A failure to load the atlas itself is
                            // reported as GET_ATLAS.
                            if (targetSprite == null)
                            {
                                observer.OnError(new AssetLoadException("アトラスからのSpriteのロードに失敗しました\nResID : " + spriteResInfo._resId, AssetLoadException.ERROR_CODE.GET_ATLAS_UNITY_SPRITE));
                            }
                            else
                            {
                                observer.OnNext(targetSprite);
                                observer.OnCompleted();
                            }
                        }, error =>
                        {
                            observer.OnError(new AssetLoadException("アトラスのロードに失敗しました\nResID : " + spriteResInfo._resId, error, AssetLoadException.ERROR_CODE.GET_ATLAS));
                        });
                    }

                    // Reached only when a pack name exists but the pack type is not
                    // MultipleSpriteAtlas, for example an NGUI atlas entry.
                    observer.OnError(new AssetLoadException("パックタイプが一致しません\nResID : " + spriteResInfo._resId, AssetLoadException.ERROR_CODE.MISMATCH_PACK_TYPE));
                    return Disposable.Empty;
                }

                // With no pack name, the sprite itself is the resource. Failures are wrapped as
                // GET_NONPACK_UNITY_SPRITE.
                return this.LoadResourceObservableCore<Sprite>(spriteResInfo, isAsync).Subscribe(sprite =>
                {
                    observer.OnNext(sprite);
                    observer.OnCompleted();
                }, error =>
                {
                    observer.OnError(new AssetLoadException("Spriteのロードに失敗しました\nResID : " + spriteResInfo._resId, error, AssetLoadException.ERROR_CODE.GET_NONPACK_UNITY_SPRITE));
                });
            });
        }
        #endregion

        #region static


        /// <summary>
        /// ファイル名からResID文字列を整形して返す
        /// </summary>
        /// <param name="resName"></param>
        /// <returns></returns>
        public static string GetResIDAtResName(string resName)
        {
            // Drops the directory part but keeps the extension before uppercasing. For example,
            // "Textures/icon_a.png" becomes "RES_ID_ICON_A.PNG".
            resName = Path.GetFileName(resName);
            return "RES_ID_" + resName.ToUpper();
        }

        /// <summary>
        /// 特定の情報情報を引いてくる<br />
        /// 見つからない場合はエラーログを出してnullを返します
        /// </summary>
        /// <param name="resID"></param>
        public static SAParsedInfo_ResIDInfo makeLoadInfo(string resID)
        {
            try
            {
                // The ID is uppercased before lookup, so "res_id_foo" and "RES_ID_FOO" resolve the
                // same. A null ID throws at ToUpper, is caught, logged, and yields null.
                return SADataParser_ResIDInfo.Instance.Parse(resID.ToUpper(), 0);
            }
            catch
            {
                Debug.LogError("ResourceIDにありません RES_ID = " + resID);
                return null;
            }
        }

        /// <summary>
        /// resIDが存在するか
        /// </summary>
        /// <param name="resID"></param>
        public static bool HasResourceID(string resID)
        {
            try
            {
                // Any exception, including one from a null ID, counts as false, and so does a null
                // parse result.
                var resInfo = SADataParser_ResIDInfo.Instance.Parse(resID.ToUpper(), 0);
                return resInfo != null;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 指定したリソースをロードする（キャストは自前でしてな）<br />
        /// リソースの置き場所は解決するので、いちいちResourcesフォルダかどうかは気にしなくていい
        /// （ＤＢにresIDが登録されてないとエラー）
        /// </summary>
        /// <typeparam name="T">UnityEngine.Objectを継承したクラスを指定</typeparam>
        /// <param name="resID">ResIDライブラリから定義した文字列で指定する</param>
        /// <param name="isAsync">コルーチンを使用した非同期ロードをするか</param>
        /// <param name="t">読み込むリソースの型</param>
        public static IObservable<T> LoadResourceAsObservable<T>(string resID, bool isAsync = false, Type t = null) where T : UnityEngine.Object
        {
            // Defer postpones parsing until subscription, so each subscriber gets a fresh parse
            // and a fresh load.
            return Observable.Defer(() =>
            {
                var plainResInfo = makeLoadInfo(resID);

                return Instance.LoadResourceObservableCore<T>(plainResInfo, isAsync, t);
            });
        }

        /// <summary>
        /// resIDを指定して、Resourcesまたはアセットバンドルからロードする<br />
        /// （ＤＢにresIDが登録されてないとエラー）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="resID"></param>
        /// <param name="callback"></param>
        /// <param name="isAsync"></param>
        public static void LoadResource<T>(string resID, System.Action<T> callback, bool isAsync = false) where T : UnityEngine.Object
        {
            var plainResInfo = makeLoadInfo(resID);

            // Parsing and loading start immediately. A null callback is replaced by an ignore stub
            // so the load still runs and can still fill the cache. No error handler is passed
            // here.
            Instance.LoadResourceObservableCore<T>(plainResInfo, isAsync)
                .Subscribe(callback ?? new System.Action<T>(SAStubs.Ignore));
        }





        /// <summary>
        /// アトラスと名前を取得する
        /// </summary>
        /// <param name="resID"></param>
        /// <returns></returns>
        public static IObservable<SpritePair> LoadSpritePairAsObservable(string resID, bool isAsync = false)
        {
            return Observable.Defer(() =>
            {
                var plainResInfo = makeLoadInfo(resID);

                // Parsing is deferred to subscription, just as in LoadResourceAsObservable.
                return LoadSpritePairCore(plainResInfo, isAsync);
            });
        }

        /// <summary>
        /// アトラスと名前を取得する
        /// </summary>
        /// <param name="resID"></param>
        /// <returns></returns>
        public static void LoadSpritePair(string resID, System.Action<SpritePair> callback, bool isAsync = false)
        {
            var plainResInfo = makeLoadInfo(resID);

            // Starts the load immediately. A null callback becomes an ignore stub.
            LoadSpritePairCore(plainResInfo, isAsync)
                .Subscribe(callback ?? new System.Action<SpritePair>(SAStubs.Ignore));
        }

        /// <summary>
        /// Unityのスプライトをロードする<br />
        /// Unityスプライトで管理されていないアトラス画像を読み込もうとすると失敗
        /// </summary>
        /// <param name="resID"></param>
        /// <returns></returns>
        public static IObservable<Sprite> LoadUnitySpriteObservable(string resID, bool isAsync = false)
        {
            return Observable.Defer(() =>
            {
                var plainResInfo = makeLoadInfo(resID);

                // The Unity sprite path: an atlas lookup when a pack name exists, a direct sprite
                // load otherwise.
                return Instance.LoadUnitySpriteObservableCore(plainResInfo, isAsync);
            });
        }

        /// <summary>
        /// Unityのスプライトをロードする<br />
        /// Unityスプライトで管理されていないアトラス画像を読み込もうとすると失敗
        /// </summary>
        /// <param name="resID"></param>
        /// <returns></returns>
        public static void LoadUnitySprite(string resID, System.Action<Sprite> callback, bool isAsync = false)
        {
            var plainResInfo = makeLoadInfo(resID);

            // Starts the load immediately. A null callback becomes an ignore stub.
            Instance.LoadUnitySpriteObservableCore(plainResInfo, isAsync)
                    .Subscribe(callback ?? new System.Action<Sprite>(SAStubs.Ignore));
        }





        /// <summary>
        /// 同期部分以外の部分を汎用リソースロード処理で取得するためのコードです
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="resID"></param>
        /// <param name="isAsync"></param>
        /// <param name="t"></param>
        public static IObservable<T> LoadResourceObjectAsObservable<T>(string resID, bool isAsync = false, Type t = null) where T : class
        {
            // Only the synchronous part sits inside this try: parsing and building the stream.
            // Failures during the load itself arrive through the returned observable. A null parse
            // result makes the _packType read throw, which lands in the catch, is logged and
            // returns null.
            try
            {
                var plainResInfo = makeLoadInfo(resID);

                // Routing by pack type: MultipleSpriteAtlas goes to the Unity sprite path and
                // NGUIAtlas to a SpritePair. Everything else goes to the generic object load. Each
                // result is converted to T through _casting.
                if (plainResInfo._packType == SAParsedInfo_ResIDInfo.PackType.MultipleSpriteAtlas)
                {
                    return Instance.LoadUnitySpriteObservableCore(plainResInfo, isAsync).Select<Sprite, T>(_casting<T>);
                }
                
                if (plainResInfo._packType == SAParsedInfo_ResIDInfo.PackType.NGUIAtlas)
                {
                    return LoadSpritePairCore(plainResInfo, isAsync).Select<SpritePair, T>(_casting<T>);
                }

                //アセットバンドルを指定したリソースをロード
                return Instance.LoadResourceObservableCore<UnityEngine.Object>(plainResInfo, isAsync, t)
                    .Select<UnityEngine.Object, T>(_casting<T>);
            }
            catch
            {
                Debug.LogError(resID + "がありません");
                return null;
            }
        }

        /// <summary>
        /// 同期部分以外の部分を汎用リソースロード処理で取得するためのコードです
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="resID"></param>
        /// <param name="callback"></param>
        /// <param name="isAsync"></param>
        public static void LoadResourceObject<T>(string resID, System.Action<T> callback, bool isAsync = false) where T : class
        {
            // Subscribes at once. A null callback becomes an ignore stub.
            LoadResourceObjectAsObservable<T>(resID, isAsync).Subscribe(callback ?? new System.Action<T>(SAStubs.Ignore));
        }



        /// <summary>
        /// Short callback form that drops the parsed resource info.
        /// </summary>
        public delegate void getObjectCallback(string resID, object newObj);

        /// <summary>
        /// アトラスでもバンドルでも使うごちゃまぜな_getObjectが不要になる新APIです<br />
        /// このメソッドが処理された後に通知元への登録されselfのが存在しないと無視で処理が止まります<br />
        /// selfがUnifySingleton系原初ではない場合
        /// </summary>
        /// <param name="resID">ResIDから指定する取得したいリソースのresID</param>
        /// <param name="type"></param>
        public static void GetObject(string resID, Type type)
        {
            // Delegates with an empty detail callback, so the object is loaded but the result is
            // discarded.
            GetObject(resID, type, delegate(string id, object obj, SAParsedInfo_ResIDInfo info){ });
        }

        public static void GetObject(string resID, Type type, getObjectCallback callback)
        {
            // A null callback is replaced so the adapter below can call it unconditionally.
            if (callback == null)
            {
                callback = delegate(string id, object obj) { };
            }

            GetObject(resID, type, delegate(string id, object obj, SAParsedInfo_ResIDInfo info)
            {
                callback(id, obj);
            });
        }

        /// <summary>
        /// アトラスでもバンドルでも使うごちゃまぜな_getObjectが不要になる新APIです<br />
        /// このメソッドが処理された後に通知元への登録されselfのが存在しないと無視で処理が止まります<br />
        /// selfがUnifySingleton系原初ではない場合
        /// </summary>
        /// <param name="resID">ResIDから指定する取得したいリソースのresID</param>
        /// <param name="callback">resIDが空文字の時動作しない</param>
        public static void GetObject(string resID, getObjectCallback callback)
        {
            // Defaults the requested type to GameObject, which matches prefabs and NGUI atlas
            // prefabs.
            GetObject(resID, typeof(GameObject), callback);
        }

        /// <summary>
        /// Detailed callback form that also receives the parsed resource info.
        /// </summary>
        public delegate void getObjectDetailCallback(string resID, object newObj, SAParsedInfo_ResIDInfo parsedResInfo);

        /// <summary>
        /// アトラスでもバンドルでも使うごちゃまぜな_getObjectが不要になる新APIです<br />
        /// このメソッドが処理された後に通知元への登録されselfのが存在しないと無視で処理が止まります<br />
        /// selfがUnifySingleton系原初ではない場合
        /// </summary>
        /// <param name="resID">ResIDから指定する取得したいリソースのresID</param>
        /// <param name="callback">resIDが空文字の時動作しない</param>
        public static void GetObject(string resID, Type type, getObjectDetailCallback callback)
        {
            if (callback == null)
            {
                callback = delegate(string id, object obj, SAParsedInfo_ResIDInfo info){};
            }

            // The order of the checks matters. Sprite is checked first whatever the pack, then
            // entries with no pack, then NGUI atlases. Anything left throws synchronously to the
            // caller.
            var resInfo = makeLoadInfo(resID);

            //Spriteはタイプを確定し、すぐに処理する
            if (type == typeof(Sprite))
            {
                // Sprite requests go through the Unity sprite path synchronously. Only the success
                // handler is attached.
                SAManagerBase<SAResourceManager>.Instance.LoadUnitySpriteObservableCore(resInfo, false).Subscribe(sprite => callback(resID, sprite, resInfo));
                return;
            }

            //アトラスで囲われていないものは問答無用ですぐに返す
            if (SAUtility.IsNullOrEmpty(resInfo._packName))
            {
                // Unpacked entries load directly, with the requested-type check and callback done
                // in LoadResourceObservableToCallback.
                LoadResourceObservableToCallback(resInfo, type, callback);
                return;
            }

            //NGUIで使えるアトラスの場合
            if (resInfo._packType == SAParsedInfo_ResIDInfo.PackType.NGUIAtlas)
            {
                // For NGUI-packed entries the atlas prefab is loaded and checked against the
                // requested type. The callback then receives the atlas object together with the
                // original entry's ID and info. For example, a sprite entry in pack "COMMON" loads
                // "RES_ID_COMMON" but reports the sprite entry's ID.
                var atlasResInfo = makeLoadInfo("RES_ID_" + resInfo._packName.ToUpper());

                LoadResourceObservableToCallback(atlasResInfo, type, (id, obj, info) =>
                {
                    callback(resInfo._resId, obj, resInfo);
                });
                return;
            }

            //ここに来た時点で該当するリソースがない
            throw new AssetLoadException("該当するリソース情報を取得できませんでした", AssetLoadException.ERROR_CODE.NOTHING_RESOURCE_INFO);
        }


        /// <summary>
        /// バンドル内にあるテクスチャをロードする<br />
        /// UITexture前提の（bundleResID）
        /// </summary>
        /// <param name="resID"></param>
        /// <param name="uiTexture"></param>
        /// <param name="updateDimension"></param>
        public static IObservable<Texture> SetTextureAsObservable(string resID, UITexture uiTexture, bool updateDimension = false)
        {
            // Parsing happens now. The texture load starts only when the returned observable is
            // subscribed.
            var plainResInfo = makeLoadInfo(resID);

            return SetTextureCore(plainResInfo, uiTexture, updateDimension);
        }

        /// <summary>
        /// テクスチャをアサインする際に処理完了のコールバック付きで設定する<br />
        /// リソースがResources配置かアセットバンドル配置かを意識してるわけではない
        /// （UITextureを必ず指定する前提で動作する）
        /// </summary>
        /// <param name="resID"></param>
        /// <param name="type"></param>
        /// <param name="uiTexture"></param>
        /// <param name="callback"></param>
        public static void SetTexture(string resID, Type type, getObjectCallback callback, UITexture uiTexture, bool updateDimension = false)
        {
            if (callback == null)
            {
                callback = delegate(string id, object obj) { };
            }

            // Adapts the short callback to the detailed form. The type argument is not forwarded
            // to the overload below.
            SetTexture(resID, type, uiTexture, (id, obj, info) => callback(id, obj), updateDimension);
        }

        /// <summary>
        /// テクスチャをアサインする際に処理完了のコールバック付きで設定する<br />
        /// リソースがResources配置かアセットバンドル配置かを意識してるわけではない
        /// （UITextureを必ず指定する前提で動作する）
        /// </summary>
        /// <param name="resID"></param>
        /// <param name="uiTexture"></param>
        /// <param name="callback"></param>
        public static void SetTexture(string resID, Type type, UITexture uiTexture, getObjectDetailCallback callback, bool updateDimension = false)
        {
            if (callback == null)
            {
                callback = delegate(string id, object obj, SAParsedInfo_ResIDInfo info){};
            }

            var resInfo = makeLoadInfo(resID);

            // Subscribes at once. The callback runs after the texture has been assigned and the
            // widget enabled.
            SetTextureCore(resInfo, uiTexture, updateDimension).Subscribe(texture => callback(resID, texture, resInfo));
        }

        /// <summary>
        /// UISpriteアトラスを設定する
        /// </summary>
        /// <param name="resID"></param>
        /// <param name="uiSprite"></param>
        /// <param name="updateDimension"></param>
        public static IObservable<UIAtlas> SetSpriteAsObservable(string resID, UISprite uiSprite, bool updateDimension = false)
        {
            // Parsing happens now. Loading and assignment wait until the returned observable is
            // subscribed.
            var spriteResInfo = makeLoadInfo(resID);
            return SetSpiteCore(spriteResInfo, uiSprite, updateDimension);
        }

        /// <summary>
        /// UISprite内にロードされていないアトラスを指定してロードする
        /// </summary>
        /// <param name="resID"></param>
        /// <param name="uiSprite"></param>
        /// <param name="updateDimension"></param>
        public static void SetSprite(string resID, UISprite uiSprite, bool updateDimension = false)
        {
            // A three-argument lambda selects the detailed-callback overload. It passes an empty
            // callback, so the sprite is set and the result ignored.
            SetSprite(resID, (id, obj, info) => 
            { 
            }, uiSprite, updateDimension);
        }

        public static void SetSprite(string resID, getObjectCallback callback, UISprite uiSprite, bool updateDimension = false)
        {
            if (callback == null)
            {
                callback = delegate(string id, object obj) { };
            }

            // Adapts the short callback to the detailed form.
            SetSprite(resID, (id, obj, info) => callback(id, obj), uiSprite, updateDimension);
        }

        public static void SetSprite(string resID, getObjectDetailCallback callback, UISprite uiSprite, bool updateDimension = false)
        {
            if (callback == null)
            {
                callback = delegate(string id, object obj, SAParsedInfo_ResIDInfo info){};
            }

            var resInfo = makeLoadInfo(resID);

            // Subscribes at once. The callback receives the atlas, not a sprite, after the widget
            // has been updated.
            SetSpiteCore(resInfo, uiSprite, updateDimension).Subscribe(atlas => callback(resID, atlas, resInfo));
        }

        /// <summary>
        /// NGUIのwidget(UISprite, UITexture)に画像をロードしてアサインまでします
        /// </summary>
        /// <param name="resID"></param>
        /// <param name="callback"></param>
        /// <param name="spriteWidget"></param>
        /// <param name="updateDimension"></param>
        public static void LoadImage(string resID, getObjectCallback callback, UIBasicSprite spriteWidget, bool updateDimension = false)
        {
            // The as casts are used as conditions through Unity's implicit bool conversion, which
            // is true only for a live object of that widget type. A UISprite goes to the atlas
            // path and a UITexture to the texture path with type Texture.
            if (spriteWidget as UISprite)
            {
                SetSprite(resID, callback, spriteWidget as UISprite, updateDimension);
            }
            else if (spriteWidget as UITexture)
            {
                SetTexture(resID, typeof(Texture), callback, spriteWidget as UITexture, updateDimension);
            }
            else
            {
                SADebug.LogError("call with spriteWidget object. (UISprite or UITexture)");
                // Any other widget is logged and the callback is called at once with a null
                // object.
                callback(resID, null);
            }
        }

        /// <summary>
        /// このメソッドを使い同期させるが、非同期処理のため使用には注意すること
        /// </summary>
        /// <param name="resID"></param>
        /// <returns></returns>
        public IEnumerator synchronizedReady(string resID, Action action)
        {
            // Coroutine that makes a bundle available before action runs. Entries that do not load
            // from an asset bundle run action immediately.
            var resInfo = makeLoadInfo(resID);

            //アセットバンドル利用していないならすぐに返す
            if (resInfo.isLoadFromAssetBundle == false)
            {
                action();
                yield break;
            }

            var bundleInfo = SADataParser_BundleInfo.Instance.Parse("BUNDLE_ID", resInfo._bundleName, 0);

            // Takes the first manifest whose ID matches the parent bundle. The loop in
            // LoadResourceObservableCore keeps the last match instead.
            var manifestInfo = this._manifestInfoList.FirstOrDefault(info => info.ManifestID == bundleInfo._parentBundle);

            // The count raised here is lowered only after action has run.
            SAAssetBundleLoader.Instance.countUpRequest(bundleInfo._bundleName);

            //バンドルに対してバンドル親解決して必要なバンドルをロード
            this.LoadAllDependenciesBundleObservable(bundleInfo, manifestInfo).Subscribe();

            // Waits one frame per iteration until the loader reports the bundle as held. If that
            // never happens, the coroutine keeps waiting.
            while (SAAssetBundleLoader.Instance.isHoldBundle(bundleInfo._bundleName) == false)
            {
                yield return 0;
            }

            action();
            SAAssetBundleLoader.Instance.countDownRequest(bundleInfo._bundleName);
        }

        /// <summary>
        ///  Resourcesロードと同等の同期処理<br />
        /// こちらはアセルバンドルにあるアセットをとってくるためのものです
        /// </summary>
        /// <param name="resID"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public UnityEngine.Object synchronizedLoad(string resID, Type type)
        {
            //必要なアセットの何れかが欠落しているとエラーなのでログを表示して返す
            var resInfo = makeLoadInfo(resID);

            // A missing entry is logged and yields null before any bundle lookup.
            if (resInfo == null)
            {
                SADebug.LogError("指定されたリソースの情報が取得できません RES_ID=" + resID);
                return null;
            }

            // The bundle row is parsed before the Resources check, even though the Resources
            // branch does not use it.
            var bundleInfo = SADataParser_BundleInfo.Instance.Parse("BUNDLE_ID", resInfo._bundleName, 0);

            if (resInfo.isLoadFromAssetBundle == false)
            {
                // The Resources branch supports only Texture2D and TextAsset. Any other type is
                // logged and returns null.
                if (type == typeof(Texture2D))
                {
                    return Resources.Load<Texture2D>(resInfo._resourcePath);
                }

                if (type == typeof(TextAsset))
                {
                    return Resources.Load<TextAsset>(resInfo._resourcePath);
                }

                SADebug.LogError("想定外の型が指定されました type=" + type.FullName);
                return null;
            }

            // Nothing is downloaded here. Only a bundle the loader already holds is used, for
            // example one prepared by synchronizedReady.
            var bundle = SAAssetBundleLoader.Instance.getHoldBundle(bundleInfo._bundleName);

            if (bundle == null)
            {
                SADebug.LogError("バンドルファイルがNULLです RES_ID=" + resID);
                return null;
            }

            // An untyped lookup by resource name, so the requested type affects only the fallback
            // below.
            var asset = bundle.LoadAsset(resInfo._resourceName);

            // A Texture2D request whose asset is missing gets Unity's built-in black texture
            // instead of null. Other types return null in that case.
            if (type == typeof(Texture2D) && (asset == default(UnityEngine.Object)))
            {
                SADebug.LogError("バンドルがロードされていません");
                return Texture2D.blackTexture;
            }

            return asset;
        }

        /// <summary>
        /// バンドルとそれを持つバンドルをすべてダウンロードします
        /// </summary>
        /// <param name="bundleInfo"></param>
        /// <returns>
        /// </returns>
        public IObservable<SAParsedInfo_BundleInfo> downloadBundleFilesObservable(SAParsedInfo_BundleInfo bundleInfo)
        {
            // Downloads a single bundle without its dependency chain, then emits the same bundle
            // info and completes.
            return Observable.Create<SAParsedInfo_BundleInfo>(observer =>
            {
                // Takes the first manifest whose ID matches the bundle's parent. Its manifest must
                // already be loaded for the hash lookup below.
                var manifestInfo = this._manifestInfoList.FirstOrDefault(info => info.ManifestID == bundleInfo._parentBundle);

                // Same URL layout as LoadBundleObservable: BaseURL, platform, manifest name, a
                // slash, then the bundle name.
                var bundleName = new StringBuilder().Append(manifestInfo.BaseURL).Append(this.TargetPlatform).Append(manifestInfo.ManifestName).Append("/").Append(bundleInfo._bundleName).ToString();

                Debug.Log(bundleName);

                SAAssetBundleLoader.Instance.countUpRequest(bundleInfo._bundleName);
                return SAAssetBundleLoader.Instance.loadBundle(bundleName, bundleInfo._bundleName, bundleInfo._loadMode, manifestInfo.Manifest.GetAssetBundleHash(bundleInfo._bundleName))
                    .Subscribe(bundle =>
                    {
                        // On success the count is lowered before the observer is notified. On
                        // error it is lowered after.
                        SAAssetBundleLoader.Instance.countDownRequest(bundleInfo._bundleName);
                        observer.OnNext(bundleInfo);
                        observer.OnCompleted();
                    },
                    ex =>
                    {
                        observer.OnError(ex);
                        SAAssetBundleLoader.Instance.countDownRequest(bundleInfo._bundleName);
                    });
            });
        }

        /// <summary>
        /// バンドルがすでにダウンロードされているならtrue
        /// </summary>
        /// <param name="bundleInfo"></param>
        /// <returns></returns>
        public bool isDownloadedBundle(SAParsedInfo_BundleInfo bundleInfo)
        {
            // Rebuilds the same URL and manifest hash that downloadBundleFilesObservable uses, so
            // this check matches what that download stored.
            var manifestInfo = this._manifestInfoList.FirstOrDefault(info => info.ManifestID == bundleInfo._parentBundle);

            var bundleName = new StringBuilder().Append(manifestInfo.BaseURL).Append(this.TargetPlatform).Append(manifestInfo.ManifestName).Append("/").Append(bundleInfo._bundleName).ToString();
            var hash = manifestInfo.Manifest.GetAssetBundleHash(bundleInfo._bundleName);

            // Unity's Caching.IsVersionCached reports whether that URL and hash pair is already in
            // the local bundle cache.
            return Caching.IsVersionCached(bundleName, hash);
        }

        #endregion
    }
}
