/*
 * Holds one bulletin-board message for display and carries out the user's actions on it. State the
 * UI must react to is kept in UniRx ReactiveProperty values exposed as observables: follow status,
 * favorite count and flag, and report and block availability. Views subscribe to these and update
 * when an action changes them. Each action method checks its own precondition, wraps one web API
 * call in a LoadSequenceHandler, updates the reactive state in the response handler and then
 * starts the sequence. The constructor also asks the resource loader for the circle emblem sprite,
 * which GetCacheCenterEmblemSpritePairObservable later waits for.
 */
using WeldaNex;
using System;
using UniRx;

/// <summary>
/// メッセージ情報
/// </summary>
public class MessageInfo
{
	/// <summary>
	/// Resource helper shared with the emblem observable; the constructor requests the emblem
	/// through it, so the later lookup uses the same instance.
	/// </summary>
	private SAResourceLoadHelper _loader;

	/// <summary>
	/// フォロー状態
	/// </summary>
	public enum FollowStatus
	{
		// エラー値
		Error = -1,

		// 1以上がフォローの状態
		Other,
		/// <summary>
		/// Values follow declaration order after Error = -1: Other 0, Follow 1, Follower 2, Rival
		/// 3. The FOLLOW_DIV integers from the server are cast straight to these.
		/// </summary>
		Follow,
		Follower,
		Rival,
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MessageInfo(string centerEmbremResID, int messageID, string ownerName, int ownerID, int bbsType, FollowStatus ownerFollowStatus
		, string destinationName, MessageTargetInfo messageTargetInfo, string messageText, int favoriteNum, bool isFavorited
		, bool isCanDelete, bool isCanReport, bool isCanBlock, bool isRecently
		, SAResourceLoadHelper loader)
	{
		this.CenterEmbremResID = centerEmbremResID;
		this.MessageID = messageID;
		this.OwnerName = ownerName;
		this.OwnerID = ownerID;
		this.BbsType = bbsType;
		// Field initializers create the ReactiveProperty objects before this body runs, so setting
		// Value here is valid. This value is the first one new subscribers receive.
		this._ownerFollowStatus.Value = ownerFollowStatus;
		this.DestinationName = destinationName;
		this.MessageTargetInfo = messageTargetInfo;
		this.MessageText = messageText;

		this._fovoriteNumProperty.Value = favoriteNum;
		this._isFovoritedProperty.Value = isFavorited;
		this._isCanReportProperty.Value = isCanReport;
		this._isCanBlockProperty.Value = isCanBlock;
		this.IsCanDelete = isCanDelete;
		this.IsRecently = isRecently;
		// int.Parse throws if AccountManager.UserID is not a plain integer, so the logged-in user
		// ID must be set before any MessageInfo is built.
		this.IsMyComment = (this.OwnerID == int.Parse(AccountManager.UserID));

		// Without a supplied loader, each message gets its own helper.
		this._loader = loader ?? new SAResourceLoadHelper();

		// 読み込み開始
		if (SAUtility.IsNullOrEmpty(this.CenterEmbremResID) == false) {
			// Only a non-empty ID is requested; the cell likewise asks for the emblem only when
			// the ID is non-empty.
			this._loader.Request<SAResourceManager.SpritePair>(this.CenterEmbremResID);
		}

	}

	/// <summary>
	/// 所属サークルの表示中央エンブレムのリソースID
	/// </summary>
	public string CenterEmbremResID { get; private set; }
	/// <summary>
	/// メッセージのID
	/// </summary>
	public int MessageID { get; private set; }
	/// <summary>
	/// 投稿プレイヤーの名前
	/// </summary>
	public string OwnerName { get; private set; }
	/// <summary>
	/// 投稿プレイヤーID
	/// </summary>
	public int OwnerID { get; private set; }
	/// <summary>
	/// 掲示板の種類
	/// </summary>
	public int BbsType { get; private set; }
	/// <summary>
	/// 投稿プレイヤーとのフォロー状態
	/// </summary>
	public FollowStatus OwnerFollowStatus
	{
		get { return this._ownerFollowStatus.Value; }
		set { this._ownerFollowStatus.Value = value; }
	}
	/// <summary>
	/// ReactiveProperty passes its current value to each new subscriber, then every later change.
	/// </summary>
	public IObservable<FollowStatus> OnChangeOwnerFollowStatus { get { return this._ownerFollowStatus; } }
	private ReactiveProperty<FollowStatus> _ownerFollowStatus = new ReactiveProperty<FollowStatus>();
	/// <summary>
	/// 投稿先のキャラクター名
	/// </summary>
	public string DestinationName { get; private set; }
	/// <summary>
	/// メッセージの送信先
	/// </summary>
	public MessageTargetInfo MessageTargetInfo { get; private set; }
	/// <summary>
	/// メッセージ本文
	/// 以下、エピソードとして扱うようですが・・・
	/// </summary>
	public string MessageText { get; private set; }
	/// <summary>
	/// お気に入り数
	/// </summary>
	public IObservable<int> OnChangeFovoriteNumObservable { get { return this._fovoriteNumProperty; } }
	private ReactiveProperty<int> _fovoriteNumProperty = new ReactiveProperty<int>();
	/// <summary>
	/// ログイン済みユーザーがお気に入りに登録しているか
	/// </summary>
	public IObservable<bool> OnChangeIsFavoritedObservable { get { return this._isFovoritedProperty; } }
	private ReactiveProperty<bool> _isFovoritedProperty = new ReactiveProperty<bool>();
	/// <summary>
	/// 直近の投稿メッセージか
	/// </summary>
	public bool IsRecently { get; private set; }
	/// <summary>
	/// 削除可能なメッセージか
	/// </summary>
	public bool IsCanDelete { get; private set; }
	/// <summary>
	/// 通報可能なメッセージか
	/// </summary>
	public bool IsCanReport { get { return this._isCanReportProperty.Value; } set { this._isCanReportProperty.Value = value; } }
	private ReactiveProperty<bool> _isCanReportProperty = new ReactiveProperty<bool>();

