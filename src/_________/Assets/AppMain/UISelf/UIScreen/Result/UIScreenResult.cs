// The game's own screen, missing from the first commit, written from its callers: the battle result screen, whose pages read the battle's outcome from its sender.
using WeldaNex;

/// <summary>
/// 戦闘結果スクリーン。最初のページ（結果背景）にSenderを渡す
/// </summary>
public class UIScreenResult : SAUIScreenBase
{
	/// <summary>
	/// 戦闘結果（スクリーン内のページが読む）
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase
	{
		/// <summary>ステージID（クエスト報酬の取得に使う）</summary>
		public int stageID;
		/// <summary>リタイアしたら1</summary>
		public int resignFlg;
		/// <summary>戦闘の種類</summary>
		public Competition_Data.BattleType _battleType;
		/// <summary>勝ったらtrue</summary>
		public bool isWin;
		/// <summary>アリーナ戦ならtrue</summary>
		public bool isArenaBattle;
		/// <summary>戦闘ID</summary>
		public int battleId;
		/// <summary>対戦終了APIの結果</summary>
		public API_pvp_endGame.result endGameResultData;
		/// <summary>ステージメーカー戦の終了APIの結果</summary>
		public API_maker_endGame.result _stageMakerResultData;
		/// <summary>ステージ名（ステージメーカー戦）</summary>
		public string title;
		/// <summary>クエスト報酬APIの結果</summary>
		public API_quest_getReward.result _result;
		/// <summary>終了ストーリーを再生済みならtrue</summary>
		public bool isPlayedStory;
	}
}
