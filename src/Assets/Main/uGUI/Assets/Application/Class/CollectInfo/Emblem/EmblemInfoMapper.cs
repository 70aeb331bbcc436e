/*
 * Turns an EmblemParts back into the division and five-digit code that EmblemInfo stores; a null
 * part becomes (0, 0).
 */
using UnityEngine;
using LitJson;
using WeldaNex;

/// <summary>
/// EmblemInfo生成ロジック
/// </summary>
public static class EmblemInfoMapper
{
    /// <summary>
    /// EmblemPartsからEmblemInfoを生成
    /// </summary>
    /// <param name="source">エンブレムパーツ</param>
    /// <returns></returns>
    public static EmblemInfo ToEmblemInfo(this EmblemParts source)
    {
        if (null == source)
        {
            return new EmblemInfo(0, 0);
        }

        // Pads the item code to eight digits and keeps the last five, so 60201000 gives "01000"
        // and an EmblemCode of 1000.
        return new EmblemInfo(
            (int)source.PartsDiv,
            int.Parse(
                string.Format("{0:D8}", source.PartsItemCode)
                .Substring(3, 5)));
    }
}
