// Replaces UniRx for this game: the component whose Update feeds UpdateAsObservable; completes when destroyed.
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    [DisallowMultipleComponent]
    public class ObservableUpdateTrigger : MonoBehaviour
    {
        System.Reactive.Subjects.Subject<Unit> update;

        void Update()
        {
            if (update != null) update.OnNext(Unit.Default);
        }

        void OnDestroy()
        {
            if (update != null) update.OnCompleted();
        }

        public IObservable<Unit> UpdateAsObservable()
        {
            if (update == null) update = new System.Reactive.Subjects.Subject<Unit>();
            return update;
        }
    }
}
