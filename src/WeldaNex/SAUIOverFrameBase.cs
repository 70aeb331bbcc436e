/*
 * Frame page kept on screen by SAUIOverFrameManager. During INIT it adds the touch-protection
 * panel, and the manager then calls setTouchProtection and setPanelDepth to place it among the
 * pages.
 */
using UnityEngine;
using WeldaNex.Extensions;
namespace WeldaNex
{
    /// <summary>
    /// 子クラスでSAUIOverFrameBaseを継承中です
    /// </summary>
    public abstract class SAUIOverFrameBase : SAUIPageBase
    {
        protected virtual SAUIOverFrameManager OwnerScreenManager
        {
            get
            {
                return ContentRoot as SAUIOverFrameManager;
            }
        }
        protected override void UIInit_LibSealed()
        {
            base.UIInit_LibSealed();
            CreateTouchProtectionPanel();
        }
        public void setTouchProtection(bool flag)
        {
            // Shares the object with the busy handler in SAUIContentBase, so whichever of the two
            // calls comes last decides whether it is active.
            _protectionColliderObject.SetActive(flag);
        }

        /// <summary>
        /// パネルの深度を設定
        /// </summary>
        /// <param name="depth"></param>
        public void setPanelDepth(int depth)
        {
            UIPanel[] panelList = GetComponentsInChildren<UIPanel>();
            foreach (var pnl in panelList)
            {
                pnl.depth = (pnl.depth % 1000) + depth;
            }

        }


    }

}
