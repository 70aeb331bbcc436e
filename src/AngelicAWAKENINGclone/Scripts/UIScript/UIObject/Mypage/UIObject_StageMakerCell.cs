/*
 * Drives a my-page menu cell from stage-maker cell info. Each non-null CellInfo sets the sub text
 * and disabled state, tints the sub sprite when the cell is disabled, and loads the background
 * texture and, for enabled cells, the cell effect prefab. Disposing the previous
 * CompositeDisposable drops loads still pending from an earlier value.
 */
using System;
using UnityEngine;

using UniRx;
using SA.Common.Pattern;
using SA.Common.Presentation;
using SA.Common.Models;
using SA.Common.Debug;
using WeldaNex;


/// <summary>
/// マイページメニューのセルクラス
/// </summary>
public class UIObject_StageMakerCell : UIObject_MyPageMenuCellBase
{
	#region INPUT
	#region inspector
	[SerializeField] UISprite			_subSprite				= null;
	#endregion
	#endregion

	#region VALUE
	protected ReactiveProperty<API_user_mainPage.cellInfo_Maker> _cellInfoProperty
		= new ReactiveProperty<API_user_mainPage.cellInfo_Maker>();
	public API_user_mainPage.cellInfo_Maker CellInfo { get { return _cellInfoProperty.Value; } set { _cellInfoProperty.Value = value; } }

	#endregion

	#region FUNCTION

	/// <summary>
	/// オブジェクト初期化
	/// </summary>
	protected void Start()
	{
		base.Start();
		CompositeDisposable mainSequenceDisposer = null;
		_cellInfoProperty.WhereNotNull().Subscribe(cellInfo => {
			if(mainSequenceDisposer != null)
			{
				mainSequenceDisposer.Dispose();
			}
			mainSequenceDisposer = new CompositeDisposable();

			_subTextLabel.text = cellInfo.SUB_TEXT;
			SetDisabledButton(cellInfo.DISABLED_FLG > 0);
			// Any DISABLED_FLG above 0 counts as disabled, which matches the button state set just
			// before this line.
			if (CellInfo.DISABLED_FLG > 0)
				_subSprite.color = COL_DISNABLE;

			if (!SAUtility.IsNullOrEmpty(cellInfo.BACKGROUND_FILE_PATH))
			{
				// The resource ID comes from AppManager.GetFilePathToResourceID with the
				// BG_ARENA_BATTLE type.
				SAResourceManager.LoadResourceAsObservable<Texture2D>(
										AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.BG_ARENA_BATTLE, cellInfo.BACKGROUND_FILE_PATH), false
				).Subscribe(texture => BackgroundTexture = texture).AddTo(mainSequenceDisposer);
			}

			// The effect prefab loads only for enabled cells. A path of "X" becomes the resource
			// ID "RES_ID_X".
			if (!SAUtility.IsNullOrEmpty(cellInfo.CELL_EFFECT_FILE_PATH) && cellInfo.DISABLED_FLG == 0)
			{
				SAResourceManager.LoadResourceAsObservable<GameObject>("RES_ID_" + cellInfo.CELL_EFFECT_FILE_PATH, false
				).Subscribe(prefab => MaskEffectPrefab = prefab).AddTo(mainSequenceDisposer);
			}
		});
	}
	#endregion
}
