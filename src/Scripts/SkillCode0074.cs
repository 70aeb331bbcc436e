/*
 * Pushes, pulls or slides targets across a nine-cell side grid, numbered 0–8 in rows of three.
 * ExecuteAction filters the supplied list to targets and skips any that fail the FORCED_MOVE
 * status check. For RANDOM it draws a concrete move type. It then steps the target cell by cell
 * until a grid edge is reached or checkForcedMove refuses the next cell. Only when the cell
 * changed does it play the effect, call moveCharacter, then ChrMove. Field items are then applied
 * to every processed target, moved or not. AffectAction only yields once.
 */
using MGDef;
using MGDef.SKILL;
using Skill;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CommonLogic;
using System;

namespace SkillCode0074
{
	/// <summary>
	/// 強制移動.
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
namespace SkillCode0074
{
	/// <summary>
	/// 強制移動発動時のスキル発現エンティティ.
	/// </summary>
	public class Entity : EntityBase
	{
		/// <summary>強制移動ID.</summary>
		FORCE_MOVE_TYPE _forceMoveId;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SkillCode0074.Entity"/> class.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="effBase">Eff base.</param>
		public Entity(MGChrParam owner, API_common.skillEffectInfo effBase)
			: base(owner, effBase)
		{
			// PARAM_1's number becomes the FORCE_MOVE_TYPE with that value, RANDOM included.
			_forceMoveId = (FORCE_MOVE_TYPE)Enum.Parse(typeof(FORCE_MOVE_TYPE), effBase.PARAM_1.ToString());
		}
		
		public Entity(Entity entity, MGChrParam affectOwner)
			:base(entity, affectOwner)
		{
			_forceMoveId = entity._forceMoveId;
		}
		
		/// <summary>強制移動ID.</summary>
		public FORCE_MOVE_TYPE ForceMoveId			{get{return _forceMoveId;}}
		
		public override ENDTIMING_MODE EndMode { get { return ENDTIMING_MODE.EXECUTE; } }
		
		/// <summary>
		/// 配布型スキルの詳細テキスト取得.
		/// </summary>
		/// <returns>The detail text delivered.</returns>
		protected override string GetDetailTextDelivered()
		{
			// The detail shows the stored type, so a RANDOM skill is described as RANDOM, not as
			// the type drawn later.
			string detailStr = DetailText.getForceMoveTypeStrWard(_forceMoveId);
			return detailStr;
		}
		
