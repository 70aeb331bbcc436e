/*
 * Chains a list of load steps into one sequential observable. Each non-null step's observable is
 * subscribed only after the previous step emits. A global loading counter brackets the whole run,
 * and the completion callback runs on each value that comes out of the last step. Any error is
 * logged and turned into an error dialog whose close action switches to the title screen.
 * StartSequence subscribes at once, while AsObservable lets a caller compose the chain further,
 * including nesting it inside another handler through the same interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UniRx;

public class LoadSequenceHandler : ILoadSequenceHandler
{
	/// <summary>
	/// Starts as the no-op stub; Init then overwrites it and rejects null.
	/// </summary>
	private Action _callback = SAStubs.Nop;

	private SAUIContentManager _contentRoot;

	private List<ILoadSequenceHandler> _loadSequenceHandlerList;

	public LoadSequenceHandler(SAUIContentManager contentRoot, Action callback, params ILoadSequenceHandler[] loadSequenceHandlers)
	{
		Init(contentRoot, callback, new List<ILoadSequenceHandler>(loadSequenceHandlers));
	}

	public LoadSequenceHandler(SAUIContentManager contentRoot, params ILoadSequenceHandler[] loadSequenceHandlers)
	{
		Init(contentRoot, SAStubs.Nop, new List<ILoadSequenceHandler>(loadSequenceHandlers));
	}

	public LoadSequenceHandler(SAUIContentManager contentRoot, List<ILoadSequenceHandler> loadSequenceHandlerList)
	{
		Init(contentRoot, SAStubs.Nop, loadSequenceHandlerList);
	}

	/// <summary>
	/// All three constructors end here, and a null argument of any kind throws. The list is stored
	/// by reference, so later edits to the caller's list change what AsObservable chains.
	/// </summary>
	private void Init(SAUIContentManager contentRoot, Action callback, List<ILoadSequenceHandler> loadSequenceHandlers)
	{
		if (contentRoot == null)
		{
			throw new ArgumentNullException("contentRoot is null");
		}
		if (callback == null)
		{
			throw new ArgumentNullException("callback is null");
		}
		if (loadSequenceHandlers == null)
		{
			throw new ArgumentNullException("loadSequenceHandlers is null");
		}
		_contentRoot = contentRoot;
		_callback = callback;
		_loadSequenceHandlerList = loadSequenceHandlers;
	}

	public IObservable<Unit> AsObservable()
	{
		IObservable<Unit> result = null;
		// Null entries are skipped. For steps A, B and C this builds A.SelectMany(_ =>
		// B).SelectMany(_ => C), so B's observable is created only when A emits. If A emits twice,
		// B and every later step run twice.
		_loadSequenceHandlerList.Where((ILoadSequenceHandler loadSequenceHandler) => loadSequenceHandler != null).ForEach(delegate(ILoadSequenceHandler loadSequenceHandler)
		{
			if (result == null)
			{
				result = loadSequenceHandler.AsObservable();
			}
			else
			{
				result = result.SelectMany((Unit _) => loadSequenceHandler.AsObservable());
			}
		});
		// result is still null when the list is empty or holds only nulls.
		if (result != null)
		{
			// The counter goes up on subscription, and Finally brings it down again on completion,
			// error or disposal.
			return result.DoOnSubscribe(delegate
				{
					AppWWWManager.LoadingCountUp();
				}).Finally(delegate
				{
					AppWWWManager.LoadingCountDown();
				})
				.Do(delegate
				{
					// The callback sits before Catch, so an exception thrown by the callback is
					// also caught and shows the error dialog.
					_callback();
				})
				.Catch(delegate(Exception ex)
				{
					SADebug.LogException(ex);
					// Waits until the content root reports idle before it opens the dialog. The
					// dialog's close action changes the screen to the title resource.
					return SAUtility.waitConditionsCompleteObservable(() => _contentRoot.IsStateIdle).Do(delegate
					{
						Action backFunc = delegate
						{
							SAUISystemManager.setScreenChange("RES_ID_UISCREENTITLE");
						};
						UIPageCommon_OkDialog.openDialog(_contentRoot, "エラー", "通信エラーが発生しました。\n通信環境をお確かめの上、再度実行してください。\nタイトルに戻ります。", false, backFunc);
					});
				});
		}
		// An empty chain emits one Unit and completes without touching the loading counter or
		// calling the callback.
		return Observable.Return(Unit.Default);
	}

	public IDisposable StartSequence()
	{
		// Disposing the returned subscription stops any steps that have not run yet.
		return AsObservable().Subscribe();
	}
}
