/*
 * Renders one unit from a reward result as a scroll-list cell: character thumbnail, rarity icon,
 * name and new badge. When the unit came with a skin, it also shows a second thumbnail with a skin
 * frame and a marker. Values arrive through the scroll-cell interface and the thumbnail prefab
 * through CellPrefab, and once both exist, each new value runs SetUp. The skin part uses prefabs
 * from Loader, which must be assigned; SetUp waits until both resource IDs are loaded there.
 */
using System;
using UnityEngine;
using WeldaNex;
using WeldaNex.InstancingGameObject;
using UniRx;
using SAFramework;

public class UIObject_ResultCreatureCell : SACustomBehaviour, IScrollableCell<object>
{
	private const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";
	private const string RES_ID_COMMONUI_THUMB_FRAME_SKIN = "RES_ID_COMMONUI_THUMB_FRAME_SKIN";

	[SerializeField]
	private GameObject _objThumbRoot = null;
	[SerializeField]
	private UISprite _sprCreatureRarity = null;
	[SerializeField]
	private UILabel _labelCreatureName = null;
	[SerializeField]
	private GameObject _objNew = null;
	[SerializeField]
	private GameObject _objSkinInfoView = null;
	[SerializeField]
	private GameObject _objSkinThumbRoot = null;
	[SerializeField]
	private UISprite _sprGetSkinNew = null;
	[SerializeField]
	private UISprite _sprGetSkin = null;

	private UICommonObject_CharacterThumbnail _thumbnail = null;
	private UICommonObject_CharacterThumbnail _skinThumbnail = null;

	/// <summary>
	/// Thumbnail prefab; together with _servantProperty it gates setup.
	/// </summary>
	private ReactiveProperty<GameObject> _cell = new ReactiveProperty<GameObject>();
	private ReactiveProperty<API_common.getUnitResult> _servantProperty = new ReactiveProperty<API_common.getUnitResult>();

	public event EventHandler inScreenEvent;

	SAResourceLoadHelper _loader;
	public bool IsNew
	{
		get{ return this._objNew.activeSelf; }
		set { this._objNew.SetActive(value); }
	}
	public GameObject CellPrefab
	{
		set { this._cell.Value = value; }
	}
	/* ========== <IScrollableCell> ========== */
	void IScrollableCell<object>.SetValue(object value)
	{
		// A value that is not a unit result becomes null and is ignored by the Awake subscription.
		this._servantProperty.Value = value as API_common.getUnitResult;
	}
	object IScrollableCell<object>.GetValue()
	{
		return this._servantProperty.Value;
	}
	Transform IScrollableCell<object>.GetTransform()
	{
		return this.CacheTransform;
	}
	/* ========== </IScrollableCell> ========== */

	public SAResourceLoadHelper Loader
	{
		get{ return this._loader; }
		set{ this._loader = value; }
	}

	/* ========== unity method ========== */
	private void Awake()
	{
		// Raised once here, so it reaches only handlers attached before Awake runs.
		if(this.inScreenEvent != null) {
			this.inScreenEvent(this, EventArgs.Empty);
		}

		// CombineLatest waits for both a prefab and a result, then re-runs for each new result;
		// the main thumbnail is created once and reused.
		this._cell.WhereNotNull().CombineLatest(this._servantProperty.WhereNotNull(), (x, y) => new { thumbnailPrefab = x, getResult = y }).Subscribe(zipedValue => {
			if(this._thumbnail == null) {
				var widget = this._objThumbRoot.GetComponent<UIWidget>();
				this._thumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(zipedValue.thumbnailPrefab, widget, buttonEnabled: false);
			}

			this.SetUp(zipedValue.getResult);
		});
	}

    /*========== public method ==========*/
	public void SetUp(API_common.getUnitResult unitResult)
    {
		// Needs _thumbnail to exist, which the Awake subscription ensures before calling this.
		API_common.charaInfo charaInfo = unitResult.charaInfo;

        this._thumbnail.CharacterInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(charaInfo);
        // The rank is divided by ten, floored and written as two digits. Example: RARE_RANK 35
        // gives 3, so the name ends in 03.
        this._sprCreatureRarity.spriteName = "CommonUI_ico_rare_02_" + Mathf.FloorToInt(charaInfo.RARE_RANK / 10).ToString("00");
        // A line break follows every closing bracket, putting a bracketed prefix on its own line.
        this._labelCreatureName.text = charaInfo.ITEM_NAME.Replace("】", "】\n");

		// 新規ゲット
        bool isNew = unitResult.GET_DIV == 1;
		// GET_DIV 1 marks a newly obtained unit; any other value hides the badge.
		this._objNew.SetActive(isNew);

		// スキン情報
		API_common.skinInfo skinInfo = unitResult.SKIN_INFO;
		// Without skin info, the whole skin view hides and the skin thumbnail keeps its old state.
		bool isSkinGet = skinInfo != null;
		this._objSkinInfoView.SetActive(isSkinGet);
		if (isSkinGet)
		{
			switch(unitResult.SKIN_GET_DIV)
			{
				// 新規ゲット
				case 1:
				{
					this._sprGetSkinNew.gameObject.SetActive(true);
					this._sprGetSkin.gameObject.SetActive(false);
					break;
				}
				// 継続ゲット
				case 2:
				{
					this._sprGetSkinNew.gameObject.SetActive(false);
					this._sprGetSkin.gameObject.SetActive(true);
					break;
				}
				// ありえないとは思うが念のためのクリア処理
				default:
				{
					this._sprGetSkinNew.gameObject.SetActive(false);
					this._sprGetSkin.gameObject.SetActive(false);
					break;
				}
			}
			// ロードが完了までまって子供のサムネイルをセットアップ
			SAUtility.waitConditionsComplete(
				()=>
				{
					// Nothing here requests these resources; the callback runs only once Loader
					// has both.
					return this._loader.IsLoaded(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL)
						&& this._loader.IsLoaded(RES_ID_COMMONUI_THUMB_FRAME_SKIN);
				},
				()=>
				{
					GameObject prefab = this._loader.Get<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);
					UIWidget widget = this._objSkinThumbRoot.GetComponent<UIWidget>();
					// Created once and reused; later results only replace its info.
					if (this._skinThumbnail == null)
					{
						this._skinThumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(prefab, widget, buttonEnabled: false);
					}
					UICommonObject_CharacterThumbnail thumbnail = this._skinThumbnail;

					thumbnail.CharacterInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(skinInfo);
					// Set after CharacterInfo is assigned, because a later assignment would bring
					// a fresh info without the skin frame.
					thumbnail.CharacterInfo.OverrideFrameSpritePair = this._loader.Get<SAResourceManager.SpritePair>(RES_ID_COMMONUI_THUMB_FRAME_SKIN);
				}
			);
		}
    }
}
