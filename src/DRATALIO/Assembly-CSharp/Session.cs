// The game's own class, missing from the first commit, written from its callers: the session check at the title
// (UIPageTitle_Main waits on it before loading the global info): asks the server through session/check whether the
// stored user's session holds, retrying through the retry dialog when the call fails, and sends once whether it did;
// when the session names an NG word list other than the one StringManager holds, that list is fetched first.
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
			.SelectMany(result => result == null || result.NGWORD_VERSION == StringManager.NGWordVersion
				? Observable.Return(result)
				: StringManager.LoadNGWords()
					.DoOnErrorRetryDialog<API_ngword_nGWord.result, SAWWWManagerBase<AppWWWManager>.CallAPIException>(contentRoot, RETRY_MESSAGE)
					.Take(1)
					.Select(_ => result))
			.Select(result => result != null && (result.ErrorInfo == null || result.ErrorInfo.errorCode == 0));
	}
}
