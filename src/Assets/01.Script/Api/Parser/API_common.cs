/*
 * Holds the shared response shapes that the other parser classes reuse: character, skill, user,
 * skin, item, delivery and related records, each a nested class made of public fields. charaInfo
 * is the hub: it nests skill lists, a guardian, level-up steps and skins, and it appears again
 * inside getUnitResult, itemInfo and several endpoint results. Lists start empty through field
 * initializers, while single nested objects start null, so readers can loop over lists directly
 * but must null-check objects. Six types offer Clone, and only charaInfo and getUnitResult copy
 * anything below their own top level.
 */
using System.Collections.Generic;

using UnityEngine;
using LitJson;
public class API_common : ApiParserBase
{
	//キャラクター情報
	public class charaInfo
	{
		/// <summary>
		/// The three list fields below start as empty lists and GUARDIAN_INFO starts null; Clone
		/// relies on the lists being non-null.
		/// </summary>
		public int CHARA_ID;
		public int ITEM_CODE;
		public string ITEM_NAME;
		public int ITEM_DIV_CODE;
		public string ITEM_EFFECT_DETAIL;
		public string FILE_PATH;
		public string ITEM_DETAIL;
		public int RARE_RANK;
		public int USE_FLG;
		public int MAX_LEVEL;
		public int LEVEL;
		public int NEXT_LEVEL_EXP;
		public int INTERVAL_GET_EXP;
		public int TOTAL_ATTACK;
		public int TOTAL_DEFENSE;
		public int TOTAL_SPEED;
		public int TOTAL_HP;
		public int ATTRIBUTE_CODE;
		public int COST;
		public int VOICE_SET_NUMBER;
		public int SKIN_ITEM_CODE;
		public int MAIN_DECK_CODE;
		public int FINE_AFFINITY_1;
		public int FINE_AFFINITY_COST_1;
		public int AFFINITY_1;
		public int AFFINITY_COST_1;
		public int AFFINITY_2;
		public int AFFINITY_COST_2;
		public int UNIT_TYPE_1;
		public int UNIT_TYPE_2;
		public int UNIT_TYPE_3;
		public string UNIT_TYPE_NAME_1;
		public string UNIT_TYPE_NAME_2;
		public string UNIT_TYPE_NAME_3;
		public int GET_TIME;
		/// <summary>
		/// Each skillInfo carries its own effect list and target info, so a character's skills form
		/// a tree: skill, then effects, then targets with unit-type groups.
		/// </summary>
		public List<skillInfo> SKILL_INFO = new List<skillInfo>();
		public guardianInfo GUARDIAN_INFO;
		public int LIBRARY_NUMBER;
		public int POINT_RATE;
		public int OWNER_GET_DIV;
		public int OWNER_LOCK_FLG;
		public int LAYOUT_COUNT;
		public List<levelUpInfo> LEVEL_UP_INFO = new List<levelUpInfo>();
		public List<skinInfo> SKIN_LIST =  new List<skinInfo>();
		
		/// <summary>
		/// MemberwiseClone copies every value field and string reference; then the guardian gets
		/// its own copy and each list is replaced by a new list over the same elements. Adding or
		/// removing entries in the clone leaves the original alone, but element edits are shared.
		/// For example, with two skills, removing one from the clone leaves the original at two,
		/// while renaming clone.SKILL_INFO[0] also renames the original's first skill.
		/// </summary>
		public charaInfo Clone()
		{
			charaInfo charaInfoClone = (charaInfo)this.MemberwiseClone();
			
			// When GUARDIAN_INFO is null, the clone keeps the null from the memberwise copy.
			if (GUARDIAN_INFO != null)
			{
				charaInfoClone.GUARDIAN_INFO = GUARDIAN_INFO.Clone();
			}
			
			// The List constructor throws ArgumentNullException on a null source, so SKILL_INFO,
			// LEVEL_UP_INFO and SKIN_LIST must all be non-null when Clone runs.
			charaInfoClone.SKILL_INFO = new List<skillInfo>(SKILL_INFO);
			
			charaInfoClone.LEVEL_UP_INFO = new List<levelUpInfo>(LEVEL_UP_INFO);
			
			charaInfoClone.SKIN_LIST = new List<skinInfo>(SKIN_LIST);
			
			return charaInfoClone;
		}
	}
	
