using WeldaNex;

/// <summary>
/// Debug画面
/// </summary>
public class UIScreenDebug : SAUIScreenBase
{
}
