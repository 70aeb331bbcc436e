/*
 * Text lookup by key; GetText as written ignores its key and always returns null.
 */
namespace WeldaNex
{
    /// <summary>
    /// 言語管理クラス。
    /// スプレッドシート側も参照
    /// </summary>
    public class SALanguageManager
    {
        public static string GetText( string keyText ) {

            return null;
        }
    }
}
