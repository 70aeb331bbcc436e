// The game's own code, missing from the first commit, written from its callers: the words a skill's detail text and the
// battle's pop-up texts are made of (EntityBase.GetDetailText, TargetFilter.GetDetailText, the SkillCode entities).
// The words are those the comments of SKILL_EFFECT_DIV, STATUSERROR_CODE, TARGET_DIV and TIMING_CODE give.
namespace MGDef.SKILL
{
	/// <summary>
	/// Turns skill enum values into the Japanese words that detail texts and pop-ups are assembled
	/// from. Every method is a stateless switch, so they can be called in any order and their
	/// results combined freely, and none of them throws for a value it does not know.
	/// </summary>
	public static class DetailText
	{
		/// <summary>
		/// Each effect kind has its own case; any value without one falls through to the empty
		/// string below, so a caller that concatenates words just leaves that part out.
		/// </summary>
		public static string getSkillDetailStrWard(SKILL_EFFECT_DIV div)
		{
			switch (div)
			{
				case SKILL_EFFECT_DIV.CODE0010_ATTACK: return "攻撃効果";
				case SKILL_EFFECT_DIV.CODE0011_DAMAGE_DEAL: return "ダメージ与妨害";
				case SKILL_EFFECT_DIV.CODE0020_BUFF: return "バフ付加";
				case SKILL_EFFECT_DIV.CODE0021_DEBUFF: return "デバフ付加";
				case SKILL_EFFECT_DIV.CODE0022_RECOVERY: return "回復効果";
				case SKILL_EFFECT_DIV.CODE0023_REFARENCE_PARAM: return "ステータス参照効果";
				case SKILL_EFFECT_DIV.CODE0024_PARAM_BASE_CHANGE: return "指定効果";
				case SKILL_EFFECT_DIV.CODE0025_SET_PARAM: return "ステータス変更効果";
				case SKILL_EFFECT_DIV.CODE0026_BOTTOM_POWER: return "ステータス下限効果";
				case SKILL_EFFECT_DIV.CODE0030_CHANGE_MOVE_TYPE: return "移動タイプ変更";
				case SKILL_EFFECT_DIV.CODE0031_CHANGE_ATTACK_COUNT: return "攻撃回数変更";
				case SKILL_EFFECT_DIV.CODE0032_CHANGE_ATTACK_RANGE: return "攻撃範囲変更";
				case SKILL_EFFECT_DIV.CODE0033_CHANGE_ATTACK_TARGET: return "攻撃対象変更";
				case SKILL_EFFECT_DIV.CODE0034_CHANGE_CHARGE_GAUGE: return "溜ゲージ攻撃変更";
				case SKILL_EFFECT_DIV.CODE0035_DECREMENT_CHARGE_GAUGE: return "溜ゲージ減少";
				case SKILL_EFFECT_DIV.CODE0036_CROSSFIRE_GAUGE_UP: return "溜ゲージ増加";
				case SKILL_EFFECT_DIV.CODE0040_SET_SHIELD: return "シールド装備";
				case SKILL_EFFECT_DIV.CODE0041_THRUST_SHIELD: return "シールド貫通";
				case SKILL_EFFECT_DIV.CODE0042_DAMAGE_REDUCE: return "ダメージ減少";
				case SKILL_EFFECT_DIV.CODE0043_DAMAGE_REFLECTION: return "ダメージ跳ね返し";
				case SKILL_EFFECT_DIV.CODE0044_DAMAGE_SUCK: return "ダメージ吸収";
				case SKILL_EFFECT_DIV.CODE0045_WEAK_ATTACK_UP: return "弱点攻撃進化";
				case SKILL_EFFECT_DIV.CODE0046_WEAK_DAMAGE_UP: return "弱点ダメージ増加";
				case SKILL_EFFECT_DIV.CODE0050_DEATH: return "死亡処理";
				case SKILL_EFFECT_DIV.CODE0051_REGIST_DEATH: return "死亡登録";
				case SKILL_EFFECT_DIV.CODE0060_ADD_CONDITIONERROR: return "状態異常付加";
				case SKILL_EFFECT_DIV.CODE0061_REGIST_CONDITIONERROR: return "状態異常登録";
				case SKILL_EFFECT_DIV.CODE0062_CANCEL_CONDITIONERROR: return "状態異常解除";
				case SKILL_EFFECT_DIV.CODE0063_CANCEL_BUFF: return "バフ解除";
				case SKILL_EFFECT_DIV.CODE0064_CANCEL_DEBUFF: return "デバフ解除";
				case SKILL_EFFECT_DIV.CODE0065_REGIST_BUFF: return "バフ登録";
				case SKILL_EFFECT_DIV.CODE0066_REGIST_DEBUFF: return "デバフ登録";
				case SKILL_EFFECT_DIV.CODE0070_PUT_OBJECT: return "マップ変更";
				case SKILL_EFFECT_DIV.CODE0071_REMOVE_OBJECT: return "マップ削除";
				case SKILL_EFFECT_DIV.CODE0072_DIG_ITEM: return "アイテム出現";
				case SKILL_EFFECT_DIV.CODE0073_CHANGE_FLOOR: return "フロア変更";
				case SKILL_EFFECT_DIV.CODE0074_FORCE_MOVE: return "強制移動";
				case SKILL_EFFECT_DIV.CODE0080_SUMMON: return "召喚実行";
				case SKILL_EFFECT_DIV.CODE0081_SACRIFICE: return "召喚解除";
				case SKILL_EFFECT_DIV.CODE0082_SHAPECHANGE: return "形態変化";
				case SKILL_EFFECT_DIV.CODE0090_WIN: return "勝利獲得";
				case SKILL_EFFECT_DIV.CODE0091_LOSE: return "敗北確定";
				case SKILL_EFFECT_DIV.CODE0100_REVIVAL: return "蘇生";
			}
			// Empty rather than null, so results can be joined or checked with
			// string.IsNullOrEmpty without a null test.
			return string.Empty;
		}

