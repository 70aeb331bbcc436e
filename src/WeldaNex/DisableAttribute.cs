// The game's own framework (WeldaNex): marks a serialized field as shown read-only in the inspector.
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// インスペクタで編集不可として表示するフィールドの印
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class DisableAttribute : PropertyAttribute
	{
	}
}
