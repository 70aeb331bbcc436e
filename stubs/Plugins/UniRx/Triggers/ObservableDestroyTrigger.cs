// Replaces UniRx for this game: the component that tells when its GameObject is destroyed (OnDestroyAsObservable, AddTo).
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    [DisallowMultipleComponent]
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        bool raised;
        System.Reactive.Subjects.Subject<Unit> onDestroy;
        CompositeDisposable disposables;

        public bool IsCalledOnDestroy { get { return raised; } }

        // Unity calls no OnDestroy on an object that never became active: the dispatcher watches for those.
        internal static ObservableDestroyTrigger GetOrAdd(GameObject gameObject)
        {
            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>();
            if (trigger != null) return trigger;
            trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
            DestroyWatch.Add(trigger, trigger.Raise);
            return trigger;
        }

        void OnDestroy() { Raise(); }

        void Raise()
        {
            if (raised) return;
            raised = true;
            if (disposables != null) disposables.Dispose();
            if (onDestroy != null)
            {
                onDestroy.OnNext(Unit.Default);
                onDestroy.OnCompleted();
            }
        }

        public IObservable<Unit> OnDestroyAsObservable()
        {
            if (raised || this == null) return Observable.Return(Unit.Default);
            if (onDestroy == null) onDestroy = new System.Reactive.Subjects.Subject<Unit>();
            return onDestroy;
        }

        // Disposed with the GameObject.
        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (raised)
            {
                disposable.Dispose();
                return;
            }
            if (disposables == null) disposables = new CompositeDisposable();
            disposables.Add(disposable);
        }
    }
}
