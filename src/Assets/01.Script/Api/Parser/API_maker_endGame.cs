/*
 * Result of ending a maker game: an error code, a stage code, a page value, a battleUserInfo
 * record that is null until set, and four integer flags.
 */
using UnityEngine;
using LitJson;

//メーカーのゲーム終了通知API
public class API_maker_endGame : ApiParserBase {
	public class result
	{
		public int errorCode;
		public int stage_code;
		public int pageDiv;
		public API_common.userInfo battleUserInfo;
		public int isMaxFollow;	// 対人申請上限超えチェック (0:超えてない, 1:超えた)
		public int favoriteFlg;	// お気に入り済フラグ(0:登録されていない, 1:登録済)
		public int goodFlg;			// グッドボタン済みフラグ
		public int stageOwnerFlg;	// 自分のステージフラグ
	}
}
