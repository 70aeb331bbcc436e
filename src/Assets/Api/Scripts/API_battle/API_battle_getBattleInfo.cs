/*
 * Defines the shape of a battle setup response. The result object gathers both players' profiles
 * and decks, the area and field definitions, capture items, previously captured units, battle logs
 * and unit types, and the nested classes give each part its fields.
 */
using UnityEngine;
using System.Collections.Generic;

/** バトル画面表示用情報取得API格納クラス
 *
 * @version 1.00 / 2012.08.28
 */
public class API_battle_getBattleInfo : ApiParserBase
{
	public class result
	{
		public int battleId;
		public playerInfo myInfo;
		public playerInfo enemyPlayerInfo;
		public areaInfo areaInfo;
		public fieldInfo fieldInfo;
		/// <summary>
		/// Every list in this result starts empty rather than null. Object members such as myInfo
		/// or fieldInfo stay null until assigned, and heroLevelUpInfo is set to null explicitly.
		/// </summary>
		public List<deckInfo> deckInfo = new List<deckInfo>();
		public List<deckInfo> enemyDeckInfo = new List<deckInfo>();
		public List<captureItemInfo> captureItemInfo = new List<captureItemInfo>();
		public int continue_cost;
		public int quest_div;
		public int rndSeed;
		public int lastTurn;
		/// <summary>
		/// Holds slim position entries (DECK_ORDER, CHARA_ID, POSITION_CODE) rather than full
		/// deckInfo records.
		/// </summary>
		public List<position> lastDeckInfo = new List<position>();
		public int openQuestMapCode;
		public int openQuestMapDivGroup;
		public int autoDiv;
		public List<capturedInfo> capturedList = new List<capturedInfo>();
		public int enableCaptureFlg;
		public int battleMapCode;
		public int CONTINUE_DISABLED_FLG;
		public List<API_common.battleLog> myBattleLog = new List<API_common.battleLog>();
		public List<API_common.battleLog> enemyBattleLog = new List<API_common.battleLog>();
		public API_common.heroLevelUpInfo heroLevelUpInfo = null;
		public List<unitTypeInfo> unitTypeList = new List<unitTypeInfo>();

	}

	public class areaInfo
	{
		public string QUEST_AREA_CODE;
		public string QUEST_AREA_NAME;
		public string QUEST_AREA_FILE_PATH;
		public string QUEST_AREA_EFFECT_PATH;
		public int WIN_DIV;
		public int TURN;
		public int LIMIT_TIME;
		public int DISP_AREA_STEP;
		public int MAX_AREA_STEP;
		/// <summary>
		/// AMBIENT_R, AMBIENT_G and AMBIENT_B are stored as three separate ints.
		/// </summary>
		public int AMBIENT_R;
		public int AMBIENT_G;
		public int AMBIENT_B;
	}

	public class fieldInfo
	{
		public int BATTLE_FIELD_CODE;
		public string FIELD_NAME;
		public string FIELD_FILE_PATH;
		public int ATTRIBUTE_CODE;
		public int FIELD_TYPE;
		public int FIELD_TYPE_VALUE;
		public int CHOICE_LIMIT_SECOND;
		/// <summary>
		/// FIELD_DROP_INFO and FIELD_ITEM_LIST share the same element type, whose name matches the
		/// first list's. Both lists start empty.
		/// </summary>
		public List<FIELD_DROP_INFO> FIELD_DROP_INFO = new List<FIELD_DROP_INFO>();
		public List<FIELD_DROP_INFO> FIELD_ITEM_LIST = new List<FIELD_DROP_INFO>();
		public int MODEL_INDEX;
		public string BGM_FILE_PATH;
	}

	/// <summary>
	/// Each drop record repeats BATTLE_FIELD_CODE, so an entry carries its field code alongside its
	/// item data and DROP_RATE.
	/// </summary>
	public class FIELD_DROP_INFO
	{
		public int BATTLE_FIELD_CODE;
		public int DROP_ID;
		public int ITEM_CODE;
		public string ITEM_NAME;
		public int EFFECT_TYPE;
		public int EFFECT_VALUE;
		public int DROP_RATE;
		public string FILE_PATH;
	}

	public class playerInfo
	{
		public int USER_ID;
		public string USER_NAME;
		public string EMBLEM_DATA;
		public int SELECT_JUDGE_RANGE;
		public int READ_SELECT_JUDGE_RANGE;
		public int THINK_RANK;
		public int GAMBLER_RATE;
		/// <summary>
		/// LOGIC_DATA and LOGIC_DATA_READ are two separate lists of the same logicInfo shape, next
		/// to SELECT_JUDGE_RANGE and READ_SELECT_JUDGE_RANGE.
		/// </summary>
		public List<logicInfo> LOGIC_DATA = new List<logicInfo>();
		public List<logicInfo> LOGIC_DATA_READ = new List<logicInfo>();
		public string CHARA_NAME;
		public string MASCOT_MOTION_FILE_PATH;
		public string MASCOT_FILE_PATH;
		public int NPC_FLG;							// NPCかどうか
	}

	public class deckInfo
	{
		public API_common.charaInfo charaInfo;
		public int DECK_ORDER;
		public int POSITION_CODE;
		public int NOW_HP;
		public int BOSS_FLG;
		public int CAPTURE_DIFFICULTY;						// 捕獲したときのドロップ率補正
		public int CAPTURE_FLG;								// 捕獲可能かどうか
		public int OWNER_GET_FLG;							// 保持状態かどうか
	}

	public class captureItemInfo
	{
		public string ITEM_NAME;
		public int ITEM_CODE;
		public string FILE_PATH;
		public int RARE_RANK;
		public int ITEM_EASE_CAUGHT;
		public int COUNT;
	}

	/// <summary>
	/// Every member is a plain int, and THINK_RANK also appears on playerInfo.
	/// </summary>
	public class logicInfo
	{
		public int PHASE_DIV;
		public int THINK_RANK;
		public int SET_DAMAGE;
		public int GET_DAMAGE;
		public int ITEM_BUFF;
		public int ITEM_DEBUFF;
		public int ITEM_HEAL;
		public int ITEM_SKILL;
		public int SKILL_GET_BUFF;
		public int SKILL_GET_DEBUFF;
		public int SKILL_GET_HEAL;
		public int SKILL_SET_DEBUFF;
		public int FILL_PANEL;
		public int DONT_MOVE;
		public int MOVE_HORIZONTAL;
		public int MOVE_VERTICAL;
		public int DOWN_ENEMY;
		public int DOWN_ALLY;
		public int DOWN_MY_HERO;
		public int DOWN_ENEMY_HERO;
	}

	public class position
	{
		public int DECK_ORDER;
		public int CHARA_ID;
		public int POSITION_CODE;
	}

	public class capturedInfo
	{
		public API_common.charaInfo charaInfo;
		public int DECK_ORDER;
		public int QUEST_ID;
	}

	public class unitTypeInfo
	{
		public int UNIT_TYPE;
		public string UNIT_TYPE_NAME;
		public string UNIT_TYPE_FILE_PATH;
	}

}
