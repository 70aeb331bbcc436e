using LitJson;
using WeldaNex;

/// <summary>
/// LitJson maps fields by name, so each field must match its JSON key.
/// </summary>
internal class API_ngword_nGWord : ApiParserBase
{
    /// <summary>
    /// もし変更が必要になったときにラッパークラスを書き換えましょう
    /// </summary>
    public class result
    {
        /// <summary>
        /// バージョン
        /// </summary>
        public int version; 
	    
        /// <summary>
        /// 文字列のリスト
        /// </summary>
        public string listNGword; 
    }
}
