/*
 * Stores one emblem layer as a division digit and a five-digit code, and converts whole emblems
 * between a list of these and a single ID string. The string is one header character followed by
 * one fixed-width chunk per layer. GetEmblemInfoListFromEmblemID parses the string, and
 * GetEmblemIDFromEmblemInfoList writes the six-character form back. ItemCode rebuilds the
 * eight-digit item code that EmblemParts and resource IDs use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WeldaNex;
using UniRx;

/// <summary>
/// エンブレムの情報を格納するクラス
/// エンブレムIDをパースして持つ
/// </summary>
public class EmblemInfo
{
    #region きれいな変数リスト

    /// <summary>
    /// エンブレムパーツ基準値:600
    /// </summary>
    private const int EMBLEM_PARTS_BASE_DIV = 600;
    
    #endregion

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="itemDiv"></param>
    /// <param name="emblemCode"></param>
    public EmblemInfo(int itemDiv, int emblemCode)
    {
        ItemDiv = itemDiv;
        EmblemCode = emblemCode;
    }

    /// <summary>
    /// エンブレム識別区分
    /// </summary>
    public int ItemDiv{get;private set;}
    
    /// <summary>
    /// エンブレムコード
    /// </summary>
    public int EmblemCode{get;private set;}
    
    /// <summary>
    /// アイテムコード（パース後）
    /// </summary>
    public int ItemCode
    {
        // For example, ItemDiv 2 and EmblemCode 1000 give "602" + "01000", which is 60201000.
        get { return int.Parse(string.Format("{0:D3}", EmblemInfo.EMBLEM_PARTS_BASE_DIV + this.ItemDiv) + string.Format("{0:D5}", this.EmblemCode)); }
    }
    
    public List<API_emblem_getEmblem.colorInfo> ColorList {get;private set;}
    
    /// <summary>
    /// エンブレムパーツの文字列型の長さ
    /// </summary>
    private const int PARTS_STRING_LENGTH = 9;
    
    /// <summary>
    /// ヘッダー部分の文字列型の長さ
    /// </summary>
    private const int HEADER_STRING_LENGTH = 1;

    /// <summary>
    /// IDからエンブレム情報を取得
    /// </summary>
    /// <param name="emblemID"></param>
    /// <returns></returns>
    public static List<EmblemInfo> GetEmblemInfoListFromEmblemID(string emblemID)
    {
        // A 55-character ID is read in nine-character chunks, and an ID of any other length in
        // six-character chunks.
        int strLen = (emblemID.Length == 55) ? EmblemInfo.PARTS_STRING_LENGTH : EmblemInfo.PARTS_STRING_LENGTH - 3;

        // The length must be one header character plus whole chunks, for example 37 = 1 + 6 * 6. A
        // null ID throws when Length is read.
        if (emblemID.Length % strLen != EmblemInfo.HEADER_STRING_LENGTH)
        {
            throw new System.Exception("エンブレムIDの長さが不正です");
        }
 
        // Skips the header, then reads only the first six characters of each chunk: one digit of
        // division and five digits of code. Non-digit characters make int.Parse throw.
        return emblemID
            .Skip(EmblemInfo.HEADER_STRING_LENGTH)
            .Buffer(strLen)
            .Select(bufferCharArray => new String(bufferCharArray.ToArray()))
            .Select(partsString => new EmblemInfo(int.Parse(partsString.Substring(0, 1)), int.Parse(partsString.Substring(1, 5))))
            .ToList();
    }
    
    public static string GetEmblemIDFromEmblemInfoList(List<EmblemInfo> emblemInfoList)
    {
        // Writes the six-character form, so ItemDiv 2 with EmblemCode 1000 becomes "201000".
        // ItemDiv must be a single digit to keep each chunk six characters wide.
        return
            new StringBuilder()
                .chain(builder =>
                {
                    builder.Append("e");
                    emblemInfoList
                        .ForEach(emblemInfo =>
                            {
                                builder.Append(string.Format("{0:D1}", emblemInfo.ItemDiv));
                                builder.Append(string.Format("{0:D5}", emblemInfo.EmblemCode));
                            });
                })
            .ToString();
    }
}
