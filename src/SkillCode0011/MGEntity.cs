/*
 * A fixed-damage attack built on the normal attack entity. It reports itself as not a real attack,
 * so ExecuteAction skips the owner status check, target correction, reflection, tension gain and
 * attack-only skill requests, and each hit deals exactly AddDamage. PARAM_1 decides whether
 * shields still reduce hits to 1, and AffectAction attaches a copy of this entity to each target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MGDef; using SKILL = MGDef.SKILL;
using WeldaNex;

namespace SkillCode0011
{
    public class Entity : SkillCode0010.Entity
    {
		// プロパティ
		private bool				_isShieldHitAttack = true;	///< 防御を貫通して攻撃するかどうか

		/// <summary>
		/// ディープコピー用コンストラク(マスタ専用)
		/// </summary>
		/// <param name="effBase">サーバーから受信した効果データ</param>
        public Entity(MGChrParam owner, API_common.skillEffectInfo effBase) : base(owner, effBase)
        {
			// PARAM_1 of 0 keeps shields reducing hits to 1; any other value lets the hit ignore
			// shields and deal full fixed damage.
			_isShieldHitAttack = (effBase.PARAM_1 == 0) ? true : false;
        }

		/// <summary>
		/// Entity複製用
		/// </summary>
        public Entity(Entity entity, MGChrParam affectOwner) : base(entity, affectOwner)
        {
			_isShieldHitAttack = entity._isShieldHitAttack;
        }

		/// <summary>
		/// 効果処理の発動モードを取得する
		/// </summary>
		public override SKILL.ENDTIMING_MODE EndMode { get { return SKILL.ENDTIMING_MODE.EXECUTE; } }
		
		/// <summary>
		/// 攻撃としての判定があるか
		/// </summary>
		public override bool IsCode0010Attack { get { return false; } }
		
		/// <summary>
		/// 盾をはじいてダメージを与えるかどうか
		/// </summary>
		public override bool IsShieldHitAttack{ get { return _isShieldHitAttack; }}

        // スキル効果発動
        public override IEnumerator AffectAction(List<MGChrParam> targetList, int uniqId)
        {
			// 指定ターゲットのリスト取得
			var targets = MGManager.BattleInfo.GetTargetList(AttachTargetFilter, Owner, targetList, true);
			foreach(var prm in targets)
			{
				prm.playEffect("RES_ID_EF2001");
				// Each target gets its own copy owned by that target; the 0.4 second wait runs
				// once, after all targets.
				prm.AddEntityCrone(new Entity(this, prm));
			}
			
            yield return MGManager.WaitTime(0.4f);
        }

		/// <summary>
		/// アイテム効果欄のテキストを取得する(攻撃時文章)
		/// </summary>
		protected override string GetDetailTextDelivered()
		{
			return AddDamage + "のダメージ";
		}
		
		protected override int GetDamageParam(MGChrParam prm)
		{
			// Ignores both characters' stats: AddDamage 50 deals 50 before shields and no-damage
			// states apply.
			return AddDamage;
		}
    }
}