	//スキル情報
	public class skillInfo
	{
		public int SKILL_GROUP_CODE;
		public string SKILL_NAME;
		public string SKILL_DETAIL;
		public int SKILL_DIV;
		public int CHARGE_COUNT;
		public int START_TIMING_DIV;
		public skillTargetInfo START_TARGET_INFO;
		public int START_COUNT;
		public List<skillEffectInfo> SKILL_EFFECT_INFO = new List<skillEffectInfo>();
		
		/// <summary>
		/// Shallow copy only: the clone and the original share START_TARGET_INFO and the
		/// SKILL_EFFECT_INFO list, and charaInfo.Clone does not call this for its skills.
		/// </summary>
		public skillInfo Clone()
		{
			skillInfo skillInfoClone = (skillInfo)this.MemberwiseClone();
			return skillInfoClone;
		}
	}
	
	//スキル効果情報
	public class skillEffectInfo
	{
		public int SKILL_EFFECT_CODE;
		public int SKILL_EFFECT_DIV;
		public int END_TIMING_DIV;
		public int END_COUNT;
		/// <summary>
		/// SKILL_TARGET_INFO and REFERENCE_TARGET_INFO are separate skillTargetInfo objects, and
		/// both start null.
		/// </summary>
		public skillTargetInfo SKILL_TARGET_INFO;
		public skillTargetInfo REFERENCE_TARGET_INFO;
		public int ADD_DAMAGE;
		public int DAMAGE_RATIO;
		public int HIT_COUNT;
		/// <summary>
		/// PARAM_1 through PARAM_5 are five generic integer parameters, with no meaning fixed in
		/// this class.
		/// </summary>
		public int PARAM_1;
		public int PARAM_2;
		public int PARAM_3;
		public int PARAM_4;
		public int PARAM_5;
		public int SPECIAL_START_COUNT;
	}
	
	//スキル効果対象情報
	public class skillTargetInfo
	{
		public int SKILL_TARGET_CODE;
		public int TARGET_DIV;
		public int TARGET_COUNT;
		public int TARGET_AREA_DIV;
		public int SORT_DIV;
		public int EXTENTION_VALUE;
		public int STATUS_ERROR_CODE;
		public int ATTRIBUTE_CODE;
		
		/// <summary>
		/// Each entry wraps a single UNIT_TYPE_CODE.
		/// </summary>
		public List<unitTypeGroupInfo> UNIT_TYPE_GROUP_INFO = new List<unitTypeGroupInfo>();
	}
	
	//ユニットタイプグループ情報
	public class unitTypeGroupInfo
	{
		public int UNIT_TYPE_CODE;
	}
	
	//ガーディアン情報
	public class guardianInfo
	{
		public string ITEM_NAME;
		public string ITEM_DETAIL;
		public string FILE_PATH;
		public string EFFECT_FILE_PATH;
		
		/// <summary>
		/// Every field is a string, and strings are immutable, so the memberwise copy shares
		/// nothing mutable with the original.
		/// </summary>
		public guardianInfo Clone()
		{
			guardianInfo guardianInfoClone = (guardianInfo)this.MemberwiseClone();
			return guardianInfoClone;
		}
	}
	
	//キャラクター獲得情報
	public class getUnitResult
	{
		/// <summary>
		/// Must be non-null before Clone runs, because Clone calls charaInfo.Clone without a check.
		/// </summary>
		public charaInfo charaInfo;
		public int ID;
		public int GET_DIV;
		/// <summary>
		/// Fields come in pairs: a BEFORE_ value next to its current or gained counterpart (exp,
		/// interval exp, points, level), and the _PLUS fields sit beside BEFORE_ATTACK,
		/// BEFORE_SPEED and BEFORE_HP.
		/// </summary>
		public int BEFORE_NEXT_LEVEL_EXP;
		public int NEXT_LEVEL_EXP;
		public int BEFORE_INTERVAL_GET_EXP;
		public int INTERVAL_GET_EXP;
		public int BEFORE_POINT;
		public int GET_POINT;
		public int BEFORE_LEVEL;
		public int CURRENT_LEVEL;
		public int ATTACK_PLUS;
		public int SPEED_PLUS;
		public int HP_PLUS;
		public int BEFORE_ATTACK;
		public int BEFORE_SPEED;
		public int BEFORE_HP;
		public int EXP_POINT;
		public skinInfo SKIN_INFO;
		public int SKIN_GET_DIV;
		public int OVER_GET_POINT;
		public int OVER_EXP_POINT;
		
