// Stands in for the TwitterConnector plug-in: the OAuth access token the plug-in holds for the signed-in user.
namespace TwitterConnector
{
	public class AccessToken
	{
		public string Token { get; private set; }
		public string TokenSecret { get; private set; }

		/// <summary>True while a token is held.</summary>
		public bool IsEnable { get { return !string.IsNullOrEmpty(Token) && !string.IsNullOrEmpty(TokenSecret); } }

		/// <summary>Holds the given token (null clears it); a sign-in flow or a test gives it.</summary>
		public void Set(string token, string tokenSecret)
		{
			Token = token;
			TokenSecret = tokenSecret;
		}
	}
}
