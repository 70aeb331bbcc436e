/// @file UIScreenTutorial.cs
/// ＠brief チュートリアル用Screenクラス定義
using WeldaNex;

/// <summary>
/// UIScreenTutorial
/// </summary>
public class UIScreenTutorial : SAUIScreenBase
{
}
