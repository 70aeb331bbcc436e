/*
 * Turns the character and skin records from the API_common JSON into SkinShopInfo objects for the
 * skin list. Each skin gets its own thumbnail info. Its frame and icon sprites are requested
 * through a shared resource loader and written into that thumbnail info asynchronously, after the
 * SkinShopInfo has been returned.
 */
using static API_common;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

/// <summary>
/// JSON取得したスキン情報をSkinShopInfoに変換するメソッド群のOpクラス
/// </summary>
public static class SkinShopInfoMapper
{
    /// <summary>
    /// API_common.charaInfo から SkinShopInfo リストに変換
    /// </summary>
    public static IEnumerable<SkinShopInfo> ToSkinShopInfoList(this API_common.charaInfo source, SAResourceLoadHelper loader = null)
    {
        // SkinInfoがなければ返す
        if (source.SKIN_LIST == null || source.SKIN_LIST.Count == 0)
        {
            // A null or empty SKIN_LIST gives an empty sequence instead of null, so callers can
            // enumerate the result directly.
            return EnumerableGenerator.Empty<SkinShopInfo>();
        }

        // kyaraUniqの親情報だけ最初に生成する。使い回せる
        ParsedData_ServantUniq parentServantData = new ParsedData_ServantUniq(source, loader);
        // The Select is deferred, so the conversion and its resource requests run each time the
        // result is enumerated. A fresh CharacterThumbnailInfo is made per skin because
        // ToSkinShopInfo writes override sprites into it, and a shared one would end up with the
        // last skin's icon. Only the parent servant data is shared.
        return source.SKIN_LIST
                     .Select(info => ToSkinShopInfo(info, CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(source, loader), parentServantData, loader));
    }

    /// <summary>
    /// API_common.skinInfo から SkinShopInfo に変換
    /// </summary>
    public static SkinShopInfo ToSkinShopInfo(this API_common.skinInfo source, CharacterThumbnailInfo thumbnailInfo, ParsedData_ServantUniq parentServantData, SAResourceLoadHelper loader = null)
    {
        // Without a supplied loader each call makes its own, so a caller that wants shared loading
        // must pass one in.
        loader = loader ?? new SAResourceLoadHelper();

        { // フレーム上書き
            string frameResID = "RES_ID_COMMONUI_THUMB_FRAME_SKIN";
            // The request starts loading. The subscription below polls IsLoaded and assigns the
            // sprite pair once it is ready, so thumbnailInfo may still lack the frame override
            // when this method returns.
            loader.Request<SAResourceManager.SpritePair>(frameResID);
            // ロードが完了したら ThumbnailInfo にセットする
            SAUtility.waitConditionsCompleteObservable(() => loader.IsLoaded(frameResID))
                     .Select(_ => loader.Get<SAResourceManager.SpritePair>(frameResID))
                     .Subscribe(spritePair =>
                     {
                         thumbnailInfo.OverrideFrameSpritePair = spritePair;
                     });
        }

        { // スキンサムネ上書き
            // For example, FILE_PATH "abc" gives "RES_ID_Iabc_ICON". The ticket icon ID further
            // down is built the same way.
            string skinResID = "RES_ID_I" + source.FILE_PATH + "_ICON";
            loader.Request<SAResourceManager.SpritePair>(skinResID);
            // ロードが完了したら ThumbnailInfo にセットする
            SAUtility.waitConditionsCompleteObservable(() => loader.IsLoaded(skinResID))
                     .Select(_ => loader.Get<SAResourceManager.SpritePair>(skinResID))
                     .Subscribe(spritePair =>
                     {
                         thumbnailInfo.OverrideThumbnailSpritePair = spritePair;
                     });
        }

        // An empty TICKET_FILE_PATH becomes an empty resource ID. An empty END_DATE becomes
        // DateTime.MaxValue, which the skin cell treats as having no deadline, while a non-empty
        // END_DATE that DateTime.Parse cannot read throws here. ICON_DIV is cast straight to the
        // enum without a range check. OWNER_GET_DIV counts as true only when it equals 1.
        return new SkinShopInfo
            (
                parentServantData, 
                thumbnailInfo, 

                source.ITEM_CODE, 
                source.ITEM_NAME, 
                source.FILE_PATH, 
                source.ITEM_DETAIL, 
                source.OWNER_GET_DIV == 1, 
                source.SHOP_ITEM_CODE, 
                source.TICKET_ITEM_CODE, 
                source.TICKET_ITEM_NAME, 
                source.TICKET_AMOUNT, 
                source.TICKET_UNIT_NAME, 
                SAUtility.IsNullOrEmpty(source.TICKET_FILE_PATH) ? string.Empty : "RES_ID_I" + source.TICKET_FILE_PATH + "_ICON", 
                SAUtility.IsNullOrEmpty(source.END_DATE) ? DateTime.MaxValue : DateTime.Parse(source.END_DATE), 
                (SkinShopInfo.SkinIconDiv)source.ICON_DIV, 
                loader
            );
    }
}
