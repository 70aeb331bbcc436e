/*
 * Holds one emblem layer: its division, a part type worked out from the item code, a resource ID,
 * a display name, the item code and a resource loader. The full constructor starts the sprite
 * request as soon as the part is built. GetCachePartsSpritePairObservable later waits for that
 * request to finish before it hands out the sprite pair. The copy constructor shares the source's
 * loader and makes no request of its own. GetPartsTypeFromItemCode is also used by the editor
 * subclass.
 */
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// エンブレムパーツ情報
/// </summary>
public class EmblemParts
{
    /// <summary>
    /// エンブレム識別区分
    /// </summary>
    public enum PARTS_DIV
    {
        /// <summary>
        /// These division values equal the server's PARTS_DIV minus 600, as EmblemPartsMapper
        /// computes.
        /// </summary>
        NONE         = 0,  // 指定なし
        BACKGROUND   = 3,  // 背景
        DECAL         = 2,  // デカール
    }

    /// <summary>
    /// エンブレムパーツ識別区分
    /// </summary>
    public enum PARTS_TYPE
    {
        NONE         = 0          , // 指定なし
        /// <summary>
        /// Each value is the item code of that part type with its last three digits zeroed, which
        /// is the form GetPartsTypeFromItemCode compares against.
        /// </summary>
        DECAL_CENTER = 60201000,  // エンブレム中央
        DECAL_SIDE   = 60202000,  // エンブレム側面
        DECAL_HEADER = 60203000,  // エンブレム上部
        DECAL_FOOTER = 60204000,  // エンブレム下部
        DECAL_FLAME  = 60205000,  // エンブレム縁取り
        BACKGROUND   = 60300000,  // 背景
    }
    
    /// <summary>
    /// パーツタイプのID
    /// </summary>
    public static Dictionary<PARTS_TYPE,int> PART_TYPE_TO_ID = new Dictionary<PARTS_TYPE, int> 
    {
        {PARTS_TYPE.DECAL_CENTER, 0},
        {PARTS_TYPE.DECAL_SIDE, 1},
        {PARTS_TYPE.DECAL_HEADER, 2},
        {PARTS_TYPE.DECAL_FOOTER, 3},
        {PARTS_TYPE.DECAL_FLAME, 4},
        {PARTS_TYPE.BACKGROUND, 5},
    };

    /// <summary>
    /// リソースロード用ヘルパー
    /// </summary>
    public SAResourceLoadHelper Loader
    {
        get { return _loader; }
        set { _loader = value; }
    }

    /// <summary>
    /// エンブレムパーツ識別区分
    /// </summary>
    public PARTS_DIV PartsDiv { get; set; }

    /// <summary>
    /// パーツ種別
    /// </summary>
    public PARTS_TYPE PartsType { get; set; }

    /// <summary>
    /// リソースID
    /// </summary>
    public string PartsResID { get; set; }

    /// <summary>
    /// パーツ名
    /// </summary>
    public string PartsName { get; set; }

    /// <summary>
    /// アイテムコード
    /// </summary>
    public int PartsItemCode { get; set; }

    /// <summary>
    /// リソースロード用
    /// </summary>
    private SAResourceLoadHelper _loader = null;

    /// <summary>
    /// パーツのスプライトペアの取得
    /// </summary>
    /// <returns></returns>
    public IObservable<SAResourceManager.SpritePair> GetCachePartsSpritePairObservable()
    {
        // Waits until the loader reports PartsResID as loaded, then emits the cached sprite pair.
        // It needs a loader, which the full constructor, the copy constructor or the Loader setter
        // provides.
        return SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(PartsResID))
                .Select(_ => _loader.Get<SAResourceManager.SpritePair>(PartsResID));
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public EmblemParts() { }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="partsType">パーツタイプ</param>
    /// <param name="resId">リソースID</param>
    /// <param name="partsName">パーツ名</param>
    /// <param name="loader">リソースロードヘルパー</param>
    public EmblemParts(PARTS_DIV partsType, string resId, string partsName, int itemCode, WeldaNex.SAResourceLoadHelper loader)
    {
        PartsDiv = partsType;
        // The part type comes from the item code, not from the division argument, and both values
        // are stored.
        PartsType = GetPartsTypeFromItemCode(itemCode);
        PartsResID = resId;
        PartsName = partsName;
        PartsItemCode = itemCode;

        // A missing loader is replaced by a new one, so every part built here has a loader for the
        // request below.
        _loader = loader ?? new SAResourceLoadHelper();
        if (!SAUtility.IsNullOrEmpty(PartsResID))
        {
            // The sprite starts loading while the part is built. An empty resource ID requests
            // nothing.
            _loader.Request<SAResourceManager.SpritePair>(PartsResID);
        }
    }

    /// <summary>
    /// Copies each field from the source, which must not be null. No load request is made here
    /// because the loader object is shared with the source.
    /// </summary>
    public EmblemParts(EmblemParts source)
	{
        PartsDiv = source.PartsDiv;
        PartsType = source.PartsType;
        PartsResID = source.PartsResID;
        PartsName = source.PartsName;
        PartsItemCode = source.PartsItemCode;
        _loader = source._loader;
	}

    public static PARTS_TYPE GetPartsTypeFromItemCode(int itemCode)
    {
        PARTS_TYPE retVal;
        // Drops the last three digits: 60201234 / 1000 is 60201, and 60201 * 1000 is 60201000,
        // which maps to DECAL_CENTER.
        int code = Mathf.FloorToInt(Mathf.FloorToInt(itemCode / 1000)) * 1000;
        switch (code)
        {
            case 60201000:
                retVal = PARTS_TYPE.DECAL_CENTER;
                break;
            case 60202000:
                retVal = PARTS_TYPE.DECAL_SIDE;
                break;
            case 60203000:
                retVal = PARTS_TYPE.DECAL_HEADER;
                break;
            case 60204000:
                retVal = PARTS_TYPE.DECAL_FOOTER;
                break;
            case 60205000:
                retVal = PARTS_TYPE.DECAL_FLAME;
                break;
            // Codes in the 60206xxx range also map to DECAL_CENTER.
            case 60206000:
                retVal = PARTS_TYPE.DECAL_CENTER;
                break;
            case 60300000:
                retVal = PARTS_TYPE.BACKGROUND;
                break;
            // Any other code, including 0, yields NONE. UIObject_LayerCell treats NONE as an empty
            // slot.
            default:
                retVal = PARTS_TYPE.NONE;
                break;
        }
        return retVal;

    }

}