		/// <summary>
		/// Deep-copies charaInfo through charaInfo.Clone, and the skin through skinInfo.Clone when
		/// it is present. All other fields are ints copied by MemberwiseClone. A null charaInfo
		/// throws NullReferenceException here.
		/// </summary>
		public getUnitResult Clone()
		{
			getUnitResult getUnitResultClone = (getUnitResult)this.MemberwiseClone();
			getUnitResultClone.charaInfo = this.charaInfo.Clone();
			
			if (SKIN_INFO != null)
			{
				getUnitResultClone.SKIN_INFO = SKIN_INFO.Clone();
			}
			
			return getUnitResultClone;
		}
	}
	
	//レベルアップ情報
	public class levelUpInfo
	{
		public int LEVEL;
		public int REQUIRE_EXP;
		public int HP_PLUS;
		public int ATTACK_PLUS;
		public int SPEED_PLUS;
		
		/// <summary>
		/// All fields are ints, so MemberwiseClone gives a fully independent copy.
		/// </summary>
		public levelUpInfo Clone()
		{
			levelUpInfo levelUpInfoClone = (levelUpInfo)this.MemberwiseClone();
			return levelUpInfoClone;
		}
	}
	
	//ユーザ情報
	public class userInfo
	{
		public int USER_ID;
		public string USER_NAME;
		public int FOLLOW_DIV;
		public string FOLLOW_DATE;
		public int MASCOT_ID;
		public string ICON_FILE_PATH;
		public int PVP_RATIO;
		public int PERIOD;
		public int WIN_COUNT;
		public int LOSE_COUNT;
	}
	
	//キャプチャ商品情報
	public class captureItemInfo
	{
		public string ITEM_NAME;
		public int ITEM_CODE;
		public string FILE_PATH;
		public int RARE_RANK;
		public int COUNT;
		public int COST;	
		public int CREATE_TIME;
		public int REQUIRE_RATING;
		public int CREATE_MAX_COUNT;
	}
	
	//BBS情報
	public class BbsInfo
	{
		public int MESSAGE_ID;
		public int TARGET_CODE;
		public string TARGET_NAME;
		public int BBS_TYPE;
		public string USER_NAME;
		public int USER_ID;
		public string BODY;
		public int GOOD_COUNT;
		public int USER_GOOD_FLG;
		public int FOLLOW_DIV;
		public int BEST_FLG;
		public int RECENT_FLG;
		public int ENABLE_DELETE_FLG;
		public int ENABLE_REPORT_FLG;
		public int ENABLE_BLOCK_FLG;
		public string EMBLEM_FILE_PATH;
	}
	
	//バトルログ
	public class battleLog
	{
		public int TURN;
		public int DECK_ORDER;
		/// <summary>
		/// There are nine position slots, POSITION_CODE_0 to POSITION_CODE_8, followed by six
		/// reserve slots numbered 1 to 6.
		/// </summary>
		public int POSITION_CODE_0;
		public int POSITION_CODE_1;
		public int POSITION_CODE_2;
		public int POSITION_CODE_3;
		public int POSITION_CODE_4;
		public int POSITION_CODE_5;
		public int POSITION_CODE_6;
		public int POSITION_CODE_7;
		public int POSITION_CODE_8;
		public int RESERVE_CODE_1;
		public int RESERVE_CODE_2;
		public int RESERVE_CODE_3;
		public int RESERVE_CODE_4;
		public int RESERVE_CODE_5;
		public int RESERVE_CODE_6;
		public int FORECAST_FLG;
		public int F_POSITION_CODE;
		public int SKIP_FLG;
		public int THINK_SECONDS;
	}
	
	//トーク情報
	public class talkInfo
	{
		public string talk_data;
	}
	
	//配布情報
	public class deliveryInfo
	{
		public int deliveryPoint; //現在の配布ポイント
		public string deliveryBannerFilePath; //配布ポイント詳細バナー（配布ポイント検索でのみ返却する）
		public string deliveryBannerEndDate;
		public string informationText; //配布ポイント詳細お知らせ（配布ポイント検索でのみ返却する）
		public string CURRENT_DATE; //サーバ時刻（配布ポイント検索でのみ返却する）
		public string NEXT_DELIVERY_DATE; //次回配布日時（配布ポイント検索でのみ返却する）
		/// <summary>
		/// Nesting runs from deliveryInfo to ranks to items per rank, and each level's list starts
		/// empty.
		/// </summary>
		public List<deliveryRankInfo> deliveryRankList = new List<deliveryRankInfo>();
	}
	
