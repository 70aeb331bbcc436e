/*
 * Confirmation page for buying a skin with tickets. UIInit loads the full unit texture,
 * background, thumbnail prefab and skin frame, fills labels from the Sender's skin info, and
 * decides from ticket counts whether purchase is allowed. The OK button posts a shop request; its
 * result callback waits for this page to be current and idle, shows a success or failure dialog
 * and refreshes counts through UpdateGemCount, which also writes them to AppGNaviStaticParam.
 * Closing the success dialog runs PurchaseCompleteClose, which calls the caller's callback and
 * goes back.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using WeldaNex;


/// <summary>
/// スキン購入確認画面.
/// </summary>
public class UIObjectCommon_SkinConfirm : UIAnimatorPageAppBase
{
	// リソース一覧.
	private const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";
	private const string RES_ID_TWITTER_CREATURE_BG = "RES_ID_TWITTER_CREATURE_BG";
	private const string CHARACTER_ID = "RES_ID_I90400002_TIPS";
	private const string RES_ID_COMMONUI_THUMB_FRAME_SKIN = "RES_ID_COMMONUI_THUMB_FRAME_SKIN";
	
	/// <summary>
	/// Filled by the opening page: SkinInfo supplies all shown text and the shop item code,
	/// Callback runs after the success dialog is closed, and HasOriginal picks the confirmation
	/// wording.
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase
	{
		public API_common.skinInfo SkinInfo { get; set; }
		public Action Callback;
		public bool HasOriginal { get; set; }
	}
	
	[SerializeField]
	private UITexture _bgTexture;
	[SerializeField]
	private UITexture _mainTexture;
	[SerializeField]
	private GameObject _ThumbnailRoot;
	[SerializeField]
	private UILabel _labelName;
	[SerializeField]
	private UITable _tableGemPrice;
	[SerializeField]
	private UILabel _gemPrice;
	[SerializeField]
	private UILabel _labelTicketName;
	[SerializeField]
	private UILabel _labelLimitDate;
	[SerializeField]
	private UITable _tableGemInfo;
	[SerializeField]
	private UILabel _labelGemTotal;
	[SerializeField]
	private UILabel _labelGemCompensation;
	[SerializeField]
	private UILabel _labelConfirm;
	[SerializeField]
	private GameObject _objNoticeMsg;
	[SerializeField]
	private UIButton _btPurchase;

	private API_common.charaInfo _pickUpInfo;
	private Sender _sender = null;				// 遷移元情報

	/// <summary>
	/// 初期化処理.
	/// </summary>
	protected override IEnumerator UIInit()
	{
		// 受信情報を取得.
		_sender = this.GetSenderObject<Sender>();
		
		// 各リソースを読み込む.
		string mainTextureID = AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.UNIT_FULL, _sender.SkinInfo.FILE_PATH, 0);
		// The four requests are queued together, and the texture and thumbnail setup below is
		// gated on Loader.IsLoadEnd for the whole loader.
		Loader.Request<Texture2D>(mainTextureID);
		Loader.Request<Texture2D>(RES_ID_TWITTER_CREATURE_BG);
		Loader.Request<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);
		Loader.Request<SAResourceManager.SpritePair>(RES_ID_COMMONUI_THUMB_FRAME_SKIN);
		
		// リソース読み込み完了するまで待つ.
		SAUtility.waitConditionsComplete(() => { return Loader.IsLoadEnd; },
			() =>
			{
				// 取得したリソースで各テクスチャなどをセットする.
				_mainTexture.mainTexture = Loader.Get<Texture2D>(mainTextureID);
				_bgTexture.mainTexture = Loader.Get<Texture2D>(RES_ID_TWITTER_CREATURE_BG);
				
				// サムネイル.
				GameObject uiObjThumbnail = Loader.Get<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);
				// The thumbnail is built under _ThumbnailRoot's widget and given the skin's info,
				// with its frame sprite overridden by the skin frame loaded above.
				UICommonObject_CharacterThumbnail thumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(uiObjThumbnail, _ThumbnailRoot.GetComponent<UIWidget>());
				thumbnail.CharacterInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(_sender.SkinInfo);
				thumbnail.CharacterInfo.OverrideFrameSpritePair = Loader.Get<SAResourceManager.SpritePair>(RES_ID_COMMONUI_THUMB_FRAME_SKIN);
			}
		);
		
		// スキン名.
		_labelName.text = _sender.SkinInfo.ITEM_NAME;

		// 購入に必要なチケット情報.
		_gemPrice.text = _sender.SkinInfo.TICKET_AMOUNT + _sender.SkinInfo.TICKET_UNIT_NAME;	// チケット購入個数 + 単位.
		// Setting repositionNow makes the table lay out again after the price text changes width.
		_tableGemPrice.repositionNow = true;
		
		// スキン購入で消費するチケット名.
		_labelTicketName.text = _sender.SkinInfo.TICKET_ITEM_NAME;	// 購入で使用するチケット名.
		
		// このスキンの購入期限 （"9999-12-31 23:59:59" は無限の意味）
		bool isLimited = !(_sender.SkinInfo.END_DATE.Equals("9999-12-31 23:59:59"));	// 上記の文字列なら期限に関するラベルは非表示とする.
		// The limit label is shown only when END_DATE differs from the no-expiry sentinel string;
		// in the formatted text the space becomes a newline, putting the time on its own line.
		_labelLimitDate.gameObject.SetActive(isLimited);
		if (isLimited)
		{
			_labelLimitDate.text = "[EEA902FF]" + this.getLimitDateTExt(_sender.SkinInfo.END_DATE).Replace(" ", "\n") + "[-]";
		}

		// 所持数、コンペンセーション情報を更新する.
		UpdateGemCount(AppGNaviStaticParam.Instance.GemCount, AppGNaviStaticParam.Instance.CompensationGem);
		
		// 購入ボタン, 購入確認の説明文, 注釈.
		bool isOwner = _sender.HasOriginal;		// オリジナルユニットを所持しているか.
		// Example: a price of 3 tickets with 3 owned allows purchase; with 2 owned the button is
		// disabled and greyed, the shortage message shows and the notice object is shown.
		bool canPurchase = _sender.SkinInfo.TICKET_AMOUNT <= _sender.SkinInfo.OWNER_TICKET_AMOUNT;	// 必要チケット数(amount) <= 所持チケット数(owner_amount)

		_labelConfirm.gameObject.SetActive(true);
		if (canPurchase)
		{
			// When purchase is possible, owners get the plain confirmation and non-owners a
			// warning plus the notice object.
			_labelConfirm.text = isOwner ? "[FFFFFFFF]" + _sender.SkinInfo.ITEM_NAME + "を購入します。\nよろしいですか？[-]" 
								 : "[EEA902FF]このスキンのオリジナルとなるユニットを\n所持していませんが本当に購入しますか？[-]";
			_objNoticeMsg.SetActive(!isOwner);										// オリジナルユニット未所持なら注釈を表示.
		}
		else
		{
			_labelConfirm.text = "[EEA902FF]" + _sender.SkinInfo.TICKET_ITEM_NAME + "が不足しているため購入できません。[-]";
			_objNoticeMsg.SetActive(true);											// 注釈を表示.
		}
		_btPurchase.enabled = canPurchase;											// 購入可能ならボタンを有効化.
		if (!canPurchase)
		{
			// だめなときはボタンをグレーアウト表示.
			_btPurchase.SetState (UIButtonColor.State.Disabled, false);
		}
		yield return 0;
	}
	
	/// <summary>
	/// ボタンイベント処理.
	/// </summary>
	protected override void UIButtonClicked(UIButton btn)
	{
		// Buttons are told apart by GameObject name; any other name does nothing.
		switch(btn.name)
		{
			case "btNo":
				// かえす.
				ContentRoot.BackPage();	// スキン一覧に戻る.
				break;
			case "btOk":
				// 購入実行.
				SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2.0f);
				// Always buys exactly one of the skin's shop item, since shopExecute posts a count
				// of 1.
				this.shopExecute(_sender.SkinInfo.SHOP_ITEM_CODE);
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Gnavi設定.
	/// </summary>
	protected override void GNaviSetting()
	{
	}

	/// <summary>
	/// 購入実行
	/// </summary>
	private void shopExecute(int shopItemCode)
	{
		Dictionary<string, string> postParam = new Dictionary<string, string>();
		postParam.Add("shop_item_id", shopItemCode.ToString());	// アイテムコード
		postParam.Add("shop_item_buy_count", "1");				// 購入数.
	
		// JSONクラスへパースした結果を返すデリゲートを作成
		Action<API_shop_execute.result> callback = (result) =>
		{
			// The result is handled only once this page is current and the content manager idle,
			// so the dialog opens over this page; counts are refreshed from the response on
			// success and failure alike.
			SAUtility.waitConditionsComplete(() => { return ContentRoot.IsCurrent(this) && ContentRoot.IsStateIdle; }, () =>
			{
				// 結果.
				if (result.resultCode == 0)
				{
					AppDebug.Log("shopExecute(" + shopItemCode + ")");

					// 購入完了ダイアログを表示し、閉じたときに完了処理を行う.
					UIPageCommon_OkDialog.openDialog(ContentRoot, "購入完了", result.resultMessage, false, this.PurchaseCompleteClose);
				}
				else
				{
					// 失敗通知.
					UIPageCommon_OkDialog.openDialog(ContentRoot, "購入失敗", result.resultMessage, false);
				}

				// 所持数を更新.
				UpdateGemCount(result.CurrentGem, result.CompensationGem);
			});
		};
		
		// The web call is wrapped in a LoadSequenceHandler, which starts it; the callback above
		// receives the parsed API_shop_execute.result.
		LoadSequenceHandler lsh = new LoadSequenceHandler(this.ContentRoot,
			new WebAPICallHandler<API_shop_execute.result>(postParam, callback, this.ContentRoot)
		);
		lsh.StartSequence();
	}
	
	// スキン購入成功したときのDLG Close処理時
	public void PurchaseCompleteClose()
	{
		// Runs when the success dialog is closed; again waits for this page to be current and idle
		// before calling the caller's callback and returning to the previous page.
		SAUtility.waitConditionsComplete(() => { return ContentRoot.IsCurrent(this) && ContentRoot.IsStateIdle; }, () =>
		{
			// 遷移元から渡されたコールバックを呼ぶ.
			_sender.Callback();
			
			ContentRoot.BackPage();	// スキン一覧に戻る.
		});
	}
	
	/// 所持数が変わる度に各所を更新
	public void UpdateGemCount(int gem, int compensationGem)
	{
		// Both labels use the skin's ticket unit name, and the compensation label ends with a
		// closing bracket in an NGUI colour tag. Writing to AppGNaviStaticParam keeps the shared
		// counts in step with what this page shows.
		_labelGemTotal.text = gem + _sender.SkinInfo.TICKET_UNIT_NAME;	// 単位を付与.
		_labelGemCompensation.text = compensationGem + _sender.SkinInfo.TICKET_UNIT_NAME + "[E6D7C3FF]）[-]";	// 同上.
		_tableGemInfo.repositionNow = true;	// テーブル整列.
		
		// 保持情報更新
		AppGNaviStaticParam.Instance.GemCount = gem;						// 保有ジェム.
		AppGNaviStaticParam.Instance.CompensationGem = compensationGem;		// コンペンセーション.
	}

	private string getLimitDateTExt(string limitDate)  
	{  
		// A null or empty limit yields an empty string.
		if(SAUtility.IsNullOrEmpty(limitDate)){ return string.Empty; }  

		// Splitting on '-' and ' ' yields four parts: year, month, day and the time.
		string[] showDate = limitDate.Split(new char[] { '-', '-', ' ' });		// ["2014", "05", "01",    "23:59:59"]
		
		// [1]月と[2]日のゼロ埋めをカット.
		showDate[1] = int.Parse(showDate[1]).ToString();
		showDate[2] = int.Parse(showDate[2]).ToString();
		// Month and day lose leading zeros through int parsing, so "05" becomes "5", and the time
		// is cut at its last colon, turning hh:mm:ss into hh:mm. The result reads year, month, day
		// and time with Japanese date markers and a trailing "until".
		showDate[3] = showDate[3].Substring(0, showDate[3].LastIndexOf(":"));		// ["2014", "5", "1",     "23:59"  ]
		
		// 表示用文字列を作成.
		string strLimitDate = string.Format("{0}年{1}月{2}日 {3}まで", string.Format("{0}", showDate[0]), 
																	   string.Format("{0}", showDate[1]), 
																	   string.Format("{0}", showDate[2]),
																	   string.Format("{0}", showDate[3]));

		return strLimitDate;

	}  
}
