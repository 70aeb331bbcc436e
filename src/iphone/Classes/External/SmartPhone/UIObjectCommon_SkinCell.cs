/*
 * Drives one cell of a character skin list: its frame, type badge, name, image, sale deadline, and
 * equip or buy buttons. The eight-argument SetUp stores the list context and then calls
 * SetUp(int). SetUp(int) redraws everything from _skinInfo against the equipped item code, and can
 * be called again when the equipped skin changes. Equipping hands this skin to _switchSkinAction;
 * buying opens a confirm dialog whose callback marks the skin owned, redraws, and calls
 * _switchSkinAction with null. Awake must run before SetUp, because it creates the loader that
 * SetUp uses.
 */
using System;
using UnityEngine;
using UniRx;
using WeldaNex;

public class UIObjectCommon_SkinCell : SACustomBehaviour {

	private const string LIMIT_LABEL_FORMAT 		= "あと{0}日{1}時間{2}分{3}秒";
	private const string EVENT_SKIN_SPRITE_NAME		= "CommonUI_ico_27_skinevent";
	private const string SPCOLOR_SKIN_SPRITE_NAME	= "CommonUI_ico_26_skinsp";
	private const string BASE_FRAME_SPRITE_NAME		= "CharaFormationScreen_bg_01";	// デフォルトフレーム
	private const string ENABLE_FRAME_SPRITE_NAME	= "CharaFormationScreen_bg_02";	// 選択中フレーム
	private const string RES_ID_DIALOG              = "RES_ID_UIOBJECTCOMMON_SKINCONFIRM";

	[SerializeField]
	private UITexture				_characterTexture;
	[SerializeField]
	private UISprite				_bgFrame;
	[SerializeField]
	private GameObject			_objOriginal;
	[SerializeField]
	private UISprite				_skinType;
	[SerializeField]
	private UISprite				_limited;
	[SerializeField]
	private UILabel				_limitLabel;
	[SerializeField]
	private UILabel				_labelSkinName;
	[SerializeField]
	private UIButton				_btEquip;
	[SerializeField]
	private GameObject			_objEquip;
	[SerializeField]
	private UIButton				_btBuy;
	//値段系の解放条件関連オブジェクト
	[SerializeField]
	private UITable             _gemTableRoot;
	[SerializeField]
	private UILabel             _labelPrice;//ガチャチケ枚数
	[SerializeField]
	private UILabel              _labelTicketName;//ガチャチケ名
	[SerializeField]
	protected GameObject		  _loadingViewObject;
	[SerializeField]
	protected Transform _loadingCircle;

	private SAUIContentManager _contentManager;

	private API_common.skinInfo _skinInfo;
	private int _equipItemCode;
	private bool _hasOriginal;						// スキン一覧にオリジナルスキンを含んでいる場合のみ有効
	private int _originalItemCode;					// オリジナルスキン扱いにするitem_code

	private bool _isSwitchingEnabled;
	
	// スキンキャラクターのテクスチャを取得する際に使用
	private SAResourceLoadHelper _loader;
	
	public API_common.skinInfo SkinInfo
	{
		get { return _skinInfo; }
	}
	
	//UI切り替え時の引数として使用。順番を判別するためのID
	public  System.Action<API_common.skinInfo> _switchSkinAction;
	private int _id = 0;
	public int ID
	{
		get { return _id; }
	}
	

	#region Observable Event
	private UniRx.Subject<UIObjectCommon_SkinCell> _onClickButtonSubject = new UniRx.Subject<UIObjectCommon_SkinCell>();
	public IObservable<UIObjectCommon_SkinCell> OnClickButtonObservable { get { return this._onClickButtonSubject; } }
	#endregion
	
	void Awake()
	{
		this._loader = new SAResourceLoadHelper();
	}
	
	public void SetUp(SAUIContentManager contentManager, API_common.skinInfo skinInfo, int equipItemCode, System.Action<API_common.skinInfo> switchSkinAction, bool hasOriginal, int originalItemCode, int id, bool isSwitchingEnabled)
	{
		_id = id;

		this._contentManager = contentManager;
		this._skinInfo = skinInfo;
		this._equipItemCode = equipItemCode;

		this._switchSkinAction = switchSkinAction;
		
		this._hasOriginal = hasOriginal;
		this._originalItemCode = originalItemCode;

		this._isSwitchingEnabled = isSwitchingEnabled;
		
		this.SetUp(equipItemCode);
	}

