using UnityEngine;
using WeldaNex;

/// <summary>
/// UIScreenRegist
/// </summary>
public class UIScreenRegist : SAUIScreenBase
{
}
