// The game's own class, missing from the first commit, written from its callers: a load sequence step that calls the
// game server's API whose answer is T (AppWWWManager finds the API by T) and hands the answer to the callback;
// when the call fails it asks the user whether to retry.
using System;
using System.Collections.Generic;
using UniRx;
using WeldaNex;

public class WebAPICallHandler<T> : ILoadSequenceHandler
{
	private const string RETRY_MESSAGE = "通信エラーが発生しました。リトライしますか？";

	private Dictionary<string, string> _param;
	private Action<T> _callback;
	private SAUIContentManager _contentRoot;

	public WebAPICallHandler(Dictionary<string, string> param, Action<T> callback, SAUIContentManager contentRoot)
	{
		_param = param ?? new Dictionary<string, string>();
		_callback = callback ?? (_ => { });
		_contentRoot = contentRoot;
	}

	public WebAPICallHandler(Dictionary<string, string> param, SAUIContentManager contentRoot)
		: this(param, null, contentRoot)
	{
	}

	public WebAPICallHandler(Action<T> callback, SAUIContentManager contentRoot)
		: this(null, callback, contentRoot)
	{
	}

	public IObservable<Unit> AsObservable()
	{
		return Observable.Defer(() => SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<T>(_param))
			.DoOnErrorRetryDialog<T, SAWWWManagerBase<AppWWWManager>.CallAPIException>(_contentRoot, RETRY_MESSAGE)
			.Do(result => _callback(result))
			.Select(_ => Unit.Default);
	}
}