	public void SetUp(int equipItemCode)
	{		
		this._equipItemCode = equipItemCode;
		
		// An OWNER_GET_DIV of 1 means owned; purchaseCompleteCallback sets it to 1 locally.
		bool isOwned = this._skinInfo.OWNER_GET_DIV == 1;
		bool isChanging = this._skinInfo.ITEM_CODE == this._equipItemCode;
		
		// タッチ設定
		this._btEquip.gameObject.SetActive(this._hasOriginal && isOwned && this._isSwitchingEnabled && !isChanging);
		this._objEquip.SetActive(this._hasOriginal && this._isSwitchingEnabled && isChanging);
		this.GetComponent<UIButton>().isEnabled = this._hasOriginal && isOwned && this._isSwitchingEnabled && !isChanging;
		// Buy appears only for unowned skins with a ticket price above zero.
		this._btBuy.gameObject.SetActive(!isOwned && this._skinInfo.TICKET_AMOUNT > 0);

		//枠のsprite変更
		this._bgFrame.spriteName = isChanging ? ENABLE_FRAME_SPRITE_NAME : BASE_FRAME_SPRITE_NAME;
		
		if (isOwned) 
		{
			//購入済みならば制限を表示しない
			this._limited.gameObject.SetActive(false);
			this._limitLabel.gameObject.SetActive(false);
			
		}
		else
		{
			//制限付きかチェック
			bool isLimit = ( !string.IsNullOrEmpty( this._skinInfo.END_DATE ) && !this._skinInfo.END_DATE.Equals( "9999-12-31 23:59:59" ) );

			//制限
			this._limitLabel.gameObject.SetActive(isLimit);
			
			//制限文字出力
			if (isLimit)
			{
				// Spaces become line breaks, so the date and the time sit on separate lines inside
				// the color markup.
				this._limitLabel.text = "[EEA902FF]" + this.getLimitDateTExt(this._skinInfo.END_DATE).Replace(" ","\n") + "[-]";
			}
			
			this._limited.gameObject.SetActive(isLimit);
			
			this._labelPrice.text = this._skinInfo.TICKET_AMOUNT.ToString();
			this._gemTableRoot.repositionNow = true;
			this._labelTicketName.text = this._skinInfo.TICKET_ITEM_NAME;
		}
		
		//種別情報を取得(ossにIconDivとして収納)
		this.setSkinTypeInfo( this._skinInfo.ICON_DIV );

		//スキン名を取得
		this._labelSkinName.text = this._skinInfo.ITEM_NAME.Replace("】","】\n");
		
		// 表示用テクスチャを取得
		#region キャラクター画像取得
		string resId = "RES_ID_I" + this._skinInfo.FILE_PATH + "_FULL";
		// Each SetUp call requests the full-size image and waits until the loader has it before
		// swapping the texture and hiding the loading view.
		this._loader.Request<Texture2D>( resId );
		
		SAUtility.waitConditionsComplete( () =>
		                                 {
			return this._loader.IsLoaded( resId );
		},() =>
		                                 {
			this._characterTexture.mainTexture = this._loader.Get<Texture2D>( resId );
			this._loadingViewObject.SetActive( false );
		} );
		#endregion
	}

	private string getLimitDateTExt(string limitDate)
	{
		if(SAUtility.IsNullOrEmpty(limitDate))
		{
			return string.Empty;
		}

		// Splits a YYYY-MM-DD hh:mm:ss string into year, month, day and time; other layouts can
		// throw in int.Parse or in the index lookups.
		String[] dataArray = limitDate.Split(new Char[]{'-','-',' '} );
		
		// Parsing drops leading zeros, so 03 becomes 3.
		dataArray[1] = int.Parse(dataArray[1]).ToString();
		dataArray[2] = int.Parse(dataArray[2]).ToString();

		//秒は表示はしない
		dataArray[3] = dataArray[3].Substring(0,dataArray[3].LastIndexOf(":")).ToString();

        String per = string.Format("{0}年{1}月{2}日 {3}まで", string.Format("{0}", dataArray[0]),
		                                  string.Format("{0}", dataArray[1]),
		                                  string.Format("{0}", dataArray[2]),
		                                  string.Format("{0}", dataArray[3]));

        return per;
	}
	
	
	public void onTouchButton()
	{
	}
	
	public void OnTouchEquipButton()
	{
		SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting");
		this._switchSkinAction(this._skinInfo);
	}
	
	public void OnTouchBuyButton()
	{
		SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
		// Requires the content manager given to SetUp to be an SAUIOverFrameManager; otherwise the
		// cast yields null.
		var overFrameManager = this._contentManager as SAUIOverFrameManager;

		var sender = new UIObjectCommon_SkinConfirm.Sender
		{
			SkinInfo = this._skinInfo,
			HasOriginal = this._hasOriginal,
			Callback = this.purchaseCompleteCallback
		};
		overFrameManager.PageOpenOverFrame( UIObjectCommon_SkinCell.RES_ID_DIALOG, sender );
		
		return;
	}
	
	public void purchaseCompleteCallback()
	{
		// Marks ownership locally so the redraw shows equip instead of buy, then calls the switch
		// action with null rather than a skin.
		this._skinInfo.OWNER_GET_DIV = 1; // 取得済に注意

		this.SetUp(this._equipItemCode);
		this._switchSkinAction(null);
	}

	/// <summary>
	/// キャラ自身かスキンかを判定し、画像を差し替える
	/// </summary>
	private void setSkinTypeInfo( int iconDiv )
	{
		// A value that matches no case leaves the badge and the original marker as they were.
		switch( iconDiv )
		{
			//スキンアイコンを表示し、キャラ自身を非表示
            case ( int )SkinDiv.Default:
            {
                this._skinType.gameObject.SetActive( false );
                this._objOriginal.SetActive( false );
                break;
            }
			case ( int )SkinDiv.SkinEvent: 
			{
				this._skinType.spriteName = EVENT_SKIN_SPRITE_NAME;
				this._skinType.gameObject.SetActive( true );
				this._objOriginal.SetActive( false );
				break;
			}

			case ( int )SkinDiv.SkinSpCloth: 
			{
				this._skinType.spriteName = SPCOLOR_SKIN_SPRITE_NAME;
				this._skinType.gameObject.SetActive( true );
				this._objOriginal.SetActive( false );
				break;
			}

			// キャラ自身のアイコンを表示しそれ以外を非表示
			case ( int )SkinDiv.Original:
			{
				this._skinType.gameObject.SetActive( false );
				this._objOriginal.SetActive( true );
				break;
			}
		}
	}
}
