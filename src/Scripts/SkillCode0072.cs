/*
 * Drops field items. The Entity keeps an item division from PARAM_1 and a count from PARAM_2.
 * ExecuteAction looks up the drop info for that division on the stage and stops at once if there
 * is none. Otherwise it shows the skill's wording over the owner and calls DropFieldItem count
 * times with the owner's side, then waits 0.4 s. AffectAction only yields once.
 */
using MGDef;
using MGDef.SKILL;
using Skill;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CommonLogic;

namespace SkillCode0072
{
	/// <summary>
	/// アイテム出現スキル.
	/// </summary>
	public class ParsedEffectMaster : Skill.ParsedEffectMaster
	{
		public ParsedEffectMaster()
		{
		}
		
		public override System.Type GetEntityType {
			get {
				return typeof(Entity);
			}
		}
	}
}
namespace SkillCode0072
{
	/// <summary>
	/// アイテム出現スキル.
	/// </summary>
	public class Entity : EntityBase
	{
		/// <summary>アイテム区分.</summary>
        int _itemDiv;
		
		/// <summary>出現数.</summary>
		int _count;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SkillCode0072.Entity"/> class.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="effBase">Eff base.</param>
		public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
			: base(owner, effBase)
		{
			// Kept as a raw int and used directly as the lookup key for GetDropItemInfo.
			_itemDiv = effBase.PARAM_1;
			// Used as the loop bound; zero or a negative value drops nothing.
			_count = effBase.PARAM_2;
		}
		
		public Entity(Entity entity, MGChrParam affectOwner)
			:base(entity, affectOwner)
		{
			_itemDiv = entity._itemDiv;
			_count = entity._count;
		}
		
		/// <summary>アイテム区分.</summary>
        public int ItemDiv	{ get {return _itemDiv;} }
		
		/// <summary>出現数.</summary>
		public int Count	{ get {return _count;} }
		
		public override ENDTIMING_MODE EndMode { get { return ENDTIMING_MODE.EXECUTE; } }
		
		/// <summary>
		/// 配布型スキルの詳細テキスト取得.
		/// </summary>
		/// <returns>The detail text delivered.</returns>
		protected override string GetDetailTextDelivered()
		{
			// The delivered detail is empty whatever the division or count.
			string detailStr = string.Empty;
			return detailStr;
		}
		
		/// <summary>付与者のアタック直前に発動するスキルエフェクト機能を実装します.付与者が効果対象</summary>
		/// <param name="targetList">対象の敵または味方リスト</param>
		/// <param name="uniqId">スキル効果保持キャラクターのユニークID</param>
		public override IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqId)
		{
            // Only the owner's side matters here; targetList and uniqId are not used.
            API_battle_getBattleInfo.FIELD_DROP_INFO info = MGManager.StageInfo.GetDropItemInfo(_itemDiv);
			// With no drop info, the method ends with no text, no drop and no wait.
			if(info == null) yield break;
			
			
			// The text shows before the drops, even when the count later turns out to be zero.
			Owner.CreateText(DetailText.getSkillDetailStrWard(SkillEffectDiv));
			
				// Example: a count of 3 calls DropFieldItem three times with the same info.
				// Owner.IsEnemy tells each drop which side it belongs to.
				for(int i=0;i<_count;i++){
				MGManager.StageInfo.DropFieldItem(info, Owner.IsEnemy);
				}
			// The wait happens only on the path where drop info was found.
			yield return MGManager.WaitTime(0.4f);
		}
		
		/// <summary>付与者のアタック直前に発動するスキルエフェクト機能を実装します.付与者が効果対象</summary>
		/// <param name="targetList">対象の敵または味方リスト</param>
		/// <param name="uniqId">スキル効果保持キャラクターのユニークID</param>
		public override IEnumerator AffectAction(List<MGChrParam> targetList ,int uniqId)
		{
			yield return 0;
		}
	}
}
