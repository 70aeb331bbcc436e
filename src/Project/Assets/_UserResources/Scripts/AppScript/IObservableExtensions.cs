/*
 * Extension operators on UniRx observables that wrap a source with page handling. They can open a
 * loading page around the source, show a Yes/No retry dialog when a chosen exception type is
 * thrown, or resubscribe until a result passes a predicate. The retry dialog and the conditional
 * retries capture a variable that holds the chain being built. Resubscribing that variable reruns
 * the source together with the same error handling or check. Page operations are ordered by waits
 * on contentRoot.IsStateIdle.
 */
using WeldaNex;
using WeldaNex.InternalSystem;
using System;
using UniRx;

/// <summary>
/// IObservable用の拡張メソッド
/// </summary>
public static class IObservableExtensions
{
    /// <summary>
    /// ページ遷移可能状態になるまで待ってからローディングページを開きます。
    /// 次にsourceを実行。
    /// sourceの完了後に元のページに戻ります
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="source"></param>
    /// <param name="contentRoot"></param>
    /// <returns></returns>
    public static IObservable<Unit> ToLoadSequence<T>(this IObservable<T> source, SAUIContentManager contentRoot)
    {
        // Nothing runs, not even the source, until the content manager reports idle. The source is
        // subscribed only after the loading page open has been issued.
        return SAUtility.waitConditionsCompleteObservable(() => contentRoot.IsStateIdle)
            .Do(_ =>
            {
                // An over-frame manager opens the loading page with PageOpenOverFrame. Any other
                // manager uses the ordinary PageOpen.
                if(contentRoot as SAUIOverFrameManager == null)
                {
                    contentRoot.PageOpen("RES_ID_UIPAGECOMMON_LOADSEQUENCE");
                }
                else
                {
                    (contentRoot as SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGECOMMON_LOADSEQUENCE");
                }
            })
            .SelectMany(_ => source)
            .SelectMany(_ => SAUtility.waitConditionsCompleteObservable(() => contentRoot.IsStateIdle))
            .Do(_ =>
            {
                // Runs once for each value the source emits, after a further idle wait, to go back
                // from the loading page. The final idle wait makes each emitted Unit arrive only
                // once that back transition has settled.
                contentRoot.BackPage();
            })
            .SelectMany(_ => SAUtility.waitConditionsCompleteObservable(() => contentRoot.IsStateIdle));
    }

    /// <summary>通信エラー（CallAPIException）のリトライダイアログ（例外の型を省いた呼び出し）</summary>
    public static IObservable<T> DoOnErrorRetryDialog<T>(this IObservable<T> source, SAUIContentManager contentRoot, string errorMessage = "エラーが発生しました。リトライしますか？")
    {
        // Fixes the exception type to CallAPIException. Only that exception opens the dialog;
        // other exceptions pass through as errors.
        return DoOnErrorRetryDialog<T, SAWWWManagerBase<AppWWWManager>.CallAPIException>(source, contentRoot, errorMessage);
    }

    /// <summary>
    /// エラーが発生したらリトライダイアログを開き、
    /// Yesなら組み込んだスタックを再度呼んで、
    /// Noならタイトルに戻ります。
    /// </summary>
    public static IObservable<T> DoOnErrorRetryDialog<T, TException>(this IObservable<T> source, SAUIContentManager contentRoot, string errorMessage = "エラーが発生しました。リトライしますか？")
        where TException : Exception
    {
        // Passes SAStubs.Ignore as the onError action and otherwise keeps the dialog behaviour of
        // the overload below.
        return DoOnErrorRetryDialog<T, TException>(source, contentRoot, SAStubs.Ignore, errorMessage);
    }

    /// <summary>
    /// エラーが発生したらリトライダイアログを開き、
    /// Yesなら組み込んだスタックを再度呼んで、
    /// Noならタイトルに戻ります。
    /// </summary>
    public static IObservable<T> DoOnErrorRetryDialog<T, TException>(this IObservable<T> source, SAUIContentManager contentRoot, Action<TException> onError, string errorMessage = "エラーが発生しました。リトライしますか？")
        where TException : Exception
    {
        // Defer builds a new chain for each subscriber, so each subscription gets its own self
        // reference.
        return Observable.Defer(() =>
        {
            IObservable<T> self = null;
            // self is assigned before any error can reach the Catch handler. The Yes branch can
            // therefore resubscribe the whole chain, Catch included, and a repeated failure opens
            // the dialog again.
            self = source
                .Catch((TException ex) =>
                {
                    SADebug.LogError("エラー発生 : " + ex + "\nリトライダイアログを表示します");
                    // onError runs before the dialog opens. Only exceptions of type TException
                    // reach this handler.
                    onError(ex);
                    var dialogSubject = new Subject<bool>();
                    var onDeleatYesNoDialogSubject = new Subject<Unit>();
                    AppWWWManager.OpenDialog(new UIMaskDialog_YesNoDialog.Sender()
                    {
                        TitleText = "読込エラー",
                        MessageText = errorMessage,
                        Callback = result =>
                        {
                            // Order matters here. The answer is pushed first, so SelectMany
                            // subscribes to the close subject before the close signal arrives.
                            // Both subjects are hot, so a signal sent before that subscription
                            // would be lost.
                            dialogSubject.OnNext(result);
                            onDeleatYesNoDialogSubject.OnNext(Unit.Default);
                        }
                    }
                    );
                    return dialogSubject
                        .Take(1)
                        .SelectMany(isYes =>
                        {
                            // Yes waits for the close signal, then resubscribes self, which reruns
                            // source from the start.
                            if(isYes)
                            {
                                return onDeleatYesNoDialogSubject
                                    .Take(1)
                                    .SelectMany(self);
                            }else
                            {
                                // No waits for the close signal and for idle, then opens an OK
                                // dialog whose callback changes to the title screen. After that
                                // the chain emits no values of T.
                                return onDeleatYesNoDialogSubject
                                    .Take(1)
                                    .SelectMany(SAUtility.waitConditionsCompleteObservable(() => contentRoot.IsStateIdle))
                                    .Do(_ =>
                                    {
                                        AppWWWManager.OpenDialog(new UIMaskDialog_OKDialog.Sender()
                                        {
                                            TitleText = "エラー", 
                                            MessageText = "タイトルに戻ります", 
                                            Callback = () => SAUISystemManager.setScreenChange("RES_ID_UISCREENTITLE", true),
                                        });
                                    })
                                    .SelectMany(Observable.Empty<T>());
                            }
                        });
                });
            return self;
        });
    }

    /// <summary>
    /// 条件が成立していなければ、再度sourceの実行を行います
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="source"></param>
    /// <param name="retrySelector">実行結果を受け取り、リトライが不要ならtrueを返すデリゲート</param>
    /// <param name="delaySelector">実行結果を受け取り、リトライ時の遅延時間を返すデリゲート</param>
    public static IObservable<T> ConditionalRetry<T>(this IObservable<T> source, Func<T, bool> retrySelector, Func<T, TimeSpan> delaySelector)
    {
        // Resubscribing self reruns source. A result is emitted only when retrySelector returns
        // true for it; otherwise a new subscription starts after delaySelector(result). Example: a
        // result judged false with a 2-second delay resubscribes source 2 seconds later.
        IObservable<T> self = null;
        self = source.SelectMany<T, T>(result =>
        {
            return retrySelector(result)
                ? Observable.Return(result)
                : self.DelaySubscription(delaySelector(result));
        });
        return self;
    }

    /// <summary>
    /// 条件が成立していなければ、再度sourceの実行を行います
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="source"></param>
    /// <param name="retrySelector">実行結果を受け取り、リトライが不要ならtrueを返すデリゲート</param>
    /// <param name="delaySelector">リトライ時の遅延時間</param>
    public static IObservable<T> ConditionalRetry<T>(this IObservable<T> source, Func<T, bool> retrySelector, TimeSpan delaySelector)
    {
        // Same check as above, with one fixed delay for every retry.
        IObservable<T> self = null;
        self = source.SelectMany<T, T>(result =>
        {
            return retrySelector(result)
                ? Observable.Return(result)
                : self.DelaySubscription(delaySelector);
        });
        return self;
    }

    /// <summary>
    /// 条件が成立していなければ、再度sourceの実行を行います
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="source"></param>
    /// <param name="retrySelector">実行結果を受け取り、リトライが不要ならtrueを返すデリゲート</param>
    public static IObservable<T> ConditionalRetry<T>(this IObservable<T> source, Func<T, bool> retrySelector)
    {
        // Same check with no delay: a failing result resubscribes source immediately.
        IObservable<T> self = null;
        self = source.SelectMany<T, T>(result =>
        {
            return retrySelector(result)
                ? Observable.Return(result)
                : self;
        });
        return self;
    }
}
