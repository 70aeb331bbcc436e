/*
 * Fills a present row with its title, one present cell per item placed under the grid at
 * three-quarter scale, and a label for the remaining count.
 */
using UnityEngine;

using UniRx;
using SA.Common.Pattern;
using SA.Common.Presentation;
using SA.Common.Models;
using SA.Common.Debug;
using WeldaNex;

using APIInfo = AppDefine.APIInfo;

//UIObject_tomorrowPresentCell
/// <summary>
/// マイページメニューのセルクラス
/// </summary>
public class UIObject_TomorrowPresentCell : SACustomBehaviour
{
	#region INPUT
	#region inspector
	[SerializeField] UIGrid _grid = null;
	[SerializeField] UILabel _title = null;
	[SerializeField] UILabel _countLabel = null;
	#endregion


	#endregion

	#region VALUE

	#endregion
	#region METHOD


	void Start()
	{

	}

	void Update()
	{
	}
	/// <summary>
	/// The present cell prefab must already be loaded in loader, because Get is called without
	/// waiting.
	/// </summary>
	public void SetUp(API_user_mainPage.presentInfo info, SAResourceLoadHelper loader)
	{
		_title.text = info.PRESENT_TITLE;
		for (int i = 0; i < info.PRESENT_ITEM_LIST.Count; ++i)
		{
			GameObject item = CreateWork(loader.Get<GameObject>("RES_ID_UIOBJECTMYPAGE_PRESENTCELL"), _grid.transform);
			UIObject_MypagePresentCell cell = item.GetComponent<UIObject_MypagePresentCell>();
			item.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			cell.CellInfo = info.PRESENT_ITEM_LIST[i];
		}
		// A count of 3 shows "あと3回". A count of zero or less leaves the label empty.
		_countLabel.text = info.PRESENT_REMAIN_COUNT > 0 ? string.Format("あと{0}回", string.Format("{0}", info.PRESENT_REMAIN_COUNT)) : string.Empty;
		// Asks the grid to lay out the cells just added.
		_grid.repositionNow = true;
	}
	#endregion
}
