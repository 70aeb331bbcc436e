/*
 * Shows an NPC speech bubble driven by its Animator. When the wait state is entered, a timer of
 * autoCloseTime seconds sets the Close trigger, and exiting the state machine destroys the object.
 * CreateObjectAsObservable wraps the prefab load: it clones the prefab under a parent, fills in
 * the text, and keeps the clone inactive until its character sprite is set.
 */
using UnityEngine;
using System;
using UniRx;
using UniRx.Triggers;
using WeldaNex;

/// <summary>
/// アニメーションを管理するクラス
/// </summary>
[RequireComponent(typeof(Animator))]
public class UICommonObjNPCTalk : MonoBehaviour {

    private const string PREFAB_RESID = "RES_ID_UICOMMONOBJNPCTALK";

    /// <summary>
    /// Animator
    /// </summary>
    [SerializeField]
    [Disable]
    private Animator animator;

    /// <summary>
    /// ステートマシン
    /// </summary>
    [SerializeField]
    [Disable]
    private ObservableStateMachineTrigger stateMachineObservable;

    /// <summary>
    /// 何秒後にしゃべりを終了するか
    /// </summary>
    [SerializeField]
    private float autoCloseTime;

    /// <summary>
    /// 会話のテキスト
    /// </summary>
    [SerializeField]
    private UILabel talkLabel;

    /// <summary>
    /// 口調によってスプライトを設定できるため
    /// </summary>
    [SerializeField]
    private UISprite talkCharacter;

    void Start()
    {
        animator = GetComponent<Animator>();
        // The controller needs an ObservableStateMachineTrigger, because both subscriptions below
        // depend on it.
        stateMachineObservable = animator.GetBehaviour<ObservableStateMachineTrigger>();

        // Waitのステートに一定の秒数で遷移して一定秒経過後にクローズする。
        stateMachineObservable.OnStateEnterAsObservable()
            .Where(info => info.StateInfo.IsName("Base Layer.NPCTalkWaitAnimation"))
            .Delay(TimeSpan.FromSeconds(autoCloseTime))
            .Subscribe(stateInfo => {
                // Each entry into the wait state schedules its own close after autoCloseTime
                // seconds.
                this.closeTalk();
            });

        stateMachineObservable.OnStateMachineExitAsObservable()
            .Subscribe(info => {
                // Exiting the state machine destroys the whole bubble object.
                Destroy(this.gameObject);
            });
    }

    /// <summary>
    /// しゃべりを終了しする
    /// </summary>
    public void closeTalk()
    {
        animator.SetTrigger("Close");
    }

    private static void CreateObjectAsObservable(Transform parent, string comment, string spriteResId)
    {
        Observable.Create<UICommonObjNPCTalk>(observer =>
        {
            SAResourceManager.GetObject(PREFAB_RESID, (resId, obj) => {
                try
                {
                    var pre = obj as GameObject;
                    var clone = GameObject.Instantiate(pre);
                    var npcTalk = clone.GetComponent<UICommonObjNPCTalk>();
                    if (npcTalk != null)
                    {
                        // The clone stays inactive until the sprite callback below runs, so the
                        // bubble does not appear without its character image.
                        npcTalk.transform.parent = parent;
                        npcTalk.gameObject.SetActive(false);
                        npcTalk.talkLabel.text = comment;
                        // Subscribers receive the bubble and completion before its sprite arrives;
                        // if the clone lacks this component, nothing is emitted.
                        observer.OnNext(npcTalk);
                        observer.OnCompleted();

                        SAResourceManager.SetSprite(spriteResId, 
                            (spriteId, sprite) => { npcTalk.gameObject.SetActive(true);}, npcTalk.talkCharacter, false);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions thrown while setting up the clone are passed to the observer.
                    observer.OnError(ex);
                }
            });
            // The returned disposable does nothing, so unsubscribing does not stop the load.
            return Disposable.Empty;
        });
    }

}
