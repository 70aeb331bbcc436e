// Replaces UniRx for this game: ObservableWWW, the engine's WWW as a stream (one WWW once done, or a WWWErrorException), waited for on MainThreadDispatcher.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class ObservableWWW
    {
        public static IObservable<WWW> GetWWW(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null)
        {
            return FromWWW(() => new WWW(url, (byte[])null, headers ?? new Dictionary<string, string>()), progress);
        }

        public static IObservable<WWW> PostWWW(string url, WWWForm content, Dictionary<string, string> headers = null, IProgress<float> progress = null)
        {
            return FromWWW(() => new WWW(url, content, headers ?? new Dictionary<string, string>()), progress);
        }

        public static IObservable<WWW> LoadFromCacheOrDownloadWWW(string url, Hash128 hash128, IProgress<float> progress = null)
        {
            return FromWWW(() => WWW.LoadFromCacheOrDownload(url, hash128), progress);
        }

        // The request starts at subscription; disposing stops the wait.
        static IObservable<WWW> FromWWW(Func<WWW> request, IProgress<float> progress)
        {
            return Rx.Create<WWW>(observer =>
            {
                var cancel = new SingleAssignmentDisposable();
                MainThreadDispatcher.StartCoroutine(Fetch(request(), observer, progress, cancel));
                return cancel;
            });
        }

        /// <summary>
        /// The WWW is never disposed here, unlike UniRx's fetch, which wraps the WWW in a using
        /// block, so it is still alive after OnNext and OnCompleted.
        /// </summary>
        static IEnumerator Fetch(WWW www, IObserver<WWW> observer, IProgress<float> progress, SingleAssignmentDisposable cancel)
        {
            while (!www.isDone)
            {
                if (cancel.IsDisposed) yield break;
                if (progress != null) progress.Report(www.progress);
                yield return null;
            }
            if (cancel.IsDisposed) yield break;
            if (progress != null) progress.Report(www.progress);
            if (!string.IsNullOrEmpty(www.error))
            {
                observer.OnError(new WWWErrorException(www));
                yield break;
            }
            observer.OnNext(www);
            observer.OnCompleted();
        }
    }
}
