using UnityEngine;

namespace MGDef.SKILL
{
	/// <summary>
	/// Each value equals the code in its trailing comment, so keep every value when adding or
	/// moving members.
	/// </summary>
	public enum SKILL_EFFECT_DIV
	{
		NONE = 0,     //0			定義無し

		/// <summary>
		/// Codes are grouped by tens, with gaps left so a new effect can join its group without
		/// renumbering.
		/// </summary>
		CODE0010_ATTACK = 10,					//0010	攻撃効果
		CODE0011_DAMAGE_DEAL = 11,				//0011	ダメージ与妨害

		CODE0020_BUFF = 20,		       //0020	バフ付加
		CODE0021_DEBUFF = 21,			//0021	デバフ付加
		CODE0022_RECOVERY = 22,			//0022	回復効果
        CODE0023_REFARENCE_PARAM = 23,		//0023	ステータス参照効果


        CODE0024_PARAM_BASE_CHANGE = 24,	//0024	指定効果
        CODE0025_SET_PARAM = 25,		//0025	ステータス変更効果		
        CODE0026_BOTTOM_POWER = 26,		//0026	ステータス下限効果		



		CODE0030_CHANGE_MOVE_TYPE = 30,		//0030	移動タイプ変更
		CODE0031_CHANGE_ATTACK_COUNT = 31,	//0031	攻撃回数変更
		CODE0032_CHANGE_ATTACK_RANGE = 32,	//0032	攻撃範囲変更
		CODE0033_CHANGE_ATTACK_TARGET = 33,	//0033	攻撃対象変更
		CODE0034_CHANGE_CHARGE_GAUGE = 34,	//0034	溜ゲージ攻撃変更
		CODE0035_DECREMENT_CHARGE_GAUGE = 35,	//0035	溜ゲージ減少
		CODE0036_CROSSFIRE_GAUGE_UP = 36,		//0036	溜ゲージ増加

		CODE0040_SET_SHIELD = 40,               //0040	シールド装備
		CODE0041_THRUST_SHIELD = 41,        //0041	シールド貫通
		CODE0042_DAMAGE_REDUCE = 42,        //0042   ダメージ減少
		CODE0043_DAMAGE_REFLECTION = 43,        //0043	ダメージ跳ね返し
		CODE0044_DAMAGE_SUCK = 44,        //0044	ダメージ吸収

		CODE0045_WEAK_ATTACK_UP = 45,        //0045	弱点攻撃進化
		CODE0046_WEAK_DAMAGE_UP = 46,        //0046	弱点ダメージ増加


		CODE0050_DEATH = 50,		//0050	死亡処理
		CODE0051_REGIST_DEATH = 51,        //0051	死亡登録

        
		CODE0060_ADD_CONDITIONERROR = 60,	//0060	状態異常付加
		CODE0061_REGIST_CONDITIONERROR = 61,	//0061	状態異常登録
		CODE0062_CANCEL_CONDITIONERROR = 62,	//0062	状態異常解除
		CODE0063_CANCEL_BUFF = 63,	//0063	バフ解除
		CODE0064_CANCEL_DEBUFF = 64,	//0064	デバフ解除
		CODE0065_REGIST_BUFF = 65,	//0065	バフ登録
		CODE0066_REGIST_DEBUFF = 66,	//0066	デバフ登録


		CODE0070_PUT_OBJECT = 70,	//0070	マップ変更
		CODE0071_REMOVE_OBJECT = 71,	//0071	マップ削除
		CODE0072_DIG_ITEM = 72,	//0072	アイテム出現
		CODE0073_CHANGE_FLOOR = 73,	//0073	フロア変更
        CODE0074_FORCE_MOVE = 74,   //0074  強制移動

        CODE0080_SUMMON = 80,	//0080	召喚実行
		CODE0081_SACRIFICE = 81,	//0081	召喚解除
		CODE0082_SHAPECHANGE = 82,	//0082	形態変化


		CODE0090_WIN = 90,	//0090	勝利獲得
		CODE0091_LOSE = 91,	//0091	敗北確定


		CODE0100_REVIVAL = 100,	//0100	蘇生


		/// <summary>
		/// Placement codes sit at 900 and above, well away from the in-battle groups.
		/// </summary>
		CODE0900_FIRST_SET = 900,	//0900	初期配置
		CODE0901_FORMATION = 901,	//0901	陣形配置


	}

