// Replaces UniRx for this game: ObservableStateMachineTrigger, an animator state script whose state events are streams.
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    /// <summary>
    /// Only state entries and state machine exits are streamed here; UniRx's trigger also streams
    /// state exits, state updates, moves, IK and state machine entries, which this class neither
    /// overrides nor offers.
    /// </summary>
    public class ObservableStateMachineTrigger : StateMachineBehaviour
    {
        public class OnStateInfo
        {
            public OnStateInfo(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
            {
                Animator = animator;
                StateInfo = stateInfo;
                LayerIndex = layerIndex;
            }

            public Animator Animator { get; private set; }
            public AnimatorStateInfo StateInfo { get; private set; }
            public int LayerIndex { get; private set; }
        }

        public class OnStateMachineInfo
        {
            public OnStateMachineInfo(Animator animator, int stateMachinePathHash)
            {
                Animator = animator;
                StateMachinePathHash = stateMachinePathHash;
            }

            public Animator Animator { get; private set; }
            public int StateMachinePathHash { get; private set; }
        }

        System.Reactive.Subjects.Subject<OnStateInfo> onStateEnter;
        System.Reactive.Subjects.Subject<OnStateMachineInfo> onStateMachineExit;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (onStateEnter != null) onStateEnter.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));
        }

        public IObservable<OnStateInfo> OnStateEnterAsObservable()
        {
            return onStateEnter ?? (onStateEnter = new System.Reactive.Subjects.Subject<OnStateInfo>());
        }

        public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
        {
            if (onStateMachineExit != null) onStateMachineExit.OnNext(new OnStateMachineInfo(animator, stateMachinePathHash));
        }

        public IObservable<OnStateMachineInfo> OnStateMachineExitAsObservable()
        {
            return onStateMachineExit ?? (onStateMachineExit = new System.Reactive.Subjects.Subject<OnStateMachineInfo>());
        }
    }
}
