/*
 * Globally reachable navigation object. BaseInstance caches the first SAUIGNaviBase found and
 * searches again whenever the cache compares equal to null, which Unity also reports after the
 * object is destroyed. Show, Hide, Active and Deactive have empty bodies here and are not virtual.
 */
using UnityEngine;
namespace WeldaNex
{
    /// <summary>
    /// 子クラスでSAUIGNaviBaseを継承中です
    /// </summary>
    public abstract class SAUIGNaviBase : SACustomBehaviour
    {
        private static SAUIGNaviBase baseInstanse = null;
        /// <summary>
        /// グローバルナビの実態を返す
        /// </summary>
        public static SAUIGNaviBase BaseInstance
        {
            get
            {
                if (baseInstanse == null)
                {
                    baseInstanse = FindObjectOfType<SAUIGNaviBase>();
                }
                return baseInstanse;
            }
        }

        /// <summary>
        /// グローバルナビを表示開始する
        /// </summary>
        public void Show()
        {

        }
        /// <summary>
        /// グローバルナビを秘匿する
        /// </summary>
        public void Hide()
        {

        }
        /// <summary>
        /// アクティブ（操作）可能にする
        /// </summary>
        public void Active()
        {

        }

        /// <summary>
        /// 操作を不可にする（秘匿はしない）
        /// </summary>
        public void Deactive()
        {

        }
      


    }
}
