/*
 * Each frame while the base fader is busy, moves the mask's alpha toward 1 (fill) or 0, then marks
 * the fader idle once the target is reached.
 */
using UnityEngine;

namespace WeldaNex
{
    /// <summary>
    /// 画面を覆うマスクのフェーダー。マスクのウィジェットのアルファをフレーム時間で動かす
    /// </summary>
    public class UIMaskFader : SAUIFaderObjectBase
    {
        [SerializeField] UIWidget _mask;
        [SerializeField] float _fadeTime = 0.25f;

        float _alpha = 1f;

        void Update()
        {
            if (_faderIsIdle) return;
            float target = _faderModeFill ? 1f : 0f;
            // The step is 1/_fadeTime per second, so a full 0-to-1 fade takes _fadeTime seconds
            // (0.25 by default).
            _alpha = Mathf.MoveTowards(_alpha, target, Time.deltaTime / _fadeTime);
            if (_mask != null) _mask.alpha = _alpha;
            if (_alpha == target) _faderIsIdle = true;
        }
    }
}
