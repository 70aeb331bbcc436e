using UnityEngine;
using MGDef;

namespace SkillCode0010
{
	/// <summary>
	/// 攻撃(単発)
	/// </summary>
    public class ParsedEffectMaster : Skill.ParsedEffectMaster
    {
		/// <summary>
		/// GetEntityType pairs this single-attack effect with SkillCode0010.Entity.
		/// </summary>
		public ParsedEffectMaster() {}
		
		/// <summary>
		/// 対応するEntityのタイプ取得
		/// </summary>
		/// <returns>タイプ</returns>
		public override System.Type GetEntityType { get{ return typeof(Entity); }}
    }
}