	/// <summary>
	/// ブロック可能なメッセージか
	/// </summary>
	public bool IsCanBlock { get { return this._isCanBlockProperty.Value; } set { this._isCanBlockProperty.Value = value; } }
	public IObservable<bool> OnChangeIsCanReportObservable { get { return this._isCanReportProperty; } }
	public IObservable<bool> OnChangeIsCanBlockObservable { get { return this._isCanBlockProperty; } }
	private ReactiveProperty<bool> _isCanBlockProperty = new ReactiveProperty<bool>();

	/// <summary>
	/// フォロー可能なメッセージか
	/// </summary>
	public bool IsCanFollow
	{
		get
		{
			// Followable when the owner is Other or Follower and is not the logged-in user; Error,
			// Follow and Rival are not. Example: Follower with a different ID gives true.
			return (this._ownerFollowStatus.Value == FollowStatus.Follower || this._ownerFollowStatus.Value == FollowStatus.Other)
				   && !(this.OwnerID == int.Parse(AccountManager.UserID));
		}
	}

	public bool IsMyComment { get; private set; }

	/// <summary>
	/// メッセージを報告する
	/// </summary>
	public void ReportMessage(SAUIContentManager contentRoot, Action onCompleated = null)
	{
		// Returns without a request once reporting is unavailable, including after an earlier
		// report through this object.
		if (!this.IsCanReport) {
			return;
		}

		if (onCompleated == null) {
			// Replaced by SAStubs.Nop so the sequence always has a completion action.
			onCompleated = SAStubs.Nop;
		}

		LoadSequenceHandler sequence = new LoadSequenceHandler(contentRoot, onCompleated,
			new WebAPICallHandler<API_bbs_reportMessage.result>(
				new System.Collections.Generic.Dictionary<string, string> { { "bbs_type", this.BbsType.ToString() }, { "msg_id", this.MessageID.ToString() } },
				result =>
				{
					// 通報済みに設定
					this._isCanReportProperty.Value = false;

					// The report flag is cleared on every response, before this check. ErrorInfo
					// from the server is shown in an OK dialog once contentRoot reaches its idle
					// state.
					if (result.ErrorInfo != null) {
                        SAUtility.waitConditionsComplete(
                            () =>
                            {
                                // 処理を行える状態になるまで待機させる
                                return contentRoot.IsStateIdle;
                            },
                            () =>
                            {
                                // 通報済みを通知
                                UIPageCommon_OkDialog.openDialog(contentRoot, result.ErrorInfo.errorTitle, result.ErrorInfo.errorMessage);
                            }
                        );
                    }
                },
            contentRoot));

		sequence.StartSequence();
	}

