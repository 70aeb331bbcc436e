/*
 * Fills one delivery-rank row with the rank name, required points, a current-rank marker, and a
 * label and icon for each delivery item. It runs as a coroutine that waits for each item's icon to
 * load before moving on to the next item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

using SA.Common.Pattern;
using SA.Common.Presentation;
using SA.Common.Models;
using SA.Common.Debug;
using WeldaNex;

using APIInfo = AppDefine.APIInfo;

/// <summary>
/// UIObject_SuppliedProductCell
/// </summary>
public class UIObject_SuppliedProductCell :MonoBehaviour
{
	#region INPUT
	#region inspector
	[SerializeField] UILabel _labelGlade		= null;
	[SerializeField] UILabel _labelNeedStar		= null;
	[SerializeField] List<UILabel> _labelItemList	= null;
	[SerializeField] List<UISprite> _sprItemList	= null;
	[SerializeField] UISprite _sprCurrent		= null;
	#endregion


	#endregion

	#region VALUE

	#endregion
	#region METHOD


	/// <summary>
	/// UI更新
	/// </summary>
	public IEnumerator SetSuppliedProductCell(API_common.deliveryRankInfo info, SAResourceLoadHelper Loader)
	{
		_labelGlade.text = info.RANK_NAME;
		_labelNeedStar.text = info.REQUIRE_POINT.ToString();
		_sprCurrent.gameObject.SetActive(info.CURRENT_FLG > 0);

		// _labelItemList and _sprItemList need at least as many entries as deliveryItemList.
		for (int ii = 0; ii < info.deliveryItemList.Count; ii++)
		{
			_labelItemList[ii].text = info.deliveryItemList[ii].ITEM_NAME + " ×" + info.deliveryItemList[ii].AMOUNT;
			// A FILE_PATH of "X" gives the sprite ID "RES_ID_IX_ICON".
			var iconResID = "RES_ID_I" + info.deliveryItemList[ii].FILE_PATH + "_ICON";
			var isLoad = false;
			Loader.Request<SAResourceManager.SpritePair>(iconResID);

			// Emits once Loader reports the icon loaded, then maps that signal to the loaded
			// sprite pair.
			Observable.Select(
				SAUtility.waitConditionsCompleteObservable(() => Loader.IsLoaded(iconResID)),
				_ => Loader.Get<SAResourceManager.SpritePair>(iconResID))
				.Subscribe(spritePair => {
					spritePair.SetSprite(_sprItemList[ii]);
					isLoad = true;
			});
	
			// Waiting here keeps ii unchanged until the callback above has used it to pick the
			// sprite.
			while (!isLoad)
			{
				yield return 0;
			}
		}
	}
	#endregion
}
