/*
 * Builds editor parts, which carry color variants, from a server parts entry or from an
 * EmblemInfo. The mapping matches EmblemPartsMapper, and each source's color list is passed along.
 */
using WeldaNex;
using UnityEngine;

/// <summary>
/// EmblemPartsEditor生成ロジック
/// </summary>
public static class EmblemPartsMapper_Editor
{
    /// <summary>
    /// PartsInfoからEmblemPartsEditor生成
    /// </summary>
    /// <param name="source">パーツ情報</param>
    /// <param name="loader">リソースローダー</param>
    /// <returns></returns>
    public static EmblemParts_Editor ToEmblemParts_Editor(this API_emblem_getEmblem.partsInfo source, SAResourceLoadHelper loader = null)
    {
        // No selected color is passed here, so the editor constructor picks the first entry of the
        // server's color list.
        return new EmblemParts_Editor(
            (EmblemParts.PARTS_DIV)(source.PARTS_DIV - 600),
            "RES_ID_I" + source.FILE_PATH,
            source.ITEM_NAME,
            source.ITEM_CODE,
            loader,
            source.COLOR_LIST);
    }

    /// <summary>
    /// EmblemInfoからEmblemPartsEditor生成
    /// </summary>
    /// <param name="source">エンブレム情報</param>
    /// <param name="loader">リソースローダー</param>
    /// <returns></returns>
    public static EmblemParts_Editor ToEmblemParts_Editor(this EmblemInfo source, SAResourceLoadHelper loader  = null, int selectedColorType = 0)
    {
        // A selectedColorType of 0 lets the constructor pick the first entry of ColorList. With a
        // null ColorList no variant is chosen and the selection stays 0.
        return new EmblemParts_Editor(
            (EmblemParts.PARTS_DIV)source.ItemDiv,
            "RES_ID_I" + source.ItemCode,
            "装備中パーツ",
            source.ItemCode,
            loader,
            source.ColorList,
            selectedColorType);
    }
}