	/// <summary>
	/// メッセージのオーナーをブロックする
	/// </summary>
	public void BlockOwner(SAUIContentManager contentRoot, Action onCompleated = null)
	{
		if (!this.IsCanBlock) {
			return;
		}

		if (onCompleated == null) {
			onCompleated = SAStubs.Nop;
		}

		LoadSequenceHandler sequence = new LoadSequenceHandler(contentRoot, onCompleated,
			new WebAPICallHandler<API_blacklist_setList.result>(
				new System.Collections.Generic.Dictionary<string, string> { { "target_uid", this.OwnerID.ToString() }, { "del_flg", 0.ToString() } },
				result =>
				{
					// ボタン表示をブロック済みにするために、値を更新
					this._isCanBlockProperty.Value = false;
				},
				contentRoot));

		sequence.StartSequence();
	}
	/// <summary>
	/// お気に入りを切り替える
	/// </summary>
	public void SwitchFovorite(SAUIContentManager contentRoot, Action onCompleated = null)
	{
		if (onCompleated == null) {
			onCompleated = SAStubs.Nop;
		}

		// good_flg asks for the opposite of the current favorite state: 0 when favorited, 1 when
		// not.
		LoadSequenceHandler sequence = new LoadSequenceHandler(contentRoot, onCompleated,
			new WebAPICallHandler<API_bbs_goodMessage.result>(
				new System.Collections.Generic.Dictionary<string, string> { { "bbs_type", this.BbsType.ToString() }, { "msg_id", this.MessageID.ToString() },
					{ "good_flg", (this._isFovoritedProperty.Value ? 0 : 1).ToString() } },
				result =>
				{
					// お気に入りに登録成功
					if (result.SuccessFlg == 1) {
						// The new flag comes from the server's USER_GOOD_FLG, and the count moves
						// +1 if the message is now favorited, -1 if not. Example: not favorited
						// with 5 favorites, the server answers 1, giving favorited and 6.
						this._isFovoritedProperty.Value = (result.USER_GOOD_FLG == 1);
						this._fovoriteNumProperty.Value += (this._isFovoritedProperty.Value ? 1 : -1);
					}
				},
				contentRoot));

		sequence.StartSequence();
	}
	/// <summary>
	/// メッセージのオーナーをフォローする
	/// </summary>
	public void FollowOwner(SAUIContentManager contentRoot, Action onCompleated = null)
	{
		// Only Follow and Rival stop the request; Other, Follower and Error still send it.
		if (this._ownerFollowStatus.Value == FollowStatus.Follow || this._ownerFollowStatus.Value == FollowStatus.Rival) {
			return;
		}

		if (onCompleated == null) {
			onCompleated = SAStubs.Nop;
		}

		// Captured by both lambdas: the API handler sets it, and the sequence's completion action
		// reads it to pick the result dialog. Null or empty means success.
		string errorText = null;

		LoadSequenceHandler sequence = new LoadSequenceHandler(contentRoot,
			() =>
			{
				// 成功かダイアログ
				if (string.IsNullOrEmpty(errorText)) {
					// onCompleated is handed to the result dialog instead of being the sequence's
					// completion action.
					UIPageCommon_OkDialog.openDialog(contentRoot, "送信完了", "フォローしました", false, onCompleated);
				}
				else {
					UIPageCommon_OkDialog.openDialog(contentRoot, "エラー", errorText, false, onCompleated);
				}
			},
				
			new WebAPICallHandler<API_follow_updateStatus.result>(
				new System.Collections.Generic.Dictionary<string, string> { { "status", 1.ToString() }, { "target_user_id", this.OwnerID.ToString() }, { "get_user_info", 1.ToString() } },
				result =>
				{
					// フォローに失敗した場合
					if (result.errorCode != 0) {
						// Known error codes from UIPageRival_Top map to specific messages; any
						// other nonzero code gets the generic failure text.
						switch (result.errorCode) {
							case UIPageRival_Top.ERROR_CODE_A_FOLLOW_OWNER_LIMIT:
								errorText = "フォロー上限数に達しています";
								break;
							case UIPageRival_Top.ERROR_CODE_A_FOLLOW_OPPONENT_LIMIT:
								errorText = "フォロワー上限数に達しています";
								break;
							case UIPageRival_Top.ERROR_CODE_A_FOLLOW_UPDATED:
								errorText = "フォロー済みです";
								break;
							default:
								errorText = "フォローに失敗しました";
								break;
						}
					}
					else {
						// On success the status comes from the returned target user info, cast
						// directly to FollowStatus.
						this._ownerFollowStatus.Value = (FollowStatus)result.targetUserInfo.FOLLOW_DIV;
					}
				},
				contentRoot));

		sequence.StartSequence();
	}
	/// <summary>
	/// メッセージを削除する
	/// </summary>
	public void DeleteMessage(SAUIContentManager contentRoot, Action onCompleated = null)
	{
		// IsCanDelete is fixed at construction and is not changed after a delete request.
		if (!this.IsCanDelete) {
			return;
		}

		if (onCompleated == null) {
			onCompleated = SAStubs.Nop;
		}

		// The delete goes through the send-message API with delete_msg_id and the target code; the
		// response is ignored.
		LoadSequenceHandler sequence = new LoadSequenceHandler(contentRoot, onCompleated,
			new WebAPICallHandler<API_bbs_sendMessage.result>(
				new System.Collections.Generic.Dictionary<string, string> { { "bbs_type", this.BbsType.ToString() }, { "target_cd", this.MessageTargetInfo.TargetCode.ToString() }
					, { "delete_msg_id", this.MessageID.ToString() } },
				result =>
				{
				},
				contentRoot));

		sequence.StartSequence();
	}

	/// <summary>
	/// 中央エンブレムのSpritePairをLoadするオブザーバブルを取得する
	/// </summary>
	/// <returns></returns>
	public IObservable<SAResourceManager.SpritePair> GetCacheCenterEmblemSpritePairObservable()
	{
		// Emits once the loader reports the emblem resource as loaded, then maps that signal to
		// the loaded SpritePair.
		return SAUtility.waitConditionsCompleteObservable(() => { return this._loader.IsLoaded(this.CenterEmbremResID); })
			.Select(_ => { return this._loader.Get<SAResourceManager.SpritePair>(this.CenterEmbremResID); });
	}
}
