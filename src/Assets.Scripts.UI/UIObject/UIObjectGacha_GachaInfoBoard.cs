/*
 * Drives the animated info board of one gacha cell and makes its lock piece swing as the parent
 * panel scrolls. Start enables the Animator and subscribes to a per-frame stream of the panel's x
 * movement, which turns the lock by a damped angle. Entry and Exit play named states.
 * IsPlayAnimation reads layer 0's normalized time. ShakeStart disables the Animator.
 */
using System;
using System.Linq;
using UnityEngine;
using WeldaNex;
using UniRx;
using UniRx.Triggers;

[RequireComponent(typeof(UIWidget))]
public class UIObjectGacha_GachaInfoBoard : SACustomBehaviour
{

    [SerializeField]
    private Transform _lockTransform = null;

    [Disable]
    [SerializeField]
    private UIWidget _widget = null;

    [SerializeField]
    private float _lockAnglePower = 1;
    private float _angleDecel = 0.5f;
    private float _currentAngle;

    [SerializeField]
    private Animator _animator = null;

    private void Start()
    {
        _widget = GetComponent<UIWidget>();
        _animator.enabled = true;
        // Zipping the update stream with itself skipped by one pairs each frame's panel position
        // with the next frame's, so vec is earlier minus later and -vec.x is the panel's x
        // movement over one frame.
        this.UpdateAsObservable()
            .Where(_ => CacheGameObject.activeInHierarchy)
            .Select(_ => this._widget.panel.cachedTransform.localPosition)
            .Zip(this.UpdateAsObservable()
                .Skip(1)
                .Where(_ => CacheGameObject.activeInHierarchy)
                .Select(_ => this._widget.panel.cachedTransform.localPosition),
                (x, y) => new { newPos = x, oldPos = y })
            .Select(zipedPos => zipedPos.newPos - zipedPos.oldPos)
            .Subscribe(vec =>
            {
                this._currentAngle += -vec.x * this._lockAnglePower;
                // Halving every frame damps the swing: with power 1, a 10-unit move gives 5
                // degrees, then 2.5, then 1.25 on still frames.
                this._currentAngle *= this._angleDecel;
                this._lockTransform.localRotation = Quaternion.Euler(0f, 0f, this._currentAngle);
            });
    }

    public void ShakeStart()
    {
        _animator.enabled = false;
    }

    public void Entry()
    {
        _animator.enabled = true;
        _animator.Play("AN_UIPageObjectGacha_InfoBoard_Entry");
    }

    public void Exit()
    {
        _animator.enabled = true;
        _animator.Play("AN_UIPageObjectGacha_InfoBoard_FadeOut");
    }

    public bool IsPlayAnimation()
    {
        // Normalized time 0 (not started) and anything at or past 1 (finished) count as idle; 0.4
        // counts as playing.
        _animator.enabled = true;
        var animationNormalizedTime = _animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        return animationNormalizedTime != 0f && animationNormalizedTime < 1f;
    }
}
