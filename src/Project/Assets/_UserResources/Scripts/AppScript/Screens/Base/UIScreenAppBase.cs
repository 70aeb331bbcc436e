using WeldaNex;
using UnityEngine;

/// <summary>
/// スクリーン親(アプリ用)
/// </summary>
public abstract class UIScreenAppBase : SAUIScreenBase
{
    #region メソッド

    /// <summary>
    /// WWW用のAPIなど最終的に取って初期化する全体的に使用するようなものを宣言
    /// </summary>
    public static void CallPreWWWAPI()
    {
    }

    #endregion
}