		/// <summary>付与者のアタック直前に発動するスキルエフェクト機能を実装します.付与者が効果対象</summary>
		/// <param name="targetList">対象の敵または味方リスト</param>
		/// <param name="uniqId">スキル効果保持キャラクターのユニークID</param>
		public override IEnumerator ExecuteAction(List<MGChrParam> targetList, int uniqId)
		{
            List<MGChrParam> targets = MGManager.BattleInfo.GetTargetList(AttachTargetFilter, Owner, targetList);
            // Cells 0, 3 and 6 form the column that stops a RIGHT move; 8, 5 and 2 form the column
            // that stops a LEFT move.
            List<int> right = new List<int>() {0, 3, 6};
            List<int> left = new List<int>() {8, 5, 2};
            foreach (MGChrParam target in targets) {
                // A target is left alone when this check returns false; checkForcedMove applies
                // the same check to a living character in a destination cell.
                if (!target.checkStatusErrorEffect(STATUSERROR_EFFECT.FORCED_MOVE)) continue;

                int changeCnt = 0;
                int moveNum = target.FieldNumber;
                FORCE_MOVE_TYPE moveType = _forceMoveId;
                
                // The draw uses the span from PUSH to LEFT + 1, and the parsed number replaces
                // moveType for this target only. Each target gets its own draw.
                if(_forceMoveId == FORCE_MOVE_TYPE.RANDOM){
                int num = MGManager.NetworkRandom.GetRangeNumber((int)FORCE_MOVE_TYPE.PUSH, (int)FORCE_MOVE_TYPE.LEFT + 1);
                moveType = (FORCE_MOVE_TYPE)Enum.Parse(typeof(FORCE_MOVE_TYPE), num.ToString());
				}
                // The text names the type actually used, so after a RANDOM draw it shows the drawn
                // direction.
                target.CreateText(DetailText.getForceMoveTypeStrWard(moveType));
				
					switch (moveType) {
					case FORCE_MOVE_TYPE.PUSH:
						// Steps of +3 stop at row 6–8. Example: from 1, with nothing refusing, it
						// goes to 4 and then 7; if checkForcedMove refuses 7, it stops at 4.
						while(moveNum < 6){
							if(!checkForcedMove(moveNum + 3, target.IsEnemy)) break;
							moveNum += 3;
						}
						if(moveNum != target.FieldNumber){
							target.playEffect("RES_ID_EF1005");
							MGManager.BattleInfo.moveCharacter(target.DeckID, target.IsEnemy, moveNum, false);
							MGManager.BattleInfo.ChrMove(target.IsEnemy);
						}
					break;
						
					case FORCE_MOVE_TYPE.PULL:
						// Mirror of PUSH: steps of −3 stop in row 0–2, so 7 can go to 4 and then
						// 1.
						while(moveNum > 2){
							if(!checkForcedMove(moveNum - 3, target.IsEnemy)) break;
							moveNum -= 3;
						}
						if(moveNum != target.FieldNumber){
							target.playEffect("RES_ID_EF1006");
							MGManager.BattleInfo.moveCharacter(target.DeckID, target.IsEnemy, moveNum, false);
							MGManager.BattleInfo.ChrMove(target.IsEnemy);
						}
					break;
						
					case FORCE_MOVE_TYPE.RIGHT:
						// From the LEFT column, one step of 2 reaches the RIGHT column directly.
						// Example: 5 goes to 3 and 8 goes to 6, while 4 moves 1 to reach 3. Only
						// the destination cell is checked, not the cell passed over.
						changeCnt = left.Contains(moveNum) ? 2 : 1;
						while(!right.Contains(moveNum)) {
							if(!checkForcedMove(moveNum - changeCnt, target.IsEnemy)) break;
							moveNum -= changeCnt;
						}
						if(moveNum != target.FieldNumber){
							target.playEffect("RES_ID_EF1005", (obj)=>{ obj.transform.localRotation = Quaternion.Euler(0f, 90f, 0f); });
							MGManager.BattleInfo.moveCharacter(target.DeckID, target.IsEnemy, moveNum, false);
							MGManager.BattleInfo.ChrMove(target.IsEnemy);
						}
					break;
						
					case FORCE_MOVE_TYPE.LEFT:
						// Mirror of RIGHT: 3 jumps by 2 to 5 and 4 moves 1 to 5. Only the landing
						// cell goes through checkForcedMove.
						changeCnt = right.Contains(moveNum) ? 2 : 1;
						while(!left.Contains(moveNum)) {
							if(!checkForcedMove(moveNum + changeCnt, target.IsEnemy)) break;
							moveNum += changeCnt;
						}
						if(moveNum != target.FieldNumber){
							target.playEffect("RES_ID_EF1005", (obj)=>{ obj.transform.localRotation = Quaternion.Euler(0f, -90f, 0f); });
							MGManager.BattleInfo.moveCharacter(target.DeckID, target.IsEnemy, moveNum, false);
							MGManager.BattleInfo.ChrMove(target.IsEnemy);
						}
					break;
				}
				
            // Runs after the switch for every target that passed the first check, whether it moved
            // or not.
            MGManager.StageInfo.ReflectionFieldItem(target);
			target.ExecuteItemEffect();
            }
    		yield return 0;
		}

        /// <summary>
        /// Returns true for an empty cell (getCharaID gives −1) and for a cell holding a dead
        /// character. It returns false only when a living occupant fails its own FORCED_MOVE check.
        /// </summary>
        public bool checkForcedMove(int num, bool isEnemy) {
            int targetIndex = MGManager.StageInfo.getCharaID(num, isEnemy);
            if (targetIndex != -1) {
                MGChrParam appTarget = MGManager.BattleInfo.getFieldChrParam(targetIndex, isEnemy);
                if (!appTarget.IsDead) {
                    if (!appTarget.checkStatusErrorEffect(STATUSERROR_EFFECT.FORCED_MOVE)) return false;
                }
            }
            return true;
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
