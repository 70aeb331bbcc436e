/*
 * Runs the startup data update as one chain: version info, then database connections, then the
 * bundle manifests. Each stage is retried after 5 seconds on error. Every stage change is written
 * to _stateProperty and every failure sets _isRetryProperty. A subscription made in Awake turns
 * that pair into the status label text. OnPress exposes taps as OnClickObservable.
 */
using System;
using WeldaNex;
using System.Collections;
using UniRx;
using UnityEngine;

/// <summary>
/// データ更新のView
/// </summary>
public class UIView_DataUpdate : MonoBehaviour
{
    private enum State
    {
        Init,
        LoadVersionInfo,
        DBUpdate,
        GetManifest,
        Finish
    }

    [SerializeField]
    private UILabel _stateLabel;
    
    private ReactiveProperty<State> _stateProperty = new ReactiveProperty<State>(State.Init);
    private ReactiveProperty<bool> _isRetryProperty = new ReactiveProperty<bool>(false);
    private Subject<long> onClickSubject = new Subject<long>();
    /// <summary>
    /// Stage names used for the label. Init and Finish map to empty text, so no status shows
    /// outside the update.
    /// </summary>
    private System.Collections.Generic.Dictionary<State, string> _stateTextDic = new System.Collections.Generic.Dictionary<State, string>()
    {
        {State.Init, string.Empty},
        {State.LoadVersionInfo, "バージョン情報"},
        {State.DBUpdate, "データ"},
        {State.GetManifest, "ヘッダデータ"},
        {State.Finish, string.Empty}
    };

    #region プロパティ
    
    /// <summary>
    /// ボタンを押した時に机を押したイベント
    /// </summary>
    public IObservable<Unit> OnClickObservable
    {
        get { return onClickSubject.AsUnitObservable(); }
    }

    #endregion

    #region MonoBehaviourイベント

    private void Awake()
    {
        // Each state change first resets the retry flag, so failure text from the previous stage
        // disappears. Example: DBUpdate without retry shows "データ取得中...", and with retry it shows
        // "データの取得に失敗しました\nリトライ中です...".
        _stateProperty
            .Do(state => _isRetryProperty.Value = false)
            .CombineLatest(_isRetryProperty, (x, y) => new { state = x, isRetry = y })
            .Subscribe(zipedValue =>
            {
                string stateText = _stateTextDic[zipedValue.state];
                if(zipedValue.isRetry)
                {
                    stateText += "の取得に失敗しました\nリトライ中です...";
                }
                else if(!string.IsNullOrEmpty(stateText))
                {
                    stateText += "取得中...";
                }
                
                _stateLabel.text = stateText;
            });
    }

    #endregion

    #region パブリックメソッド

    /// <summary>
    /// データ更新の開始
    /// </summary>
    public IEnumerator StartDataUpdate(SASystemManager systemManager)
    {
        // The first stage is set before subscribing, so the label shows version loading while the
        // request runs.
        _stateProperty.Value = State.LoadVersionInfo;
        // Each OnErrorRetry resubscribes only its own stage after 5 seconds, so a failure reruns
        // that stage, not the whole chain. Concat starts the manifest load only after the database
        // connections complete. Empty bundle signatures in the version info fall back to the build
        // settings' sub path names.
        return systemManager.GetVersionInfoObservable()
            .OnErrorRetry<SASystemManager.VersionInfo, System.Exception>(ex =>
            {
                _isRetryProperty.Value = true;
                SADebug.LogException(ex);
            }, System.TimeSpan.FromSeconds(5))
            .DoOnCompleted(() => _stateProperty.Value = State.DBUpdate)
            .Do(versionInfo => AppManager.DBVer = versionInfo.DBVer)
            .SelectMany(versionInfo => Observable.Concat(
                SADBManager.Instance.ConnectAllDBAsObservable(versionInfo.DBVer, false, dbName =>
                    {
                        // Returns an action for each database name. Only main_resource_info with a
                        // non-empty DBVer gets one that writes 0 to DOWNLOAD_COMPLETED in
                        // PlayerPrefs; the others do nothing.
                        if (dbName == "main_resource_info" && !SAUtility.IsNullOrEmpty(versionInfo.DBVer))
                        {
                            return () =>
                                {
                                    PlayerPrefs.SetInt("DOWNLOAD_COMPLETED", 0);
                                };
                        }
                        return () =>
                            {
                                //nop
                            };
                    })
                    .OnErrorRetry<SQLiteDB, System.Exception>(ex =>
                    {
                        _isRetryProperty.Value = true;
                        SADebug.LogException(ex);
                    }, System.TimeSpan.FromSeconds(5))
                    .AsUnitObservable()
                    .DoOnCompleted(() => _stateProperty.Value  = State.GetManifest),
                SAManagerBase<SAResourceManager>.Instance.LoadSettingManifestAsObservable(
                    SAUtility.IsNullOrEmpty(versionInfo.MainProjBundleSigneture)
                        ? SAResourceBuildSettings.Instance.MainBundleSubPathName
                        : versionInfo.MainProjBundleSigneture, 
                    SAUtility.IsNullOrEmpty(versionInfo.ResProjBundleSigneture)
                        ? SAResourceBuildSettings.Instance.SubBundleSubPathName
                        : versionInfo.ResProjBundleSigneture)
                    .OnErrorRetry<AssetBundleManifest[], System.Exception>(ex =>
                    {
                        _isRetryProperty.Value = true;
                        SADebug.LogException(ex);
                    }, System.TimeSpan.FromSeconds(5))
                    .AsUnitObservable()
                    .DoOnCompleted(() => _stateProperty.Value  = State.Finish)
                ))
            .ToAwaitableEnumerator();
    }
    
    #endregion

    #region UIイベント

    /// <summary>
    /// 机を押下した
    /// </summary>
    /// <param name="isDown"></param>
    private void OnPress(bool isDown)
    {
        // Only the press-down edge emits; the release is ignored.
        if (isDown) onClickSubject.OnNext(0L);
    }

    #endregion
}
