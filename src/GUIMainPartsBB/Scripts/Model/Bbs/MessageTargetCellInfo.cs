/// <summary>
/// A MessageTargetInfo with a fixed IsSelected flag, which the target cell uses to choose its
/// selected or unselected view.
/// </summary>
public class MessageTargetCellInfo : MessageTargetInfo
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MessageTargetCellInfo(MessageTargetCodeDiv targetCodeDiv, int targetCode, string targetName, bool isSelected)
		: base(targetCodeDiv, targetCode, targetName)
	{
		IsSelected = isSelected;
	}

	/// <summary>
	/// 選択状態かどうか
	/// </summary>
	public bool IsSelected { get; private set; }
}
