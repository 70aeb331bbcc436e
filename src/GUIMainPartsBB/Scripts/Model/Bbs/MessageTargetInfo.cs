/*
 * Describes where a message is posted: a target division, a code and a name. It also builds a
 * display name by joining the name to a board suffix looked up for the division.
 */
using System.Collections.Generic;

/// <summary>
/// メッセージ投稿先情報
/// </summary>
public class MessageTargetInfo
{
	/// <summary>
	/// Board-name suffix for each division. World maps to empty, and a division missing from this
	/// table makes TargetDivName throw KeyNotFoundException.
	/// </summary>
	private static Dictionary<MessageTargetCodeDiv, string> TargetDivNameDic = new Dictionary<MessageTargetCodeDiv, string>()
	{
		{ MessageTargetCodeDiv.User, "通信板" },
		{ MessageTargetCodeDiv.Item, "評価板" },
		{ MessageTargetCodeDiv.Disciple, "通信板" },
		{ MessageTargetCodeDiv.FreeBattle, "募集板" },
		{ MessageTargetCodeDiv.Rank, "サークル" },
		{ MessageTargetCodeDiv.Period, "サークル" },
		{ MessageTargetCodeDiv.Quest, "攻略板" },
		{ MessageTargetCodeDiv.Mine, "通信板" },
		{ MessageTargetCodeDiv.Emblem, "サークル" },
		{ MessageTargetCodeDiv.StageMaker, "評価板" },
		{ MessageTargetCodeDiv.World, string.Empty },
	};

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MessageTargetInfo(MessageTargetCodeDiv targetCodeDiv, int targetCode, string targetName)
	{
		this.TargetCodeDiv = targetCodeDiv;
		this.TargetCode = targetCode;
		this.TargetName = targetName;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MessageTargetInfo()
	{
		// Default target: division Mine, code 0, name 自分.
		this.TargetCodeDiv = MessageTargetCodeDiv.Mine;
		this.TargetCode = 0;
		this.TargetName = "自分";
	}

	/// <summary>
	/// 送信先の種別
	/// </summary>
	public MessageTargetCodeDiv TargetCodeDiv { get; private set; }
	/// <summary>
	/// 送信先 C/P/Eコード
	/// </summary>
	public int TargetCode { get; private set; }
	/// <summary>
	/// 送信先名
	/// </summary>
	public string TargetName { get; private set; }
	/// <summary>
	/// 送信先名の板名
	/// </summary>
	public string TargetDivName { get { return TargetDivNameDic[this.TargetCodeDiv]; } }

	/// <summary>
	/// サークル、個人、アイテム、キャラクター名＋掲示板名の文字列を取得
	/// </summary>
	public string BBSName
	{
		get
		{
			// Example: name X with Item gives Xの評価板; with World, the empty suffix leaves just X.
			return (string.IsNullOrEmpty(this.TargetDivName) ? this.TargetName : this.TargetName + "の" + this.TargetDivName);
		}
	}
}
