/*
 * Shows one PvP entry of the my-page menu. Each time a non-null cell info is assigned, it applies
 * the disabled state, loads the background, centre image and cell effect asynchronously, and
 * writes the rating and rank labels. Loads started for an earlier cell info are disposed before
 * new ones begin, so a late result cannot overwrite newer data. A separate per-frame subscription
 * keeps the centre image's alpha equal to the frame sprite's.
 */
using WeldaNex;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class UIObject_MyPagePvPMenuCell : UIObject_MyPageMenuCellBase
{
	
	[SerializeField]
	UILabel _ratingLabel;

	[SerializeField]
	UILabel _rankLabel;

	[SerializeField]
	UITexture _centerSprite;

	/// <summary>
	/// Assigned through CellInfo; the subscription made in Start reacts to each new non-null value.
	/// </summary>
	protected readonly ReactiveProperty<API_user_mainPage.cellInfo_PvP> _cellInfoProperty =
		new ReactiveProperty<API_user_mainPage.cellInfo_PvP>();


	readonly ReactiveProperty<SAResourceManager.SpritePair> _centerSpritePairProperty =
		new ReactiveProperty<SAResourceManager.SpritePair>();


	public API_user_mainPage.cellInfo_PvP CellInfo {
		get { return _cellInfoProperty.Value; }
		set { _cellInfoProperty.Value = value; }
	}

	public SAResourceManager.SpritePair CenterSpritePair {
		get { return _centerSpritePairProperty.Value; }
		set { _centerSpritePairProperty.Value = value; }
	}

	protected void Start()
	{
		base.Start();

		// Holds the loads started for the current cell info; the closure captures it and replaces
		// it on every new value so earlier loads are disposed first.
		CompositeDisposable disposable = null;
		_cellInfoProperty.WhereNotNull().Subscribe(cellInfo => {
			
			if (disposable != null) disposable.Dispose ();
			disposable = new CompositeDisposable();

			// The disabled colours are only applied here when DISABLED_FLG is above zero; a later
			// enabled value does not restore them in this method.
			SetDisabledButton(cellInfo.DISABLED_FLG > 0);
			if (CellInfo.DISABLED_FLG > 0) {
				_ratingLabel.color = COL_DISNABLE;
				_rankLabel.color = COL_DISNABLE;
			}

			if (!cellInfo.BACKGROUND_FILE_PATH.IsNullOrEmpty()) {
				SAResourceManager.LoadResourceAsObservable<Texture2D> (
					AppManager.GetFilePathToResourceID (
						AppDefine.RESOURCE_TYPE.BG_ARENA_BATTLE,
						cellInfo.BACKGROUND_FILE_PATH)
				).Subscribe (texture => {
					BackgroundTexture = texture;
				}).AddTo(disposable);
			}
			
			if (!cellInfo.CENTER_FILE_PATH.IsNullOrEmpty()) {
				// The centre image's resource ID is built straight from the file path rather than
				// going through GetFilePathToResourceID.
				var resId = "RES_ID_" + cellInfo.CENTER_FILE_PATH + "_MYROOM_PVP";
				SAResourceManager.LoadResourceAsObservable<Texture2D> (resId).Subscribe ((texture) => {
					_centerSprite.mainTexture = texture;
					_centerSprite.MakePixelPerfect();
				}).AddTo(disposable);
			}

			if (!cellInfo.CELL_EFFECT_FILE_PATH.IsNullOrEmpty()) {
				SAResourceManager.LoadResourceAsObservable<GameObject>(
					"RES_ID_" + cellInfo.CELL_EFFECT_FILE_PATH
				).Subscribe(prefab => {
					MaskEffectPrefab = prefab;
				}).AddTo(disposable);
			}
			
			// USER_RATING is held in tenths: 1234 gives "123" + "." + "4", shown as 123.4.
			_ratingLabel.text = cellInfo.USER_RATING / 10 + "." + cellInfo.USER_RATING % 10;
			
			_rankLabel.text = cellInfo.RATING_RANK;
			
		});
		
		// Tied to both FrameSprite and _centerSprite, so the per-frame copy stops when either is
		// destroyed.
		this.UpdateAsObservable().Subscribe(_ => {
			_centerSprite.alpha = FrameSprite.alpha;
		}).AddTo(FrameSprite).AddTo(_centerSprite);
	}
}
