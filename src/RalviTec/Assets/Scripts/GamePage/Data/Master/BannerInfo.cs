/*
 * Holds one banner's master data and builds, from its category and file path, the resource ID used
 * to load its sprite. A static list holds the current set of banners and is replaced as a whole
 * through its setter. GetCacheBannerSpriteObservable requests that resource ID through a resource
 * loader and emits the sprite once loading has finished.
 */
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UniRx;
using UnityEngine;

/// <summary>
/// バナー情報
/// </summary>
public class BannerInfo
{
    /// <summary>
    /// スタックされているバナー情報
    /// </summary>
    static ReadOnlyCollection<BannerInfo> _stackBannerInfoList = new List<BannerInfo>().AsReadOnly();
    /// <summary>
    /// Starts as an empty read-only list; an assignment replaces the whole collection, and because
    /// it is static every reader sees the new set.
    /// </summary>
    public static ReadOnlyCollection<BannerInfo> StackBannerInfoList
    {
        get { return BannerInfo._stackBannerInfoList; }
        set { BannerInfo._stackBannerInfoList = value; }
    }

    /// <summary>
    /// 分類区分
    /// </summary>
    public enum BannerDiv
    {
        /// <summary>
        /// The numeric values are the category codes that the mapper casts from the server data, so
        /// they must keep these numbers.
        /// </summary>
        MyRoom = 10,
        GNavi = 20,
        QuestSelect = 80,
    }

    /// <summary>
    /// バナーコード
    /// </summary>
    public int BannerCode { get; private set; }
    /// <summary>
    /// 分類区分
    /// </summary>
    public BannerDiv Div { get; private set; }
    /// <summary>
    /// 表示順
    /// </summary>
    public int BannerOrder { get; private set; }
    /// <summary>
    /// キャッチコピー
    /// </summary>
    public string CatchCopy { get; private set; }
    /// <summary>
    /// フリーテキスト
    /// </summary>
    public string FreeText { get; private set; }
    /// <summary>
    /// ファイルパス
    /// </summary>
    public string FilePath { get; private set; }

    /// <summary>
    /// バナーのリソースID
    /// </summary>
    public string BannerResID { get; private set; }

    /// <summary>
    /// 遷移先URL
    /// </summary>
    public string TransitionURL { get; private set; }
    /// <summary>
    /// 遷移先画面
    /// </summary>
    public string TransitionScreen { get; private set; }
    /// <summary>
    /// 遷移先画(詳細)ページ
    /// </summary>
    public string TransitionPage { get; private set; }
    /// <summary>
    /// 遷移先情報
    /// </summary>
    public string Option { get; private set; }
    /// <summary>
    /// イベントID
    /// </summary>
    public int EventCode { get; private set; }


    /// <summary>
    /// A null loader is replaced by a new one. Defer postpones the request until someone
    /// subscribes. The request is skipped when BannerResID is null or empty. The sprite pair is
    /// emitted only after the loader reports the ID as loaded.
    /// </summary>
    public IObservable<SAResourceManager.SpritePair> GetCacheBannerSpriteObservable(SAResourceLoadHelper loader)
    {
        if (loader == null)
        {
            loader = new SAResourceLoadHelper();
        }

        return Observable.Defer<SAResourceManager.SpritePair>(() =>
        {
            if (!SAUtility.IsNullOrEmpty(BannerResID))
            {
                loader.Request<SAResourceManager.SpritePair>(BannerResID);       
            }

            return SAUtility.waitConditionsCompleteObservable(() => loader.IsLoaded(BannerResID)).Select(_ => loader.Get<SAResourceManager.SpritePair>(BannerResID));
        });
    }

    public BannerInfo(int bannerCode, BannerDiv div, int bannerOrder, string catchCopy, string freeText, string filePath, string transitionURL, string transitionScreen, string transitionPage, string option, int eventCode)
    {
        this.BannerCode = bannerCode;
        this.Div = div;
        this.BannerOrder = bannerOrder;
        this.CatchCopy = catchCopy;
        this.FreeText = freeText;
        this.FilePath = filePath;
        this.TransitionURL = transitionURL;
        this.TransitionScreen = transitionScreen;
        this.TransitionPage = transitionPage;
        this.Option = option;
        this.EventCode = eventCode;

        // Example: FilePath "top01" with MyRoom gives "RES_ID_top01_MYROOM", while GNavi and
        // QuestSelect both give "RES_ID_top01_GNAVI"; any other category value leaves BannerResID
        // null.
        switch (this.Div)
        {
            case BannerDiv.MyRoom:
                this.BannerResID = "RES_ID_" + this.FilePath + "_MYROOM";
                break;
            case BannerDiv.GNavi:
            case BannerDiv.QuestSelect:
                this.BannerResID = "RES_ID_" + this.FilePath + "_GNAVI";
                break;
        }
    }
}
