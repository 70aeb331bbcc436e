using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// [武器一覧取得]定義
/// </summary>
public class API_weapon_getList : ApiParserBase
{
	/// <summary>
	/// total is sent separately from the list. Nothing here ties it to aryEquipInfo.Count, and the
	/// list starts empty.
	/// </summary>
	public class result
	{
		public int total;
		public List<aryEquipInfo> aryEquipInfo = new List<aryEquipInfo>();
	}

	// 所持武器情報
	public class aryEquipInfo
	{
		public int EQUIPMENT_ID;			// 武器管理ID
		public int GUARDIAN_TYPE;			// 装備しているキャラクタのキャラ種別
		public int ITEM_CODE;				// 武器アイテムコード
		public string ITEM_NAME;			// 武器名
		public int ITEM_DIV_CODE;			// アイテム区分コード
		public string FILE_PATH;			// ファイルパス
		public string ITEM_DETAIL;			// 説明文
		public int RARE_RANK;				// レアランク 0:ノーマル 1:レア 2:スーパーレア 3:超レア 4:伝説
		public int USE_FLG;					// 仕様中フラグ 0:通常中 1:使用中
		public int LEVEL;					// 現在レベル
		public int MAX_LEVEL;				// 最大レベル
		public int WEAPON_DIV;				// 武器区分 1:剣 2:槍 3:双剣 4:弓
		public int ATTRIBUTE_CODE;			// 属性コード
		public int ATTACK_PLUS;				// 攻撃力加点
		public int DEFENSE_PLUS;			// 防御力加点
		public int SPEED_PLUS;				// スピード加点
		public int ITEM_COST;				// アイテムコスト
		public int GROWTH_HP;				// HP成長値
		public int GROWTH_ATTACK;			// 攻撃力成長値
		public int GROWTH_DEFENSE;			// 防御力成長値
		public int GROWTH_SPEED;			// スピード成長値
		public int SKILL_GROUP_CODE;		// スキルグループコード
		/// <summary>
		/// The field shares its type's name, so inside aryEquipInfo the name SKILL_INFO in an
		/// expression means this list.
		/// </summary>
		public List<SKILL_INFO> SKILL_INFO = new List<SKILL_INFO>();		// スキル情報
	}

	// スキル情報
	public class SKILL_INFO
	{
		public int SKILL_GROUP_CODE;		// スキルグループコード
		public string SKILL_NAME;			// スキル名
		public string FILE_PATH;			// ファイルパス
		public string SKILL_EFFECT_DETAIL;	// スキル効果詳細
		public int SKILL_DIV;				// スキル区分 1:パッシブ 2:アクティブ
		/// <summary>
		/// Per the comments, values 1 to 4 line up with WEAPON_DIV 1 to 4 (for example, 2 is spear
		/// technique for weapon 2, spear), and 0 is general. RARE_RANK and SKILL_RANK share the
		/// same 0 to 4 scale.
		/// </summary>
		public int SKILL_TYPE_DIV;			// スキルタイプ区分 0:通常 1:剣技 2:槍技 3:双剣技 4:弓矢技
		public int SKILL_RANK;				// スキルランク 0:ノーマル 1:レア 2:スーパーレア 3:超レア 4:伝説
		public int SKILL_COST_1;			// スキルコスト1
		public int SKILL_COST_2;			// スキルコスト2
		public string SPECIAL_MOTION_FILE_PATH;	// 特殊モーションファイルパス
		public int WAKE_EFFECT_CODE;		// ウェイクエフェクトコード
		public int DMG_RATIO;				// 与えるダメージ倍率
		public int ATTACK_COUNT;			// 攻撃回数
		public int TARGET_RANGE;			// 攻撃対象範囲
		public int LOWEST_HIT_KIND;			// 最低攻撃詳細区分（どの攻撃回数まではヒット確定か）
		/// <summary>
		/// Starts empty, so a skill without effects reads as zero entries.
		/// </summary>
		public List<SKILL_EFFECT_INFO> SKILL_EFFECT_INFO = new List<SKILL_EFFECT_INFO>();	// スキル効果情報
	}

	// スキル効果情報
	public class SKILL_EFFECT_INFO
	{
		public int SKILL_EFFECT_CODE;		// スキル効果コード
		public int SKILL_EFFECT_DIV;		// スキル効果区分　下記の表の通り
		public int TARGET_DIV;				// 効果対象区分	1:自分　2:敵　3:範囲
		public int TARGET_RANGE;			// 効果対象範囲
		public int DMG_RATIO;				// ダメージ倍率
		public int DEBUFF_PCT;				// デバフ確率
		public int ADD_TRIGGER;				// 追加効果トリガー
		public int HP_PLUS;					// HP加算
		public int ATTACK_PLUS;				// 攻撃力加算
		public int DEFENSE_PLUS;			// 防御力加算
		public int SPEED_PLUS;				// スピード加算
		public int HIT_PLUS;				// 命中加算
		public int AVOID_PLUS;				// 回避加算
		public int HP_PCT;					// HP割合
		public int ATTACK_PCT;				// 攻撃力割合
		public int DEFENSE_PCT;				// 防御力割合
		public int SPEED_PCT;				// スピード割合
		public int EFFECT_TURN;				// 効果ターン数
		public int OPT_1;
	}
}
