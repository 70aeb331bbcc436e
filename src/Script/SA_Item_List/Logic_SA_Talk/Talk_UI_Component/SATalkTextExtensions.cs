// The game's own framework (WeldaNex): sends a talk text out one letter a frame.
namespace WeldaNex
{
    using System;
    using UniRx;

    /// <summary>
    /// トークテキストの文字送り
    /// </summary>
    public static class SATalkTextExtensions
    {
        /// <summary>
        /// 1フレームに1文字ずつonNextに渡す
        /// </summary>
        public static IDisposable ForEachAsync(this string text, Action<char> onNext)
        {
            return text.ForEachAsync(onNext, () => { });
        }

        /// <summary>
        /// 1フレームに1文字ずつonNextに渡し、最後にonCompletedを呼ぶ
        /// </summary>
        public static IDisposable ForEachAsync(this string text, Action<char> onNext, Action onCompleted)
        {
            int index = 0;
            return Observable.EveryUpdate()
                .Take(text.Length)
                .Subscribe(_ => onNext(text[index++]), onCompleted);
        }
    }
}