	/// <summary>
	/// In each pair, the odd value is the UPPER variant and the next even value is the LOWER one; 0
	/// means no sort.
	/// </summary>
	public enum SORT_DIV
	{
		NONE = 0,

		ATK_UPPER = 1,
		ATK_LOWER = 2,
		HPMAX_UPPER = 3,
		HPMAX_LOWER = 4,
		SPD_UPPER = 5,
		SPD_LOWER = 6,
		HPNOW_UPPER = 7,
		HPNOW_LOWER = 8,
		DAMAGE_RATE_UPPER = 9,
		DAMAGE_RATE_LOWER = 10,


	}

	/// <summary>
	/// Codes 1 to 8 are single conditions, not bit flags, so they cannot be combined with OR.
	/// </summary>
	public enum STATUSERROR_CODE
	{
		NONE = 0,     //0			定義無し

		POISON = 1,         //1		毒
		POISON2 = 2,         //2		猛毒
		BURN = 3,         //3		火傷
		PALSY = 4,         //4		麻痺
		NUMBNESS = 5,         //5		痺れ
		SLEEP = 6,         //6		眠り
		STONE = 7,         //7		石化
		SLOW = 8,         //8		減速

		/// <summary>
		/// ALL is a value of its own; ORing 1 through 8 does not produce 9.
		/// </summary>
		ALL = 9,         //9		すべての状態異常
	}

	/// <summary>
	/// There is no NONE member, so a default of 0 reads as ATTACK.
	/// </summary>
	public enum STATUSERROR_EFFECT
	{
		ATTACK = 0,         //0		通常時に与えるダメージ
		CROSSFIRE = 1,         //1		クロスファイア時に与えるダメージ

		SUFFER_DAMAGE = 2,         //2		通常時に受けたダメージ
		SUFFER_GUARDIAN = 3,         //3		ガーディアン時に受けたダメージ
		SUFFER_CROSSFIRE = 4,         //4		クロスファイア時に受けたダメージ

		MOVE = 5,         //5		移動効果
		FORCED_MOVE = 6,         //6		強制移動効果
		EXCHANGE_MOVE = 7,         //7		入れ替え移動

		ERASE_DAMAGE = 8,         //8		状態異常固有のダメージ解消
		ERASE_MOVE = 9,         //9		状態異常固有の動作解消
	}

	/// <summary>
	/// The tens digit gives the scope: 1 and 2 span both sides, the 10s the player side, the 20s
	/// the enemy side, and the 30s are relative to the executing or targeted unit.
	/// </summary>
	public enum TARGET_DIV
	{
		NONE = 0,     //0			定義無し

		ALL_HERO = 1,         //1		
		ALL_CREATURE = 2,         //2		

		PLAYER_ALL = 10,         //10		プレイ中の味方全体
		PLAYER_HERO = 11,         //11		プレイ中の味方ヒーロー
		PLAYER_CREATURE = 12,         //12		プレイ中の味方クリーチャー

		ENEMY_ALL = 20,         //20		プレイ中の敵全体
		ENEMY_HERO = 21,         //21		プレイ中の敵ヒーロー
		ENEMY_CREATURE = 22,         //22		プレイ中の敵クリーチャー

		EXECUTE_UNIT = 30,         //30		効果要求ユニット
		TARGET_UNIT = 31,         //31		効果対象ユニット
		TARGET_UNIT_PLAYER = 32,         //32		効果対象ユニットと同じプレイヤー
		TARGET_UNIT_ENEMY = 33,         //33		効果対象ユニットと反対のプレイヤー
		TARGET_UNIT_EXCEPT_MINE = 34,         //34		効果対象ユニットと同じプレイヤーをのぞく
		TARGET_UNIT_PLAYER_EXCEPT_MINE = 35,         //35		効果対象ユニットと反対のプレイヤーをのぞく
		TARGET_UNIT_EXCEPT_MINE_CREATURE = 36,         //36		効果対象ユニットと同じプレイヤー か クリーチャー をのぞく
		TARGET_UNIT_PLAYER_EXCEPT_MINE_CREATURE = 37,         //37		効果対象ユニットと反対のプレイヤー か クリーチャー をのぞく

	}



}

