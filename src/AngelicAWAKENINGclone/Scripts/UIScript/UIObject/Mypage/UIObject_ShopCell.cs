/*
 * Drives a my-page shop cell from a reactive cell-info value. Each non-null assignment to CellInfo
 * does the following: it clears the previous thumbnail, sets the sub text, the disabled state and
 * the pickup mark, and starts asynchronous loads for the background texture, the cell effect
 * prefab, and either a pickup character thumbnail or a banner texture. Loads started for one value
 * go into a CompositeDisposable that the next value disposes, so late results from a replaced
 * value are dropped. Each frame the banner's alpha follows FrameSprite's alpha, and that
 * subscription is tied to the lifetimes of both objects.
 */
using System;
using UnityEngine;

using UniRx;
using UniRx.Triggers;
using SA.Common.Pattern;
using SA.Common.Presentation;
using SA.Common.Models;
using SA.Common.Debug;
using WeldaNex;

using WWW_DEFINE = AppDefine.WWW_DEFINE;
using API_DEFINE = AppDefine.API_DEFINE;
using APIInfo = AppDefine.APIInfo;
using BannerType = AppDefine.BannerType;


public class UIObject_ShopCell : UIObject_MyPageMenuCellBase
{
	#region INPUT

	#region inspector
	[SerializeField] GameObject _picupMark = null;

	[SerializeField] UIWidget _bannerBase = null;
	[SerializeField] UIWidget _bannerThumbnailRoot = null;
	[SerializeField] UITexture _bannerSprite = null;
	#endregion


	#endregion

	#region VALUE
	/// <summary>
	/// Backing store for CellInfo. The subscription in Start reacts to every non-null value written
	/// here and ignores null.
	/// </summary>
	protected ReactiveProperty<API_user_mainPage.cellInfo_Shop> _cellInfoProperty = new ReactiveProperty<API_user_mainPage.cellInfo_Shop>();
	public API_user_mainPage.cellInfo_Shop CellInfo { get { return _cellInfoProperty.Value; } set { _cellInfoProperty.Value = value; } }


	private UICommonObject_CharacterThumbnail _bannerThumbnail = null;
	/// <summary>
	/// Keeps the thumbnail prefab after its first load, so later pickup values reuse it instead of
	/// requesting it again.
	/// </summary>
	private GameObject _thumbnailPrefab = null;

	#endregion

	/// <summary>
	/// オブジェクト初期化
	/// </summary>
	protected void Start()
	{
		base.Start();
		// Declared outside the lambda so each new value can dispose the loads started for the
		// previous one.
		CompositeDisposable mainSequenceDisposer = null;
		_cellInfoProperty.WhereNotNull().Subscribe(cellInfo => {
			if(mainSequenceDisposer != null)
			{
				mainSequenceDisposer.Dispose();
			}
			mainSequenceDisposer = new CompositeDisposable();

			// Removes the thumbnail built for the previous value before a new one can be created.
			if (_bannerThumbnail != null)
			{
				Destroy(_bannerThumbnail.CacheGameObject);
				_bannerThumbnail = null;
			}

			_subTextLabel.text = cellInfo.SUB_TEXT;
			SetDisabledButton(cellInfo.DISABLED_FLG > 0);
			_picupMark.SetActive(cellInfo.PICKUP_CHARACTER_INFO != null);

			// The banner base shows when there is a pickup character or an other-info path. The
			// sprite and the thumbnail root below each show for only one of those two cases.
			_bannerBase.cachedGameObject.SetActive(cellInfo.PICKUP_CHARACTER_INFO != null || !SAUtility.IsNullOrEmpty(cellInfo.OTHER_INFO_FILE_PATH));
			_bannerSprite.cachedGameObject.SetActive(!SAUtility.IsNullOrEmpty(cellInfo.OTHER_INFO_FILE_PATH));
			_bannerThumbnailRoot.cachedGameObject.SetActive(cellInfo.PICKUP_CHARACTER_INFO != null);

			if (!SAUtility.IsNullOrEmpty(cellInfo.BACKGROUND_FILE_PATH))
			{
				SAResourceManager.LoadResourceAsObservable<Texture2D>(
										AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.BG_ARENA_BATTLE, cellInfo.BACKGROUND_FILE_PATH), false
				).Subscribe(texture => BackgroundTexture = texture).AddTo(mainSequenceDisposer);
			}

			if (!SAUtility.IsNullOrEmpty(cellInfo.CELL_EFFECT_FILE_PATH))
			{
				SAResourceManager.LoadResourceAsObservable<GameObject>("RES_ID_" + cellInfo.CELL_EFFECT_FILE_PATH, false
				).Subscribe(prefab => MaskEffectPrefab = prefab).AddTo(mainSequenceDisposer);
			}

			// 拡張UI
			if (cellInfo.PICKUP_CHARACTER_INFO != null)
			{
				// When the prefab is already cached, the loader emits it at once. Otherwise the
				// load stores it through Do before the thumbnail is built.
				var loader = Observable.Return(_thumbnailPrefab);
				if (_thumbnailPrefab == null)
				{
					loader = SAResourceManager.LoadResourceAsObservable<GameObject>(
																	"RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL", false)
																	.Do(prefab => _thumbnailPrefab = prefab);
				}


				loader.Subscribe(prefab => {
					_bannerThumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(prefab, _bannerThumbnailRoot, false, false, false, false, false, true);
					_bannerThumbnail.CharacterInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(cellInfo.PICKUP_CHARACTER_INFO);
				}).AddTo(mainSequenceDisposer);
			}
			else if (!SAUtility.IsNullOrEmpty(cellInfo.OTHER_INFO_FILE_PATH) && cellInfo.DISABLED_FLG == 0)
			{
				// Reached only when there is no pickup character and DISABLED_FLG is 0. An
				// OTHER_INFO_FILE_PATH of "X" requests "RES_ID_X_MYROOM_GACHA".
				SAResourceManager.LoadResourceAsObservable<Texture2D>(
												"RES_ID_" + cellInfo.OTHER_INFO_FILE_PATH + "_MYROOM_GACHA", false
				).Subscribe(texture => _bannerSprite.mainTexture = texture).AddTo(mainSequenceDisposer);
			}


		});

		// UIの更新
		this.UpdateAsObservable().Subscribe(_ => {
			// 親のフレームと連動してアルファ値を変動
			_bannerBase.alpha = FrameSprite.alpha;
		}).AddTo(FrameSprite).AddTo(_bannerBase);
	}
}
