/// <summary>
/// Converts an address-list entry into a MessageTargetInfo, casting its integer board type to the
/// division enum.
/// </summary>
public static class MessageTargetInfoMapper
{
	/// <summary>
	/// API_bbs_getAddressList.addressInfoからMessageTargetInfoに変換する
	/// </summary>
	/// <returns></returns>
	public static MessageTargetInfo ToMessageTargetInfo(this API_bbs_getAddressList.addressInfo source)
	{
		return new MessageTargetInfo((MessageTargetCodeDiv)source.BBS_TYPE, source.TARGET_CODE, source.TARGET_NAME);
	}
}