		/// <summary>
		/// ALL maps to a single phrase for every status error rather than to one error's name;
		/// codes without a case give an empty string.
		/// </summary>
		public static string getStatusErrorTypeWard(STATUSERROR_CODE code)
		{
			switch (code)
			{
				case STATUSERROR_CODE.POISON: return "毒";
				case STATUSERROR_CODE.POISON2: return "猛毒";
				case STATUSERROR_CODE.BURN: return "火傷";
				case STATUSERROR_CODE.PALSY: return "麻痺";
				case STATUSERROR_CODE.NUMBNESS: return "痺れ";
				case STATUSERROR_CODE.SLEEP: return "眠り";
				case STATUSERROR_CODE.STONE: return "石化";
				case STATUSERROR_CODE.SLOW: return "減速";
				case STATUSERROR_CODE.ALL: return "すべての状態異常";
			}
			return string.Empty;
		}

		/// <summary>
		/// Only the ten listed target kinds have words; EXECUTE_UNIT and TARGET_UNIT name the unit
		/// itself and the chosen target rather than a side.
		/// </summary>
		public static string getTargetDivWard(TARGET_DIV div)
		{
			switch (div)
			{
				case TARGET_DIV.ALL_HERO: return "全ヒーロー";
				case TARGET_DIV.ALL_CREATURE: return "全クリーチャー";
				case TARGET_DIV.PLAYER_ALL: return "味方全体";
				case TARGET_DIV.PLAYER_HERO: return "味方ヒーロー";
				case TARGET_DIV.PLAYER_CREATURE: return "味方クリーチャー";
				case TARGET_DIV.ENEMY_ALL: return "敵全体";
				case TARGET_DIV.ENEMY_HERO: return "敵ヒーロー";
				case TARGET_DIV.ENEMY_CREATURE: return "敵クリーチャー";
				case TARGET_DIV.EXECUTE_UNIT: return "自身";
				case TARGET_DIV.TARGET_UNIT: return "対象";
			}
			return string.Empty;
		}

