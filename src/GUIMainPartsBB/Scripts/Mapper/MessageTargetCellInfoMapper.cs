/// <summary>
/// Converts an address-list entry into a selectable target cell, marked selected when both its code
/// and board type equal the currently selected target's.
/// </summary>
public static class MessageTargetCellInfoMapper
{
	/// <summary>
	/// API_bbs_getAddressList.addressInfoからMessageTargetCellInfoに変換する
	/// </summary>
	/// <returns></returns>
	public static MessageTargetCellInfo ToMessageTargetCellInfo(this API_bbs_getAddressList.addressInfo source, MessageTargetInfo selectedItem)
	{
		return new MessageTargetCellInfo((MessageTargetCodeDiv)source.BBS_TYPE, source.TARGET_CODE, source.TARGET_NAME,
										selectedItem.TargetCode == source.TARGET_CODE && source.BBS_TYPE == (int)selectedItem.TargetCodeDiv);
	}
}
