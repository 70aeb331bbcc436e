using UnityEngine;
using MGDef;

namespace SkillCode0011
{
	/// <summary>
	/// 修正攻撃(単発)
	/// </summary>
    public class ParsedEffectMaster : SkillCode0010.ParsedEffectMaster
    {
		/// <summary>
		/// Inherits 0010's behaviour but overrides the type so SkillCode0011.Entity is used.
		/// </summary>
		public ParsedEffectMaster() {}
		
		/// <summary>
		/// 対応するEntityのタイプ取得
		/// </summary>
		/// <returns>タイプ</returns>
		public override System.Type GetEntityType { get{ return typeof(Entity); }}
    }
}
