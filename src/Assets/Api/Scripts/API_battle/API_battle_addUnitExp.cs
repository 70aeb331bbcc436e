/*
 * Defines the shape of a battle-result experience response. The result object holds per-unit
 * experience and stat changes, the hero's outcome, a base experience amount and three bonus
 * records, and each bonus record carries its own list of gauge steps.
 */
using UnityEngine;
using System.Collections.Generic;

/** バトル結果画面キャラ経験値取得API格納クラス
 *
 * @version 1.10 / 2012.11.15	create
 */
public class API_battle_addUnitExp : ApiParserBase
{
	public class result
	{
		/// <summary>
		/// Starts as an empty list rather than null, so a fresh result can be looped over without a
		/// null check.
		/// </summary>
		public List<unitResultInfo> unitResultList = new List<unitResultInfo>();
		public heroResultInfo heroResultInfo;
		public int baseGetExp;
		public bonusInfo winBonusInfo;
		public bonusInfo affinityBonusInfo;
		public bonusInfo premiumBonusInfo;
		public int actionDisabledFlg;
		public int resultDiv;							// 胸像挑戦結果（1：試練失敗 2：試練成功 3：合成成功1回目 4：合成成功2回目以降）NO_BUST -1
		public string resultText;						// 胸像挑戦用 結果テキスト
		public string bonusFreeText;						// フリーバトル用 ボーナスありテキスト
	}

	public class heroResultInfo
	{
		public API_common.charaInfo charaInfo;
		public API_common.heroLevelUpInfo heroLevelUpInfo;
		public int GET_EXP;
	}

	public class unitResultInfo
	{
		public API_common.charaInfo charaInfo;
		public int BEFORE_NEXT_LEVEL_EXP;
		public int NEXT_LEVEL_EXP;
		public int BEFORE_INTERVAL_GET_EXP;
		public int INTERVAL_GET_EXP;
		public int BEFORE_LEVEL;
		public int CURRENT_LEVEL;
		public int BEFORE_ATTACK;
		public int BEFORE_SPEED;
		public int BEFORE_HP;
		public int ATTACK_PLUS;
		public int SPEED_PLUS;
		public int HP_PLUS;
		public int GET_EXP;
	}

	public class bonusInfo
	{
		public int ENABLED_FLG;
		public int OPERATOR;
		public int VALUE;
		/// <summary>
		/// Each entry pairs a VALUE with a GET_EXP figure. The list starts empty, never null.
		/// </summary>
		public List<gaugeScaleInfo> gaugeScaleList = new List<gaugeScaleInfo>();
		public int deckAffinityUnitRatio;					// 同属性ボーナスが開始になるコストの割合
		public int deckAffinityUnitCost;					// 同属性キャラの総コスト
		public int deckTotalCost;							// デッキ全体のコスト
	}

	public class gaugeScaleInfo
	{
		public int VALUE;
		public int GET_EXP;
	}
}
