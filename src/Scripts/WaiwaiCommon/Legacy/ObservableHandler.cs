// The game's own class, missing from the first commit, written from its callers: a load sequence step made of any
// observable (with the message of the retry dialog shown when it fails).
using System;
using UniRx;
using WeldaNex;

public class ObservableHandler<T> : ILoadSequenceHandler
{
	private IObservable<T> _source;
	private string _errorMessage;
	private SAUIContentManager _contentRoot;

	public ObservableHandler(IObservable<T> source, string errorMessage, SAUIContentManager contentRoot)
	{
		_source = source;
		_errorMessage = errorMessage;
		_contentRoot = contentRoot;
	}

	public IObservable<Unit> AsObservable()
	{
		return _source
			.DoOnErrorRetryDialog<T, Exception>(_contentRoot, _errorMessage)
			.Select(_ => Unit.Default);
	}
}
