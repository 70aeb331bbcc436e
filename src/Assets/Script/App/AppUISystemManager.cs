/**
	@file   AppUISystemManager.cs
 * @brief   画面遷移マネージャ.
 * @date    2016.06.08
 * @version
*/

using UnityEngine;

using WeldaNex;

/**
 * @brief   画面遷移マネージャ.
 */
public class AppUISystemManager : SAUISystemManager
{
	/**
	 * @brief   スクリーンが切り替わる際.
	 * @param   screenName : 遷移先の名前.
	 * @return  none.
	 */
	protected override void OnScreenChageExecute(string screenName)
	{
	}
}
