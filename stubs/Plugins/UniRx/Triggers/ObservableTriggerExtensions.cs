// Replaces UniRx for this game: the trigger extensions that the game calls on its behaviours.
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        // One Unit when the GameObject is destroyed (at once if it already is).
        public static IObservable<Unit> OnDestroyAsObservable(this Component component)
        {
            if (component == null) return Observable.Return(Unit.Default);
            return OnDestroyAsObservable(component.gameObject);
        }

        public static IObservable<Unit> OnDestroyAsObservable(this GameObject gameObject)
        {
            if (gameObject == null) return Observable.Return(Unit.Default);
            return ObservableDestroyTrigger.GetOrAdd(gameObject).OnDestroyAsObservable();
        }

        // One Unit in each Update of the GameObject, while it is active.
        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            if (component == null) return Observable.Empty<Unit>();
            return UpdateAsObservable(component.gameObject);
        }

        public static IObservable<Unit> UpdateAsObservable(this GameObject gameObject)
        {
            if (gameObject == null) return Observable.Empty<Unit>();
            var trigger = gameObject.GetComponent<ObservableUpdateTrigger>();
            if (trigger == null) trigger = gameObject.AddComponent<ObservableUpdateTrigger>();
            return trigger.UpdateAsObservable();
        }
    }
}
