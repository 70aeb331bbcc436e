/*
 * Base for the faders SAUIContentManager polls during transitions. setFaderModeFill records the
 * direction and marks the fader busy, and isIdle stays false until _faderIsIdle is set true again,
 * which this class never does itself.
 */
using UnityEngine;

namespace WeldaNex
{
    /// <summary>
    /// 子クラスでSAUIFaderObjectBaseを継承中です
    /// </summary>
    public abstract class SAUIFaderObjectBase : SACustomBehaviour
    {
        protected bool _faderIsIdle = true;
        /// <summary>
        /// trueだとフェードイン、falseだとフェードアウト
        /// </summary>
        protected bool _faderModeFill = true;

        public virtual void setFaderModeFill(bool mode)
        {
            _faderModeFill = mode;
            _faderIsIdle = false;
        }


        public bool isIdle()
        {
            return _faderIsIdle;
        }
    }
}
