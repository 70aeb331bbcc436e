/*
 * A simpler menu cell for intrasquad games. Each non-null CellInfo assignment cancels the previous
 * loads, updates the sub text and lock state, and loads the background texture into the base
 * class. For unlocked cells it also stores the effect prefab.
 */
using UnityEngine;
using SmartLocalization;

using UniRx;
using UniRx.Triggers;

using WeldaNex;

public class UIObject_IntrasquadGameCell : UIObject_MyPageMenuCellBase
{
	protected ReactiveProperty<API_user_mainPage.cellInfo_Intrasquad> _cellInfoProperty = new ReactiveProperty<API_user_mainPage.cellInfo_Intrasquad>();
	
	public API_user_mainPage.cellInfo_Intrasquad CellInfo {get{return _cellInfoProperty.Value;} set{_cellInfoProperty.Value = value;}}
	
	protected new void Start()
	{
		base.Start();
		
		// Swapped for each cell info, so disposing it cancels loads that have not finished for the
		// previous value.
		CompositeDisposable disposable = null;
		_cellInfoProperty.WhereNotNull()
		.Subscribe(cellInfo =>
		{
			if (disposable != null)
			{
				disposable.Dispose();
			}
			disposable = new CompositeDisposable();
			
			// テキスト系情報更新
			_subTextLabel.text = cellInfo.SUB_TEXT;
			
			bool isLocked = cellInfo.DISABLED_FLG > 0;
			SetDisabledButton(isLocked);
			
			// 背景画像のダウンロード
			if (SAUtility.IsNullOrEmpty(cellInfo.BACKGROUND_FILE_PATH) == false)
			{
				AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.BG_ARENA_BATTLE, cellInfo.BACKGROUND_FILE_PATH).LoadResourceAsObservable<Texture2D>()
				.Subscribe(texture => 
				{
					BackgroundTexture = texture;
				})
				.AddTo(disposable);
			}
			
			// 画像エフェクトの再生
			if (SAUtility.IsNullOrEmpty(cellInfo.CELL_EFFECT_FILE_PATH) == false && cellInfo.DISABLED_FLG == 0)
			{
				("RES_ID_" + cellInfo.CELL_EFFECT_FILE_PATH).LoadResourceAsObservable<GameObject>()
				.Subscribe(prefab => 
				{
					MaskEffectPrefab = prefab;
				})
				.AddTo(disposable);
			}
		});
	}
}
