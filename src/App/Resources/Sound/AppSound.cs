/*
 * Maps each sound-effect ID to a resource ID string and plays it through SAAudioManager. PlaySE
 * looks the ID up in the static table and plays it without fade, while Play passes any resource ID
 * and fade settings straight through.
 */
using System.Collections.Generic;
using WeldaNex;


/// <summary>
/// SE名定義クラス.
/// </summary>
public static class AppSound
{
	// SE名をリソース情報と紐づける
	public enum SEID
	{
		GAME_START = 0,
		SELECT,				// 選択
		BUTTON_OK,			// 確定
		BUTTON_NO,			// 取り消し
		WINDOW_OPEN,		// ポップアップ表示時
		DIALOG_OPEN,		// ポップアップ表示時(ダイアログ)
		DIALOG_CLOSE,		// ポップアップ非表示
		GET_COIN,			// 報酬獲得
		LOCK_CHAIN,			// 鎖アニメ
		LOCK_SET,			// 鎖待機
	}

	/// <summary>
	/// Each of the ten enum members has one entry here. BUTTON_NO and DIALOG_CLOSE share one
	/// resource, so they play the same sound.
	/// </summary>
	static Dictionary<SEID, string> sePlayDic = new Dictionary<SEID, string>() {
		// 固定SE
		{ SEID.GAME_START,		"RES_ID_SE_UI_BUTTON_START"},	// ゲーム起動
		{ SEID.SELECT,			"RES_ID_SE_UI_BUTTON_SELECTING"},	// 選択
		{ SEID.BUTTON_OK,		"RES_ID_SE_UI_BUTTON_MAIN"},	// 確定
		{ SEID.BUTTON_NO,		"RES_ID_SE_UI_BUTTON_BACK_OR_CLOSE"},	// 取り消し
		{ SEID.WINDOW_OPEN,		"RES_ID_SE_UI_TRANSITION"},	// ポップアップ表示時
		{ SEID.DIALOG_OPEN,		"RES_ID_SE_UI_WINDOW"},	// ポップアップ表示時(ダイアログ)
		{ SEID.DIALOG_CLOSE,	"RES_ID_SE_UI_BUTTON_BACK_OR_CLOSE"},	// ポップアップ非表示
		{ SEID.GET_COIN,		"RES_ID_SE_UI_GET_COIN"},	// 報酬獲得
		{ SEID.LOCK_CHAIN,		"RES_ID_SE_BATTLE_BUFF_RESTRAINT"},			// 鎖アニメ
		{ SEID.LOCK_SET,		"RES_ID_SE_BATTLE_ATTACK_SWORD"},			// 鎖待機
	};
	
	
	public static void Play(string resID, bool useFade, float fadeTime) { SAAudioManager.Play(resID, useFade, fadeTime); }

	public static void PlaySE(SEID id)
	{
		// The indexer throws KeyNotFoundException for an ID that has no entry, so a new enum
		// member needs a matching line in the table.
		string se_res_id = sePlayDic[id];
		SAAudioManager.Play(se_res_id, false, 2f);
	}
}
