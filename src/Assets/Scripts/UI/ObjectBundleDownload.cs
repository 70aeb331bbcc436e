/*
 * Downloads a list of asset bundles in sequence and keeps a message and a 0-to-1 progress value
 * for a loading indicator. SetUP loads the list into a queue and resets the counters.
 * StartDownload then takes one entry and asks SAResourceManager for it; each completion callback
 * raises the done count and requests the next entry. DownloadRequestAll instead dequeues every
 * entry in one loop. After each step IndicatorUpdate recomputes the message, the progress and the
 * completion flag. The static GetUnloadInfoList filters a list down to the bundles that still need
 * downloading.
 */
using UnityEngine;
using System.Collections.Generic;
using WeldaNex;
using UniRx;

public class UIObjectBundleDownload : MonoBehaviour
{
    /// <summary>
	/// ダウンロードリスト
	/// </summary>
	private Queue<WeldaNex.SAParsedInfo_BundleInfo> _queList;

	//画面用進行
	private string _message = "リソースをダウンロードします";
    private int _loadFileCountMax;
    private int _loadCompleteFileCount;

    private bool _isComplete;
    //ダウンロード完了確認
    public bool IsComplete{get{return this._isComplete;}}

    //インジケーターテキスト
	public string Message{get{return this._message;}}
	//インジケーター進行0f～1f
	private float _progress;
	public float Progress{get{return this._progress;}}

	/// <summary>
	/// ダウンロードリストの設定
	/// </summary>
	public void SetUP(List<WeldaNex.SAParsedInfo_BundleInfo> list)
    {
		this._queList = new Queue<SAParsedInfo_BundleInfo>(list);
        this._loadFileCountMax = list.Count;
        this._loadCompleteFileCount = 0;
	}
	
	/// <summary>
	/// ダウンロード開始用メソッド
	/// </summary>
	public void StartDownload()
    {
		// SetUP must run first, because Request reads the queue it creates.
		this.Request();
	}

    /// <summary>
    /// ダウンロードを待つ必要のないシーンで一括ダウンロードする時に呼び出す
    /// </summary>
    public void DownloadRequestAll()
    {
        //残量が設定されている間は残量ダウンロードを終わらす。
		while(this._queList.Count > 0)
        {
			this.Request();
        }
        //更新当事はダウンロード進行0のまま終了するため、自動更新をトリガーさせる。
        this.IndicatorUpdate();
    }

	/// <summary>
	/// リクエスト発行
	/// </summary>
	private void Request()
    {
		if (this._queList.Count > 0)
        {
			//リソースリクエスト発行
			var _applidata = this._queList.Dequeue();
            SAResourceManager.Instance.downloadBundleFilesObservable(_applidata).Subscribe(result => {
                //完了時にロード完了数合計を加算終了で次のリクエスト
				this._loadCompleteFileCount ++;
                this.Request();
            });
        }

        this.IndicatorUpdate();
	}

    /// <summary>
    /// インジケーター更新
    /// </summary>
    private void IndicatorUpdate()
    {
		//完了判定
		if (this._loadCompleteFileCount == this._loadFileCountMax)
        {
			this._message = "ダウンロード完了";
            this._isComplete = true;
		}else{
			// Otherwise the message shows done/total, e.g. 3/10, and the progress is 0.3.
			this._message = "" + this._loadCompleteFileCount + "/" + this._loadFileCountMax;
		}

		//プログレスバー進行度設定
        this._progress = (float)this._loadFileCountMax == 0 ? 1f : (float)this._loadCompleteFileCount / (float)this._loadFileCountMax;
    }

    /// <summary>
    /// 保留バンドル情報取得
    /// </summary>
    /// <returns>The unload info list (List<SAParsedInfo_BundleInfo>).</returns>
    /// <param name="list">Information list.</param>
    public static List<SAParsedInfo_BundleInfo> GetUnloadInfoList(List<SAParsedInfo_BundleInfo> list)
	{
        var _result = new List<SAParsedInfo_BundleInfo>();

        foreach(var _applidata in list)
		{
            //このバンドルがAssetBundleの使用が無効＋メインバンドルの場合は何もしない
            if(!SAGameSettings.Instance.enableAssetBundle && _applidata._parentBundle == SAResourceBuildSettings.Instance.MainBundleID) {
            }
            //ダウンロードが完了していない場合
            else if(!SAResourceManager.Instance.isDownloadedBundle(_applidata)) {
                _result.Add(_applidata);
			}
		}
		return _result;
	}
}
