// Replaces UniRx for this game: a subject is both observer and observable (System.Reactive's kind, so its operators take it).
namespace UniRx
{
    public interface ISubject<T> : System.Reactive.Subjects.ISubject<T>
    {
    }
}
