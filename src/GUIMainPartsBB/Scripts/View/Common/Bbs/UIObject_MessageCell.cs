/*
 * Scroll-list cell that shows one MessageInfo and forwards taps on the cell and its favorite
 * button as observables. The scroll list hands values in through SetValue, which sets a
 * ReactiveProperty. Start subscribes to that property and rebinds every label, view and
 * subscription whenever a new non-null message arrives. History cells show the destination name,
 * board cells show the owner name and emblem, and the user's own messages use a different position
 * and background.
 */
using System;
using System.Linq;
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIObject_MessageCell : AppCustomBehaviour, IScrollableCell<object>
{
	/// <summary>
	/// 表示する本文の最大バイトサイズ
	/// </summary>
	private const int DISP_LIMIT_BYTE_SIZE = 40;

	/// <summary>
	/// はみ出した時の文字
	/// </summary>
	private const string OVER_LIMIT_TEXT = "...";

	/// <summary>
	/// 履歴として使われているかどうか
	/// </summary>
	[SerializeField] private bool _isHistoryCell;

	/// <summary>
	/// 中央エンブレム
	/// </summary>
	[SerializeField] private UISprite _centerEmblemSprite;

	/// <summary>
	/// 投稿者の名前
	/// </summary>
	[SerializeField] private UILabel _ownerNameLabel;

	/// <summary>
	/// 宛先の名前
	/// </summary>
	[SerializeField] private UILabel _destinationNameLabel;

	/// <summary>
	/// 直近の投稿に表示するオブジェクト
	/// </summary>
	[SerializeField] private GameObject _recentlyMarkObject;

	/// <summary>
	/// メッセージ本文
	/// </summary>
	[SerializeField] private UILabel _messageLabel;

	/// <summary>
	/// お気に入り登録されていない場合に表示するビュー
	/// </summary>
	[SerializeField] private GameObject _unFavoritedView;

	/// <summary>
	/// お気に入り登録されている場合に表示するビュー
	/// </summary>
	[SerializeField] private GameObject _favoritedView;

	/// <summary>
	/// お気に入りの登録数テキスト
	/// </summary>
	[SerializeField] private UILabel _favoriteNumLabel;

	/// <summary>
	/// お気に入りされている場合に表示する登録数テキスト
	/// </summary>
	[SerializeField] private UILabel _favoritedNumLabel;

	/// <summary>
	/// セルタップボタン
	/// </summary>
	[SerializeField] private UIButton _cellButton;

	/// <summary>
	/// お気に入りボタン
	/// </summary>
	[SerializeField] private UIButton _favoriteButton;

	/// <summary>
	/// 吹き出し背景
	/// </summary>
	[SerializeField] private GameObject _background;

	/// <summary>
	/// 吹き出し背景（自分）
	/// </summary>
	[SerializeField] private GameObject _ownerBackground;

	/// <summary>
	/// スクロールビュー内の位置調整用のビュールート
	/// </summary>
	[SerializeField] private GameObject _viewRoot;

	/// <summary>
	/// 自分のコメントの座標
	/// </summary>
	[SerializeField] private Transform _myCommentPosition;

	/// <summary>
	/// 他ユーザーのコメントの座標
	/// </summary>
	[SerializeField] private Transform _otherUserCommentPosition;

	/// <summary>
	/// Subscriptions for the currently shown message. They are replaced on each rebind so a
	/// recycled cell stops following the old message's favorite state.
	/// </summary>
	private CompositeDisposable _disposable;

	/// <summary>
	/// UniRx ReactiveProperty does not republish an equal value, so assigning the same MessageInfo
	/// object again does not rebind the cell.
	/// </summary>
	private ReactiveProperty<MessageInfo> _messageInfoProperty = new ReactiveProperty<MessageInfo>();
	/// <summary>
	/// セルタップボタン押下
	/// </summary>
	private Subject<MessageInfo> _onClickCellButtonSubject = new Subject<MessageInfo>();
	/// <summary>
	/// お気に入りボタン押下
	/// </summary>
	private Subject<MessageInfo> _onClickFavoriteButtonSubject = new Subject<MessageInfo>();

	public MessageInfo MessageInfo
	{
		get { return this._messageInfoProperty.Value; }
		set { this._messageInfoProperty.Value = value; }
	}
	public IObservable<MessageInfo> OnClickCellButtonObservable { get { return this._onClickCellButtonSubject; } }
	public IObservable<MessageInfo> OnClickFavoriteButtonObservable { get { return this._onClickFavoriteButtonSubject; } }

	void Start()
	{
		this._messageInfoProperty.WhereNotNull().Subscribe(messageInfo =>
			{
			// Without this, the previous message's favorite changes would still write into these
			// labels after the cell is reused.
			if (this._disposable != null) {
				this._disposable.Dispose();
				this._disposable = null;
			}
			this._disposable = new CompositeDisposable();

			if (this._isHistoryCell) {
				// 履歴表示用
				this._destinationNameLabel.text = (SAUtility.IsNullOrEmpty(messageInfo.DestinationName) ? "宛先無し" : messageInfo.DestinationName);
			}
			else {
				// 掲示板用
				this._ownerNameLabel.text = messageInfo.OwnerName;
				// 中央エンブレムの設定
				if (SAUtility.IsNullOrEmpty(messageInfo.CenterEmbremResID) == false) {
					// Also tied to this component with AddTo(this), so the subscription ends if
					// the cell is destroyed before the next rebind.
					messageInfo.GetCacheCenterEmblemSpritePairObservable()
						.Subscribe(spritePair => spritePair.SetSprite(this._centerEmblemSprite))
						.AddTo(this._disposable)
						.AddTo(this);
				}
			}
			// 直近の投稿かどうか
			this._recentlyMarkObject.SetActive(messageInfo.IsRecently);
			// 自分の投稿かどうか
			this._viewRoot.transform.localPosition = messageInfo.IsMyComment ? this._myCommentPosition.localPosition : this._otherUserCommentPosition.localPosition;
			this._background.SetActive(!messageInfo.IsMyComment);
			this._ownerBackground.SetActive(messageInfo.IsMyComment);
			// メッセージ本文
			var replacedText = messageInfo.MessageText.Replace("\n", " ");
			// Each character adds 1 to byteCount before TakeWhile tests it against 40 + 3, so at
			// most 42 characters are kept. Example: a 50-character text becomes its first 42
			// characters plus "...", while a 41- or 42-character text comes back whole with no
			// ellipsis.
			if (replacedText.Length > DISP_LIMIT_BYTE_SIZE) {
				int byteCount = 0;
				var overLimitTextByteSize = OVER_LIMIT_TEXT.Length;
				var dispText = replacedText.Select(c => c.ToString())
									.Do(s => byteCount += s.Length)
									.TakeWhile(s => byteCount < DISP_LIMIT_BYTE_SIZE + overLimitTextByteSize)
									.Aggregate((a, s) => a + s);
				// The ellipsis is appended only when something was actually cut off.
				if (dispText != replacedText) {
					replacedText = dispText + OVER_LIMIT_TEXT;
				}
			}
			this._messageLabel.text = replacedText;
			// お気に入り関連
			messageInfo.OnChangeFovoriteNumObservable
					.Subscribe(favoriteNum =>
			{
				// Both count labels are updated, so whichever favorite view is active shows the
				// current number.
				this._favoriteNumLabel.text = favoriteNum.ToString();
				this._favoritedNumLabel.text = favoriteNum.ToString();
			})
					.AddTo(this._disposable)
					.AddTo(this);

			messageInfo.OnChangeIsFavoritedObservable
					.Subscribe(isFavorited =>
			{
				// Exactly one of the two favorite views is active, following the message's current
				// flag.
				this._unFavoritedView.SetActive(!isFavorited);
				this._favoritedView.SetActive(isFavorited);
			})
					.AddTo(this._disposable)
					.AddTo(this);
		});

		// セルタップ
		this._cellButton.onClick.Add(new EventDelegate(() =>
		{
			// Taps are dropped while no message is bound.
			if (this._messageInfoProperty.Value != null) {
				this._onClickCellButtonSubject.OnNext(this._messageInfoProperty.Value);
			}
		}));
		// お気に入り押下
		this._favoriteButton.onClick.Add(new EventDelegate(() =>
		{
			if (this._messageInfoProperty.Value != null) {
				this._onClickFavoriteButtonSubject.OnNext(this._messageInfoProperty.Value);
			}
		}));
	}

	public Transform GetTransform()
	{
		return this.CacheTransform;
	}

	public object GetValue()
	{
		return this._messageInfoProperty.Value;
	}

	public void SetValue(object value)
	{
		// A value that is not a MessageInfo becomes null, which WhereNotNull filters out, leaving
		// the previous display in place.
		this._messageInfoProperty.Value = value as MessageInfo;
	}
}