		/// <summary>
		/// Each range word ends in the particle の, so it can sit directly before a target word:
		/// getRangeDivWard(TARGET_RANGE.SAME_LINE) + getTargetDivWard(TARGET_DIV.ENEMY_ALL) gives
		/// "同じ行の敵全体". NONE, NORMAL_ATTACK, BACK_ATTACK, SAME_PANEL_SLOW, PANEL_X and PANEL_CROSS
		/// have no case and give an empty string, so the target word then stands alone.
		/// </summary>
		public static string getRangeDivWard(TARGET_RANGE range)
		{
			switch (range)
			{
				case TARGET_RANGE.PANEL_ALL: return "全パネルの";
				case TARGET_RANGE.SAME_COLUMN: return "同じ列の";
				case TARGET_RANGE.SAME_LINE: return "同じ行の";
				case TARGET_RANGE.SAME_PANEL: return "同じパネルの";
				case TARGET_RANGE.LINE_FRONT: return "前列の";
				case TARGET_RANGE.LINE_MIDDLE: return "中列の";
				case TARGET_RANGE.LINE_BACK: return "後列の";
			}
			return string.Empty;
		}

		/// <summary>
		/// The ten sort kinds come in UPPER/LOWER pairs for ATK, max HP, SPD, current HP and damage
		/// rate; the two words of a pair share the stat and differ only in the closing high or low.
		/// </summary>
		public static string getSortDivWard(SORT_DIV sort)
		{
			switch (sort)
			{
				case SORT_DIV.ATK_UPPER: return "ATKが高い";
				case SORT_DIV.ATK_LOWER: return "ATKが低い";
				case SORT_DIV.HPMAX_UPPER: return "最大HPが高い";
				case SORT_DIV.HPMAX_LOWER: return "最大HPが低い";
				case SORT_DIV.SPD_UPPER: return "SPDが高い";
				case SORT_DIV.SPD_LOWER: return "SPDが低い";
				case SORT_DIV.HPNOW_UPPER: return "HPが高い";
				case SORT_DIV.HPNOW_LOWER: return "HPが低い";
				case SORT_DIV.DAMAGE_RATE_UPPER: return "ダメージ率が高い";
				case SORT_DIV.DAMAGE_RATE_LOWER: return "ダメージ率が低い";
			}
			return string.Empty;
		}

		/// <summary>
		/// Only the six STEP_ timings have words, each ending in まで so it reads as lasting until
		/// that step; any other timing gives an empty string.
		/// </summary>
		public static string getEndTimingWard(TIMING_CODE timing)
		{
			switch (timing)
			{
				case TIMING_CODE.STEP_TURN_START: return "ターンスタートまで";
				case TIMING_CODE.STEP_MOVE: return "移動まで";
				case TIMING_CODE.STEP_CROSS_FIRE: return "クロスファイアーまで";
				case TIMING_CODE.STEP_GUARDIAN: return "ガーディアン攻撃まで";
				case TIMING_CODE.STEP_TURN_END: return "ターンエンドまで";
				case TIMING_CODE.STEP_ATTACK: return "攻撃まで";
			}
			return string.Empty;
		}

		public static string getMoveTypeWard(MOVE_TYPE type)
		{
			return "移動タイプ変更";
		}

		/// <summary>
		/// Unlike the other getters, the fallback is not empty: RANDOM, which has no case, and any
		/// other unlisted value get the generic forced-move word, the same one
		/// getSkillDetailStrWard returns for CODE0074_FORCE_MOVE.
		/// </summary>
		public static string getForceMoveTypeStrWard(FORCE_MOVE_TYPE type)
		{
			switch (type)
			{
				case FORCE_MOVE_TYPE.PUSH: return "押し出し";
				case FORCE_MOVE_TYPE.PULL: return "引き寄せ";
				case FORCE_MOVE_TYPE.RIGHT: return "右へ移動";
				case FORCE_MOVE_TYPE.LEFT: return "左へ移動";
			}
			return "強制移動";
		}
	}
}
