using UnityEngine;
using WeldaNex;


// 観戦一覧画面
public class UIScreenWatching : SAUIScreenBase
{
}
