/// <summary>
/// APIレスポンス定義の基底
/// </summary>
public abstract class ApiParserBase
{
}
