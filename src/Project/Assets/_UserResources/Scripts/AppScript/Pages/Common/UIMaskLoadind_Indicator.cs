/*
 * Each frame uses the retry count, pending API requests and asset bundle loads to decide whether
 * to block input, show the loading mark and show the retry object. Through setShow, the mark's
 * show or hide tween plays only when that decision changes.
 */
using UnityEngine;
using WeldaNex;
using WeldaNex.InternalSystem;

public class UIMaskLoadingIndicator: MonoBehaviour
{
    [SerializeField]
    Tweener			_tweener		= null;

    /// <summary>
    /// 項目数表記ラベル
    /// </summary>
    [SerializeField]
    UILabel			_labelLoadCount	= null;

    /// <summary>
    /// 進捗度表記ラベル
    /// </summary>
    [SerializeField]
    UILabel			_labelLoadProgress	= null;

    /// <summary>
    /// 入力を無効にするためのコライダGameObject
    /// </summary>
    [SerializeField]
    GameObject      _colliderObject     = null;

    /// <summary>
    /// リトライ中に表示するGameObject
    /// </summary>
    [SerializeField]
    GameObject      _retryObject      = null;

    /// <summary>
    /// 表示するまでの時間
    /// </summary>
    [SerializeField]
    float DISP_DELAY_TIME = 0.5f;

    /// <summary>
    /// 現実時間で表示するまでの時間
    /// </summary>
    float			_timer	= 0f;

    /// <summary>
    /// 表示フラグ
    /// </summary>
    bool            _isMarkShow = false;

    /// <summary>
    /// リトライ中フラグ
    /// </summary>
    bool            _isReloadShow = false;

    /// <summary>
    /// 一つ前のリトライ中フラグ
    /// </summary>
    bool            _isReloadShowOld = false;

    /// <summary>
    /// ロード中のAssetBundleの数を表示するか
    /// </summary>
    public static bool IsLoadIndicatorEnable = true;

    void Update()
    {
        // ロードしているファイル数を取得(設定で表示が有効化)
        int loadCount = 0;
        float loadProgress = 0f;
        if(IsLoadIndicatorEnable)
        {
            // Bundle loads count toward showing the mark and filling the file labels only while
            // IsLoadIndicatorEnable is true. Otherwise loadCount stays 0.
            loadCount = SAAssetBundleLoader.Instance.getAllProgress().Count;
            loadProgress = SAAssetBundleLoader.Instance.getProgressPercent();
        }

        bool isShowCollider = false;
        bool isRetryShow = false;
        if(AppWWWManager.GetRetryCount() > 0)
        {
            isShowCollider = true;
            isRetryShow = true;
            // While retrying, the timer is set to the threshold, so the mark shows at once along
            // with the retry object.
            _timer = DISP_DELAY_TIME;
        }
        else if(AppWWWManager.Instance.LoadingCount > 0 || loadCount > 0)
        {
            // Pending work adds to the timer. The collider blocks input right away, but the mark
            // appears only after DISP_DELAY_TIME (0.5 s by default), so short loads never show it.
            _timer += Time.deltaTime;
            isShowCollider = true;

        }
        else
        {
            // Idle frames reset the timer, so the next load waits the full delay again.
            _timer = 0f;
        }

        // 表示セットを定義
        if ( _timer >= DISP_DELAY_TIME )
        {
            setShow( true );
        }
        else
        {
            setShow( false );
        }

        _colliderObject.SetActive(isShowCollider);
        _retryObject.SetActive(isRetryShow);

        // ロードしているファイル数を表示
        if (isShowCollider && loadCount > 0 && loadProgress >= 0.01f)
        {
            // Example: 3 bundles at progress 0.456 give "3ファイル" and "45%". The cast truncates
            // rather than rounds, and below 0.01 progress the labels stay empty.
            _labelLoadCount.text    = loadCount + "ファイル";
            _labelLoadProgress.text = (int)(loadProgress*100) + "%";
        }
        else
        {
            _labelLoadCount.text    = string.Empty;
            _labelLoadProgress.text = string.Empty;
        }
    }

    /// <summary>
    /// 表示セットをします。重複をチェックして動作
    /// </summary>
    /// <param name="flag">表示フラグ</param>
    void setShow(bool flag)
    {
        // Skips repeated calls so the tween is not restarted every frame.
        if ( _isMarkShow == flag ) return;

        _isMarkShow = flag;

        _tweener.Play( _isMarkShow ? "show" : "hide" );
    }
}
