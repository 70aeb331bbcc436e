/*
 * Read-only accessors for a user's id, password and app version.
 */
namespace WeldaNex
{
	public interface ISAUserInfo
	{
		// 暗号化されたユーザ情報の取得。
		string getEncryptUserInfo();

		int getUserId();
		string getPassword();
		string getAppVersion();
	}
}