namespace MGDef.SKILL
{
	/// <summary>
	/// Values are spaced by tens, with 30 to 110 for turn steps and 200 and above for immediate
	/// NOW_ reactions.
	/// </summary>
	public enum TIMING_CODE : int
	{
		NONE = 0,     //0		定義無し

		PASSIVE = 1,        //1		パッシブ共通
		PASSIVE_OWNER_ALIVE = 2,        //2		個体パッシブ生存時

		PLACEMENT = 10,         //10	初期配置時
		SUMMON = 11,         //11	召喚時

		/// <summary>
		/// PASSIVE2 is numbered right after SUMMON, matching its comment as the timing that follows
		/// summoning.
		/// </summary>
		PASSIVE2 = 12,         //12	個体パッシブ 召喚時の次のタイミング

		STEP_TURN_START = 30,         //30	ターンスタート
		STEP_MOVE = 40,         //40	移動
		STEP_MOVE_MOVED = 41,         //41	移動完了
		STEP_MOVE_NOMOVED = 42,         //42	移動終了

		STEP_ITEM_PICKUP = 50,         //50	アイテム取得時
		STEP_ITEM_PICKUPED = 51,         //51	相手のアイテム取得時
		STEP_SKILL_ITEM_PICKUP = 52,         //52	スキルアイテム取得時
		STEP_CURE_ITEM_PICKUP = 53,         //53	回復アイテム取得時

		STEP_CROSS_FIRE = 60,         //60	クロスファイアー時

		/// <summary>
		/// 61 and 62 bracket the crossfire step at 60, just as 81 and 82 bracket the guardian step
		/// at 80.
		/// </summary>
		STEP_BEFORE_PLAYER_CROSS_FIRE = 61,         //61	クロスファイアー前
		STEP_AFTER_PLAYER_CROSS_FIRE = 62,         //62	クロスファイアー後

		STEP_CHARGE_SKILL = 70,         //70	チャージスキル発動時

		STEP_GUARDIAN = 80,         //80	ガーディアン攻撃時

		STEP_BEFORE_PLAYER_GUARDIAN = 81,         //81	ガーディアン攻撃前
		STEP_AFTER_PLAYER_GUARDIAN = 82,         //82	ガーディアン攻撃後

		STEP_CAPTURE = 90,         //90	キャプチャ時

		STEP_TURN_END = 100,         //100	ターンエンド時


		STEP_ATTACK = 110,        //110	攻撃時


		NOW_ATTACK_EXECUTE = 200,         //200	攻撃成功時
		NOW_DAMAGE_EXECUTE = 210,         //210	ダメージを付与した時

		/// <summary>
		/// In 220 to 223 and 230 to 233 the last digit picks the damage kind: 0 normal, 1 attack, 2
		/// crossfire, 3 guardian. 224 and 225 fall outside this pattern.
		/// </summary>
		NOW_DEAL_DAMAGE = 220,         //220	通常ダメージを付与した時
		NOW_DEAL_ATTACK_DAMAGE = 221,         //221	攻撃ダメージを付与した時
		NOW_DEAL_CROSSFIRE_DAMAGE = 222,         //222	クロスファイアーダメージを付与した時
		NOW_DEAL_GUARDIAN_DAMAGE = 223,         //223	ガーディアンダメージを付与した時

        NOW_AFTER_PLAYER_CROSS_FIRE_SUCCESS = 224,         //224	クロスファイアー成功後
        NOW_AFTER_PLAYER_CROSS_FIRE_FAILURE = 225,         //225	クロスファイアー失敗後

        NOW_SUFFER_DAMAGE = 230,         //230	通常ダメージを受けた時
		NOW_SUFFER_ATTACK_DAMAGE = 231,         //231	攻撃ダメージを受けた時
		NOW_SUFFER_CROSSFIRE_DAMAGE = 232,         //232	クロスファイアーダメージを受けた時
		NOW_SUFFER_GUARDIAN_DAMAGE = 233,         //233	ガーディアンダメージを受けた時

		NOW_DEAD = 240,         //240	死亡確定時

		NOW_MOVED_BY_OTHER = 250,        //250	他者から移動させられた時
		NOW_MOVED = 251,        //251	移動完了処理時

		NOW_AWAKE = 260,        //260	覚醒時


	}

}
