/// <summary>
/// LitJson maps fields by name, so each field must match its JSON key exactly.
/// </summary>
public class API_takeover_generateNewPassword : ApiParserBase
{
    /// <summary>
    /// もし変更が必要になったときにラッパークラスを書き換えましょう
    /// </summary>
    public class result
    {
        /// <summary>
        /// パスワード
        /// </summary>
        public string PASSWORD; 

        /// <summary>
        /// uid
        /// </summary>
        public string UID;

        /// <summary>
        /// NGワードバージョン
        /// </summary>
        public int versionNGW;
    }
}
