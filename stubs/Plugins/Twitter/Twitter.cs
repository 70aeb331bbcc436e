// Stands in for the TwitterConnector plug-in (TwitterConnector.Twitter): no real account is reached; the app's
// keys are kept, no access token is held until one is given, a sign-in is refused, and a tweet is accepted and sent
// nowhere.
using System;
using UniRx;

namespace TwitterConnector
{
	public static class Twitter
	{
		public static string ConsumerKey { get; set; }
		public static string ConsumerSecret { get; set; }

		public static class TokenHolder
		{
			static readonly AccessToken _accessToken = new AccessToken();

			/// <summary>The signed-in user's token; IsEnable is false while none is held.</summary>
			public static AccessToken AccessToken { get { return _accessToken; } }
		}

		public static class OAuth
		{
			/// <summary>Signs in through Twitter's authorization page, answering the token it gets: no account is reached
			/// here, so the sign-in is refused (an error).</summary>
			public static IObservable<AccessToken> AuthorizeAsObservable()
			{
				return Observable.Throw<AccessToken>(new InvalidOperationException("Twitter: no account to sign in with"));
			}

			/// <summary>Forgets the held access token (sign-out).</summary>
			public static void RemoveToken()
			{
				TokenHolder.AccessToken.Set(null, null);
			}
		}

		public static class APIWapper
		{
			public static class PostTweet
			{
				/// <summary>Posts a tweet with an optional PNG image: sent nowhere, answers one Unit and completes.</summary>
				public static IObservable<Unit> PostTweetAsObservable(string text, byte[] image)
				{
					return Observable.Return(Unit.Default);
				}
			}
		}
	}
}
