/*
 * Drives a hero menu cell from a reactive cell-info value. Each non-null CellInfo assignment
 * cancels the loads started for the previous value, then refreshes the sub text and lock state and
 * starts loading the background, the center unit texture and the effect prefab. Loaded textures
 * come back through reactive properties that update the widgets. The center image's alpha follows
 * the frame sprite every frame.
 */
using UnityEngine;
using SmartLocalization;

using UniRx;
using UniRx.Triggers;

using WeldaNex;

public class UIObject_HeroesCell : UIObject_MyPageMenuCellBase
{
	[SerializeField] UITexture _centerSprite = null;
	[SerializeField] UIButton _button = null;
	[SerializeField] GameObject _limitedMark = null;

	protected ReactiveProperty<API_user_mainPage.cellInfo_Heros> _cellInfoProperty = new ReactiveProperty<API_user_mainPage.cellInfo_Heros>();
	
	public UITexture CenterSprite {get{return _centerSprite;}}
	public API_user_mainPage.cellInfo_Heros CellInfo {get{return _cellInfoProperty.Value;} set{_cellInfoProperty.Value = value;}}

	ReactiveProperty<Texture2D> _centerTextureProperty = new ReactiveProperty<Texture2D>();
	
	public Texture2D CenterTexture {get{return _centerTextureProperty.Value;} set{_centerTextureProperty.Value = value;}}
	
	protected new void Start()
	{
		base.Start();
		
		// WhereNotNull skips the initial null, so the sprite keeps its texture until a load
		// delivers one; AddTo ends the subscription with the center sprite's object.
		_centerTextureProperty.WhereNotNull()
		.Subscribe(texture =>
		{
			_centerSprite.mainTexture = texture;
		})
		.AddTo(_centerSprite);
		
		// The lambda captures this variable and replaces it for each new cell info, so a late
		// texture from an older cell info cannot overwrite the current one.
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
			
			// Any positive DISABLED_FLG locks the cell: 0 leaves it enabled, 1 or 2 lock it.
			bool isLocked = cellInfo.DISABLED_FLG > 0;
			SetDisabledButton(isLocked);
			
			// 背景半透透過
			if(CellInfo.DISABLED_FLG > 0) {
				_centerSprite.color = COL_DISNABLE;
			}
			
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
			
			// ユニット画像のダウンロード
			if (SAUtility.IsNullOrEmpty(cellInfo.CENTER_FILE_PATH) == false)
			{
				AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.UNIT_FULL, cellInfo.CENTER_FILE_PATH).LoadResourceAsObservable<Texture2D>()
				.Subscribe(texture => 
				{
					CenterTexture = texture;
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
			
			// 非表示処理
			_centerSprite.cachedGameObject.SetActive(SAUtility.IsNullOrEmpty(cellInfo.CENTER_FILE_PATH)==false);
			// The limited mark shows only when IS_LIMITED is exactly 1.
			_limitedMark.SetActive(cellInfo.IS_LIMITED==1);
		});
		
		// Copying the frame's alpha each frame makes the unit image fade together with the frame;
		// the subscription ends when either sprite's object is destroyed.
		this.UpdateAsObservable().Subscribe(_ =>  
			{
				_centerSprite.alpha = FrameSprite.alpha;
			})
		.AddTo(FrameSprite)
		.AddTo(_centerSprite);
	}
}
