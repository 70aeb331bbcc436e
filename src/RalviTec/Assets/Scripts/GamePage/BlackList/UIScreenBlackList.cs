using UniRx;
using UnityEngine;

/// <summary>
/// ブラックリスト画面
/// </summary>
public class UIScreenBlackList : WeldaNex.SAUIScreenBase
{
}
