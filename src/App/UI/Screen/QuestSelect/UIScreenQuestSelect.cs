using UnityEngine;
using WeldaNex;


/// <summary>
/// ステージ選択とクエスト選択のスクリーン
/// </summary>
public class UIScreenQuestSelect : SAUIScreenBase
{
}
