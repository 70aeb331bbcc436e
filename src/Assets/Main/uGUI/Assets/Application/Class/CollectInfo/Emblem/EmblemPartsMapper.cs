/*
 * Builds EmblemParts either from a server parts entry or from a parsed EmblemInfo, and forwards an
 * optional loader to the constructor, which creates one when none is given.
 */
using UnityEngine;
using LitJson;
using WeldaNex;

/// <summary>
/// EmblemParts生成ロジック
/// </summary>
public static class EmblemPartsMapper
{
    /// <summary>
    /// partsInfoからEmblemParts生成
    /// </summary>
    /// <param name="source"></param>
    /// <returns></returns>
    public static EmblemParts ToEmblemParts(this API_emblem_getEmblem.partsInfo source, SAResourceLoadHelper loader = null)
    {
        // Server divisions are offset by 600, so 603 becomes 3 (BACKGROUND) and 602 becomes 2
        // (DECAL).
        return new EmblemParts(
            (EmblemParts.PARTS_DIV)(source.PARTS_DIV - 600),
            "RES_ID_I" + source.FILE_PATH,
            source.ITEM_NAME,
            source.ITEM_CODE,
            loader);
    }

    /// <summary>
    /// EmblemInfoからEmblemParts生成
    /// </summary>
    /// <param name="source"></param>
    /// <param name="loader"></param>
    /// <returns></returns>
    public static EmblemParts ToEmblemParts(this EmblemInfo source, SAResourceLoadHelper loader = null)
    {
        // The resource ID uses the full eight-digit ItemCode, so division 2 with code 1000 gives
        // "RES_ID_I60201000". The name is a fixed label.
        return new EmblemParts(
            (EmblemParts.PARTS_DIV)source.ItemDiv,
            "RES_ID_I" + source.ItemCode,
            "装備中パーツ",
            source.ItemCode,
            loader);
    }
}
