/*
 * Result of loading a maker stage for editing. The stage's current settings come as integer
 * selection values, plus four option lists: tags, backgrounds, field drop items and the enemy
 * deck. Entries in the first three lists mark the current choice with SELECTED_FLG, while each
 * enemy deck entry places an item code at a deck order and a position.
 */
using System.Collections.Generic;

using UnityEngine;
using LitJson;

//メーカーメニューの編集時取得API
public class API_maker_getEditInfo : ApiParserBase {
	public class result
	{
		public int errorCode;
		public int				STAGE_CODE;							// ステージコード(0の場合は新規作成)
		public string			TITLE;								// タイトル
		public int				FIELD_EFFECT_DIV;					// フィールド効果区分(画像パス取得用に使用)
		public int				LIMIT_TURN_DIV;						// 制限ターン選択肢区分(SERVER_SIDE_TAG_CONFIG.js参照)
		public int				FIELD_ITEM_DROP_RATE_DIV;			// アイテム出現率選択肢区分(SERVER_SIDE_TAG_CONFIG.js参照)
		public int				ENEMY_PLAYER_THINK_DIV;				// 相手プレイヤー思考性区分(SERVER_SIDE_TAG_CONFIG.js参照)
		public int				ENEMY_PLAYER_THINK_RANK_DIV;		// 相手プレイヤー思考ランク区分(SERVER_SIDE_TAG_CONFIG.js参照)
		public int				GUARDIAN_DIV;						// ガーディアン出現区分(0にできない: SERVER_SIDE_TAG_CONFIG.js参照)

		/// <summary>
		/// All four lists start empty, and each entry type is a small record nested in this class.
		/// </summary>
		public List<tagInfo>			tagList				= new List<tagInfo>();
		public List<backgroundInfo>		backgroundList		= new List<backgroundInfo>();
		public List<fieldDropItemInfo>	fieldDropItemList	= new List<fieldDropItemInfo>();
		public List<deckInfo>			enemyDeckList 		= new List<deckInfo>();
	}
	
	//背景画像情報
	public class backgroundInfo
	{
		public int		BACKGROUND_CODE;
		public string	FILE_PATH;
		public int		SELECTED_FLG;
		public int		LIMITED_FLG;
	}
	
	//フィールドドロップアイテム情報
	public class fieldDropItemInfo
	{
		public int		ITEM_CODE;
		public string	FILE_PATH;
		public int		SELECTED_FLG;
	}
	
	//タグ情報
	public class tagInfo
	{
		public int		TAG_CODE;
		public int		SELECTED_FLG;
	}
	
	//デッキ情報
	public class deckInfo
	{
		/// <summary>
		/// This deckInfo holds only an ITEM_CODE, unlike API_maker_getStageInfo.deckInfo, which
		/// carries a full charaInfo.
		/// </summary>
		public int		DECK_ORDER;
		public int		ITEM_CODE;
		public int		POSITION_CODE;
	}
}
