/*
 * Result of the stage info request: an error code and a stageInfo, null until set, whose
 * enemyDeckList entries each pair a DECK_ORDER with a full API_common.charaInfo. This deckInfo is
 * distinct from the like-named one in API_maker_getEditInfo.
 */
using System.Collections.Generic;

using UnityEngine;
using LitJson;

//ステージ情報取得API
public class API_maker_getStageInfo : ApiParserBase {
	public class result
	{
		public int errorCode;
		public stageInfo stageInfo;

	}
	public class stageInfo
	{
		public int				STAGE_CODE;			// ステージコード
		public string			TITLE;				// タイトル
		public int				LIMIT_TURN;			// 制限ターン
		public int				FIELD_EFFECT_DIV;	// フィールド効果区分
		public int				STATUS;				// 状態(0:新規作成, 1:制作中, 2:審査中, 3:公開済み)

		public List<deckInfo>	enemyDeckList = new List<deckInfo>();
	}

	public class deckInfo
	{
		public API_common.charaInfo charaInfo;
		public int	DECK_ORDER;			// デッキの表示順(0 〜)
	}
}
