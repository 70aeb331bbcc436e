/*
 * Repaints or erases panels on the field. The Entity keeps a PANEL_PAINT_TYPE from PARAM_1 and a
 * count from PARAM_2. ExecuteAction picks candidate panels from the stage, with the flags chosen
 * by mode and by the owner's side. It then draws up to count of them at random without repeats and
 * hands them to updateFieldRideEvenOnceFlg in the slot that matches the side and mode. Finally it
 * refreshes the ride flags and the panel colours, then waits 0.4 s. AffectAction only yields once.
 */
using System;
using MGDef;
using MGDef.SKILL;
using Skill;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CommonLogic;

namespace SkillCode0073
{
	/// <summary>
	/// 陣取り返し発動スキル.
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
namespace SkillCode0073
{
	/// <summary>
	/// 陣取り返し発動スキル.
	/// </summary>
	public class Entity : EntityBase
	{
		/// <summary>区分;ペイント/削除.</summary>
		PANEL_PAINT_TYPE _paintDiv;
		
		/// <summary>出現数.</summary>
		int _count;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SkillCode0073.Entity"/> class.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="effBase">Eff base.</param>
		public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
			: base(owner, effBase)
		{
			// The enum is parsed through PARAM_1's text, so the number selects the enum value with
			// that number.
			_paintDiv = (PANEL_PAINT_TYPE)Enum.Parse(typeof(PANEL_PAINT_TYPE), effBase.PARAM_1.ToString());
			_count = effBase.PARAM_2;
		}
		
		public Entity(Entity entity, MGChrParam affectOwner)
			:base(entity, affectOwner)
		{
			_paintDiv = entity._paintDiv;
			_count = entity._count;
		}
		
		/// <summary>区分;ペイント/削除.</summary>
		public PANEL_PAINT_TYPE PaintDiv	{ get {return _paintDiv;} }
		
		/// <summary>出現数.</summary>
		public int Count	{ get {return _count;} }
		
		public override ENDTIMING_MODE EndMode { get { return ENDTIMING_MODE.EXECUTE; } }
		
		/// <summary>
		/// 配布型スキルの詳細テキスト取得.
		/// </summary>
		/// <returns>The detail text delivered.</returns>
		protected override string GetDetailTextDelivered()
		{
			// PAINT gives, for example, 自陣マス変更+3 when the count is 3. Every other value falls to
			// the erase wording, 敵陣マス削除-3.
			string detailStr = string.Empty;
			if(_paintDiv == PANEL_PAINT_TYPE.PAINT) {
				detailStr = "自陣マス変更+" + _count;
			} else {
				detailStr = "敵陣マス削除-" + _count;
			}
			return detailStr;
		}
		
		/// <summary>付与者のアタック直前に発動するスキルエフェクト機能を実装します.付与者が効果対象</summary>
		/// <param name="targetList">対象の敵または味方リスト</param>
		/// <param name="uniqId">スキル効果保持キャラクターのユニークID</param>
		public override IEnumerator ExecuteAction(List<MGChrParam> targetList ,int uniqId)
		{
			// The effect plays on the owner before any panel is chosen.
			Owner.playEffect("RES_ID_EF2016");

            List<int> targetPanelList = new List<int>();
            List<int> sourcePanelList = new List<int>();
            // Painting reads the list with false and the owner's side. Every other mode reads it
            // with true and the opposite side.
            if (_paintDiv == PANEL_PAINT_TYPE.PAINT) {
                sourcePanelList = MGManager.StageInfo.getRaidPanelList(false, Owner.IsEnemy);
            } else {
                sourcePanelList = MGManager.StageInfo.getRaidPanelList(true, !Owner.IsEnemy);
            }

            // Draws at most count panels. If the source runs out, the remaining passes add
            // nothing; for example, a count of 4 with 2 candidates picks 2.
            for (int i = 0; i < _count; i++) {
                if (sourcePanelList.Count > 0) {
                    // The index is drawn from NetworkRandom rather than a local random source.
                    int index = MGManager.NetworkRandom.LotteryIndex(sourcePanelList);
                    targetPanelList.Add(sourcePanelList[index]);
                    // Removing the chosen value stops it from being drawn again in a later pass.
                    sourcePanelList.Remove(sourcePanelList[index]);
                }
            }

            // When painting, an enemy owner's panels go in the second slot and an ally owner's in
            // the first. When erasing, the slots are swapped and the third argument is true.
            if (_paintDiv == PANEL_PAINT_TYPE.PAINT) {
                if (Owner.IsEnemy) {
                    MGManager.StageInfo.updateFieldRideEvenOnceFlg(null, targetPanelList, false);
                } else {
                    MGManager.StageInfo.updateFieldRideEvenOnceFlg(targetPanelList, null, false);
                }
            } else {
                if (Owner.IsEnemy) {
                    MGManager.StageInfo.updateFieldRideEvenOnceFlg( targetPanelList, null, true);
                } else {
                    MGManager.StageInfo.updateFieldRideEvenOnceFlg( null, targetPanelList, true);
                }
            }

            // Both refresh calls run after the flag update, so the recomputed state and colours
            // include the new panels.
            MGManager.StageInfo.UpdateFieldRideFlg();
            MGManager.StageInfo.InitPanelColor();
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
