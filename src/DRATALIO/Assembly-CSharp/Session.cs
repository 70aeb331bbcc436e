// The game's own class, missing from the first commit, written from its callers: the session check at the title
// (UIPageTitle_Main waits on it before loading the global info): asks the server through session/check whether the
// stored user's session holds, retrying through the retry dialog when the call fails, and sends once whether it did.
using System;
using System.Collections.Generic;
using UniRx;
using WeldaNex;

public static class Session
{
	private const string RETRY_MESSAGE = "通信エラーが発生しました。リトライしますか？";

	public static IObservable<bool> CreateSequence(SAUIContentManager contentRoot)
	{
		return SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_session_check.result>(new Dictionary<string, string>())
			.DoOnErrorRetryDialog<API_session_check.result, SAWWWManagerBase<AppWWWManager>.CallAPIException>(contentRoot, RETRY_MESSAGE)
			.Take(1)
			.Select(result => result != null && (result.ErrorInfo == null || result.ErrorInfo.errorCode == 0));
	}
}