	public class deliveryRankInfo
	{
		public int RANK;
		public string RANK_NAME; //RANK_NAME（配布ポイント検索でのみ返却する）
		public int REQUIRE_POINT;
		public int CURRENT_FLG;	//現在のランクかどうか　1=現在のランク、0=現在のランクではない（配布ポイント検索でのみ返却する）
		
		public List<deliveryItemInfo> deliveryItemList = new List<deliveryItemInfo>();
	}
	
	public class deliveryItemInfo
	{
		public int ITEM_CODE;
		public string ITEM_NAME;
		public string FILE_PATH;
		public int AMOUNT;
	}
	
	public class errorInfo
	{
		public string errorTitle;
		public string errorMessage;
		public int errorCode;
		public string errorUrl;
	}
	
	public class popUpInfo
	{
		public int type;
		public int code;
		public string webViewPath;
		public string filePath;
	}
	
	//スキン情報
	public class skinInfo
	{
		public int ITEM_CODE;
		public string ITEM_NAME;
		public string FILE_PATH;
		public string ITEM_DETAIL;
		public int OWNER_GET_DIV;
		public int SHOP_ITEM_CODE;
		public int TICKET_ITEM_CODE;
		public string TICKET_ITEM_NAME;
		public int TICKET_AMOUNT;
		public int OWNER_TICKET_AMOUNT;
		public string TICKET_UNIT_NAME;
		public string TICKET_FILE_PATH;
		public string END_DATE;
		public int ICON_DIV;
		
		/// <summary>
		/// Every field is an int or a string, so this memberwise copy is independent of the
		/// original, as with guardianInfo.
		/// </summary>
		public skinInfo Clone()
		{
			skinInfo charaInfoClone = (skinInfo)this.MemberwiseClone();
			
			return charaInfoClone;
		}
	}
	
	//入手手段キャラ情報クラス
	public class obtainMeansUnitInfo
	{
		public int ITEM_CODE;
		/// <summary>
		/// Three levels of nesting: a unit's item code, its means of being obtained, and each
		/// means' detail entries with an order and a date range.
		/// </summary>
		public List<obtainMeansInfo> obtainMeansList = new List<obtainMeansInfo>();
	}
	
	//入手手段情報クラス
	public class obtainMeansInfo
	{
		public int ITEM_CODE;
		public string ITEM_NAME;
		public string FILE_PATH;
		public int BG_COLOR_DIV;
		public string MEANS_TEXT;
		public List<obtainMeansDetailInfo> obtainMeansDetailList = new List<obtainMeansDetailInfo>();
	}
	
	//入手手段詳細情報クラス
	public class obtainMeansDetailInfo
	{
		public string TEXT;
		public int MEANS_ORDER;
		public string START_DATE;
		public string END_DATE;
	}
	
	//セッション情報
	public class sessionInfo
	{
		public int USER_ID;
		public string USER_NAME;
		public string PASSWORD;
		public string CTX;
	}
	
	//英雄レベルアップ情報
	public class heroLevelUpInfo
	{
		public int HERO_ITEM_CODE;
		public int LEVEL;
		public int LEVEL_UP_DIV;
		public int REQUIRE_EXP;
		public string DETAIL_TEXT;
		public string UNIT_NAME;
		/// <summary>
		/// REQUIRE_ITEM_LIST and REWARD_LIST are distinct lists of the same itemInfo type, and each
		/// starts empty.
		/// </summary>
		public List<itemInfo> REQUIRE_ITEM_LIST = new List<itemInfo>();
		public List<itemInfo> REWARD_LIST = new List<itemInfo>();
	}
	
	//アイテム情報
	public class itemInfo
	{
		public int ITEM_CODE;
		public string ITEM_NAME;
		public string FILE_PATH;
		public int ITEM_DIV_GROUP;
		public int AMOUNT;
		public string UNIT_NAME;
		public int OWNER_AMOUNT;
		/// <summary>
		/// Starts null; a full nested charaInfo, so an item entry can carry a complete character
		/// record.
		/// </summary>
		public charaInfo charaInfo;
	}
}
