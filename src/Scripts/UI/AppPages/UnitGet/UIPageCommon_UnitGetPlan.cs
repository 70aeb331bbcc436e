/*
 * Shows a "capture plan" page with two views that the buttons toggle: a schedule of how and when
 * locked-on units can be obtained, and a list of the locked units with a filter bar of unit icons.
 * UIInit loads the cell, icon, thumbnail and scroll-bar resources. setupLockList then fetches the
 * lock list and builds the scroll list and the filter icons, keyed by item code in
 * _dispFilterState. Filter taps and "show all" change that state, stop the running coroutine and
 * rerun the schedule coroutine with the cached _planResult from initLockPlanList. The lock-count
 * label text doubles as a change detector for reloading after the count changes elsewhere. A small
 * debug cell at the end mirrors a string value into a label.
 */
using MiniJSON;
using WeldaNex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;

public partial class UIPageCommon_UnitGetPlan : UIAnimatorPageAppBase
{
	//=========================================================================
	// 定数
	//=========================================================================
	/// <summary>スクロールバー</summary>
	private const string RES_ID_SCROLL_BAR = "RES_ID_COMMONUI_DECO_SCROLL_01";

	/// <summary>UI共通／部品／スケジュール</summary>
	private const string RES_ID_UICOMMONOBJECT_UNITGETPLANCELL = "RES_ID_UICOMMONOBJECT_UNITGETPLANCELL";

	/// <summary>プラン画像</summary>
	private const string RES_ID_UICOMMONOBJECT_PLANETHUMBNAIL = "RES_ID_UICOMMONOBJECT_PLANETHUMBNAIL";

	/// <summary>キャラクターのサムネイルデータ</summary>
	private const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";

	//=========================================================================
	// Unity inspector
	//=========================================================================
	/// <summary>プランビュー</summary>
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject _planView;

	/// <summary>プランスクロールルート</summary>
	[UnityEngine.SerializeField]
	private UIScrollView _planScrollRoot;

	/// <summary>プランテーブルルート</summary>
	[UnityEngine.SerializeField]
	private UITable _planTableRoot;

	/// <summary>ロック一覧ビュー</summary>
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject _lockListView;

	/// <summary>ロック管理画面のスクロールルート</summary>
	[UnityEngine.SerializeField]
	private UITemplate_ScrollViewGenerator _lockListScrollRoot;

	/// <summary>ロック数ラベル</summary>
	[UnityEngine.SerializeField]
	private UILabel _labelLockCount;

	/// <summary>ローディングビュー</summary>
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject _loadingView;

	/// <summary>データが無い場合のビュー</summary>
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject _noDataView;

	/// <summary>絞り込み用アイコンを並べるルート</summary>
	[UnityEngine.SerializeField]
	private UIGrid _gridFilterRoot;

	/// <summary>すべて表示するボタン</summary>
	[UnityEngine.SerializeField]
	private UIButton _btShowAll;

	//=========================================================================
	// メンバ変数
	//=========================================================================
	/// <summary>ロック情報管理リスト</summary>
	private API_chara_getLockList.result _lockListResult = null;

	/// <summary>キャラの表示、非表示管理クラス</summary>
	private Dictionary<int, FilterState> _dispFilterState = null;

	/// <summary>ロック対象アイテムと所持量情報</summary>
	private List<API_common.obtainMeansUnitInfo> _lockonUnitInfoList = new List<API_common.obtainMeansUnitInfo>();

	/// <summary>ボタン情報</summary>
	private Dictionary<int, int> _btnInfo = null;

	/// <summary>画面に描画するスケジュール情報(入手方法で分類)</summary>
	private Dictionary<int, List<API_common.obtainMeansDetailInfo>> _dateInfoList = null;

	/// <summary>キャラロックスケジュール一覧</summary>
	private List<UICommonObject_UnitGetPlanCell> _planCellList = new List<UICommonObject_UnitGetPlanCell>();

	/// <summary>成分リスト</summary>
	private List<UICommonObject_PlaneThumbnail> _filterCellList = new List<UICommonObject_PlaneThumbnail>();

	/// <summary>ボタン操作が有効か</summary>
	private bool _isEnableButton = true;

	/// <summary>キャラ成分を使ったスケジュールリストのキャッシュ</summary>
	private API_chara_getObtainPlan.result _planResult = null;

	/// <summary>現在実行中のコルーチン</summary>
	private UnityEngine.Coroutine _currentCoroutine;

    /// <summary>フィルター非選択サイズ</summary>
    private readonly UnityEngine.Vector3 FILTER_THUMB_BASE_SCALE = new UnityEngine.Vector3(0.5f, 0.5f, 1f);

    /// <summary>フィルター選択サイズ</summary>
    private readonly UnityEngine.Vector3 FILTER_THUMB_SELECTED_SCALE = new UnityEngine.Vector3(0.6f, 0.6f, 1f);

    //=========================================================================
    // 内部クラス
    //=========================================================================
    /// <summary>フィルター用の情報クラス</summary>
    public class FilterState
	{
		/// <summary>アイテムコード</summary>
		public int ItemCode = -1;

		/// <summary>有効か</summary>
		public bool IsEnabled = true;

		/// <summary>コンストラクタ</summary>
		public FilterState(int itemCode, bool isEnabled)
		{
			// The first constructor argument is stored as given; setupLockList passes a 1-based
			// position here, not an item code.
			this.ItemCode = itemCode;
			this.IsEnabled = isEnabled;
		}
	}

	//=========================================================================
	// メソッド
	//=========================================================================
	/// <summary>
	/// UIの初期化コルーチン
	/// </summary>
	protected override IEnumerator UIInit()
	{
		// リソースロードをリクエスト
		ContentRoot.LoadRequest<UnityEngine.GameObject>(RES_ID_UICOMMONOBJECT_UNITGETPLANCELL);
		// All four requests must be issued before the IsLoadEnd wait below, because setupLockList
		// later reads these resources with GetResource.
		ContentRoot.LoadRequest<UnityEngine.GameObject>(RES_ID_UICOMMONOBJECT_PLANETHUMBNAIL);
		ContentRoot.LoadRequest<UnityEngine.GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);
		ContentRoot.LoadRequest<SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR);

		// Hidden until the first lock-list response decides whether at least two units are locked.
		_btShowAll.gameObject.SetActive(false);

		// リソースのロード待ち
		while(!ContentRoot.IsLoadEnd)
		{
			// Yields one frame per check until every requested resource has loaded.
			yield return 0;
		}

		// The schedule view is the one shown first; btLockonList and btPlan swap the two views
		// later.
		_planView.SetActive(true);
		_lockListView.SetActive(false);

		yield return null;
	}

	/// <summary>
	/// ロックリスト（成分スケジュール）初期化
	/// </summary>
	private void initLockPlanList()
	{
		// キャラ成分スケジュールリストの取得
		SAManagerBase<AppWWWManager>.Instance.PreloadCacheOrWWWCall<API_chara_getObtainPlan.result>(new Dictionary<string, string>() { },
			(result) =>
			{
				// キャッシュ
				this._planResult = result;

				// コルーチンセット
				if (this._currentCoroutine != null) StopCoroutine(this._currentCoroutine);
				// Stopping the previous coroutine first keeps only one schedule build running when
				// responses overlap or a reload is triggered again.
				this._currentCoroutine = StartCoroutine(this.setupLockList(result));
			});
	}

	/// <summary>
	/// 獲得方法の取得開始時間からの差分をTextにして返す
	/// </summary>
	private string getPlanInfoText(API_common.obtainMeansDetailInfo detail, DateTime currentTime)
	{
		bool useNewLogic = true;

		// Stays empty when the detail has neither START_DATE nor END_DATE, so only the text and a
		// trailing space are returned.
		string datetime = string.Empty;

		// 新ロジック
		if (useNewLogic)
		{
			// 現在時刻から獲得方法の取得開始までの秒数
			double period = 0;

			// スタート時刻がデータに存在する
			if (!string.IsNullOrEmpty(detail.START_DATE))
			{
				// 獲得方法の取得開始時刻
				DateTime startTime = DateTime.ParseExact(detail.START_DATE, "yyyy-MM-dd HH:mm:ss", null);
			
				// サーバー時刻から獲得方法の取得開始までの時間
				TimeSpan diffTime = startTime - currentTime;
			
				// 開始まで1日以内の場合
				period = diffTime.TotalSeconds;
				// Within a day, a start still ahead prints as "【M/D H:mm", and a start already
				// passed (negative period) prints just "【". An END_DATE then appends "～M/D H:mm】".
				// For example, a start three hours ahead and an end at 18:00 give something like
				// "【M/D 9:05～M/D 18:00】". Minutes are zero-padded and hours are not. A start more
				// than a day ahead prints "【M/D H:mm～】" and ignores the end.
				if (period <= SADefine.SECONDS_PER_DAY)
				{
					// 開始前なら開始時刻を表示する
					datetime = period >= 0 ? "【" + startTime.Month + "/" + startTime.Day + " " + startTime.Hour + ":" + startTime.Minute.ToString("00") : "【";
			
					// ParseExact throws FormatException for strings not in the exact "yyyy-MM-dd
					// HH:mm:ss" layout, and the null provider means the current culture is used.
					if (!string.IsNullOrEmpty(detail.END_DATE))
					{
						// 獲得方法の終了時刻
						DateTime endTime = DateTime.ParseExact(detail.END_DATE, "yyyy-MM-dd HH:mm:ss", null);
			
						// 時間テキストの入力くん1
						datetime = datetime + "～" + endTime.Month + "/" + endTime.Day + " " + endTime.Hour + ":" + endTime.Minute.ToString("00") + "】";
					}
				}
				// 開始まで1日より先の場合
				else
				{
					// 時間テキストの入力くん2
					datetime = "【" + startTime.Month + "/" + startTime.Day + " " + startTime.Hour + ":" + startTime.Minute.ToString("00") + "～】";
				}
			}
			// 終了時刻がデータに存在する
			else if (!string.IsNullOrEmpty(detail.END_DATE))
			{
				// 獲得方法の終了時刻
				DateTime endTime = DateTime.ParseExact(detail.END_DATE, "yyyy-MM-dd HH:mm:ss", null);

				// 時間テキストの入力くん3
				datetime = "【～" + endTime.Hour + ":" + endTime.Minute.ToString("00") + "】";
			}
		}

		// The newline lets several details be concatenated into one multi-line label.
		return detail.TEXT + " " + datetime + "\n";
	}

	/// <summary>
	/// ScrollViewのセットアップ
	/// </summary>
	private void GenerateScrollView()
	{
		// テーブルの再構築時に呼ばれる
		this._planTableRoot.onReposition = () =>
		{
			// Resetting the scroll after every table reposition keeps the list from staying
			// scrolled past rows that were rebuilt or removed.
			this._planScrollRoot.ResetPosition();
		};

		// 再構築
		this._planTableRoot.repositionNow = true;
	}

	/// <summary>
	/// UI初期化終了
	/// </summary>
	protected override void UIInitEnd()
	{
		base.UIInitEnd();
	}

	/// <summary>
	/// アップデート
	/// </summary>
	protected override void UIUpdate()
	{
		base.UIUpdate();
	}

	/// <summary>
	/// ボタンタップ時の処理
	/// </summary>
	protected override void UIButtonClicked(UIButton btn)
	{
		// Cleared while a lock request is in flight and set again in its response callback, so all
		// button taps are ignored meanwhile.
		if (!this._isEnableButton) return;

		switch(btn.name)
		{
			// 閉じる
			case "btClose":
				ContentRoot.BackPage();
				break;

			// ロックオン一覧
			case "btLockonList":
				this._planView.SetActive(false);
				this._lockListView.SetActive(true);
				break;

			// まとめて解除
			case "btAllClear":
				// ロック解除
				if (this._lockListResult.lockList.Count <= 0) return;
				{
					this._isEnableButton = false;

					Dictionary<int, int> dic = new Dictionary<int, int>();
					// Builds an index-to-item-code map, for example two locked units give {0:
					// first code, 1: second code}, which MiniJSON serializes as an object with "0"
					// and "1" keys.
					_lockListResult.lockList.ForEach(info => dic.Add(dic.Count, info.charaInfo.ITEM_CODE));

					string itemCodes = Json.Serialize(dic);
					int action = (int)UIDefines.LockListActionType.ACTION_ALL;
					
					LoadSequenceHandler seq = new LoadSequenceHandler(
						this.ContentRoot,
						new ILoadSequenceHandler[]
						{
							new WebAPICallHandler<API_chara_setLock.result>(
								new Dictionary<string, string>() { { "item_codes" , itemCodes }, { "action_div" , action.ToString() } },
								(result) =>
								{
									// 成功
									if(result.errorCode == 0)
									{
										// ロック数の保存
										SAManagerBase<AppGNaviStaticParam>.Instance.LockCount = result.lockCount;

										// ロック数ラベルの設定
										string lockInfoTxt = getLockInfoText(SAManagerBase<AppGNaviStaticParam>.Instance.LockCount, SAManagerBase<AppGNaviStaticParam>.Instance.LockLimitCount);

										// テキスト情報が異なっていれば、ロック一覧をリロードする。
										if(!this._labelLockCount.text.Equals(lockInfoTxt))
										{
											// A changed label means the count really changed, so
											// both the lock list and the schedule are fetched
											// again; an unchanged count skips both requests.
											setupLockList();
											this.initLockPlanList();
										}
									}
									// ロック数上限
									else if(result.errorCode == 3007)
									{
										// Error code 3007 is shown as the lock-limit case; any
										// other nonzero code gets the generic failure dialog.
										UIPageCommon_OkDialog.openDialog(ContentRoot, "登録件数最大", "これ以上ロックオンできません。\nロックオン済みのユニットを解除してください。", false, null, string.Empty);
									}
									else
									{
										UIPageCommon_OkDialog.openDialog(ContentRoot, "エラー", "ロックオンの切り替えに失敗しました。", false, null, string.Empty);
									}
									// Re-enables buttons for every response this callback
									// receives, success or error.
									this._isEnableButton = true;
								},
								ContentRoot)
						}
					);
					seq.StartSequence();
				}
				break;

			case "btPlan":
				this._planView.SetActive(true);
				this._lockListView.SetActive(false);
				break;

			// キャラクターアイコン
			case "objThumbnail":
				// The button is a child of the icon object, so the servant component is looked up
				// on its parent.
				UnityEngine.GameObject btnObj = btn.transform.parent.gameObject;
				UIObjectCommon_ServantIcon servantThumb = btnObj.GetComponent<UIObjectCommon_ServantIcon>();

				// 詳細を閉じた時にロック一覧を更新する
				Action onCloseAction = () =>
				{
					// Reloads the lock list after the detail page closes, since locks may have
					// been changed there.
					setupLockList();
				};
				// サーバントユニーク情報取得する
				UIPageCommon_ServantDetail.openServantDetail(ContentRoot, servantThumb.ServantUniq, string.Empty, null, onCloseAction, null, false, true, true);
				break;

			// インフォメーション
			case "btInfo":
				UIPageCommon_OkDialog.openDialog(ContentRoot, "捕獲計画", "ロックオンしたクリーチャーを獲得するための\nスケジュールを確認できます。\nロックオンはクリーチャー詳細で行えます。", false, null, string.Empty);
				break;

			// すべて表示する
			case "btShowAll":

				// Every filter becomes enabled before the visuals are refreshed, because
				// setFilterButtonDisp reads IsEnabled for its alpha.
				this._dispFilterState.ForEach(state => state.Value.IsEnabled = true);       // 全表示状態にする

				this._filterCellList.ForEach(planeThumb => this.setFilterButtonDisp(planeThumb));       // ボタンを非選択状態に戻す

				// リロード
				this._currentCoroutine = StartCoroutine(this.setupLockList(this._planResult));

				// The button is disabled rather than hidden; its visibility is set only from the
				// lock count in setupLockList.
				this.setupShowAllButton(false);
				break;
		}
	}

	/// <summary>
	/// ボタンを押したときの再生
	/// </summary>
	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		// Buttons not listed here play no sound from this method.
		switch(btn.name)
		{
		case "btAllClear":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2.0f);
			break;

		case "btLockonList":
		case "btPlan":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2.0f);
			break;

		case "btClose":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close", false, 2.0f);
			break;
		}
	}

	/// <summary>
	/// GNavi を設定
	/// </summary>
	protected override void GNaviSetting()
	{}

	/// <summary>
	/// 他画面から戻ってきた時の復元
	/// </summary>
	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		// ロック数ラベルの設定
		string lockInfoTxt = this.getLockInfoText(SAManagerBase<AppGNaviStaticParam>.Instance.LockCount, SAManagerBase<AppGNaviStaticParam>.Instance.LockLimitCount);

		// テキスト情報が異なっていれば、ロック一覧をリロードする。
		if(!this._labelLockCount.text.Equals(lockInfoTxt))
		{
			// setupLockList rewrites the label, so the next return here compares equal unless the
			// count changes again.
			setupLockList();
			this.initLockPlanList();
		}

		return base.OnStateIdle_OtherPageOpenCheck();
	}

	/// <summary>
	/// ロック一覧をセットアップ
	/// </summary>
	private void setupLockList()
	{
		// ロック数ラベルの設定
		this._labelLockCount.text = this.getLockInfoText(SAManagerBase<AppGNaviStaticParam>.Instance.LockCount, SAManagerBase<AppGNaviStaticParam>.Instance.LockLimitCount);

		// Stateの更新完了待ち
		SAUtility.waitConditionsComplete(() =>
			{
				// The lock-list request waits until the page reaches its idle state.
				return ContentRoot.IsStateIdle;
			},
			() =>
			{
				// ロック管理の一覧ロード
				LoadSequenceHandler seq = new LoadSequenceHandler(
					ContentRoot,
					GenerateScrollView,
					new ILoadSequenceHandler[]
					{
						// ロックしているキャラ一覧 取得
						new WebAPICallHandler<API_chara_getLockList.result>(
							new Dictionary<string, string>() { },
							(result) =>
							{
								// レイアウト用にバックアップしておく
								this._lockListResult = result;

								// Both prefabs come from resources requested in UIInit; the plane
								// icon is used for scroll cells and filter buttons alike.
								UnityEngine.GameObject objIconPrefab = ContentRoot.GetResource<UnityEngine.GameObject>(RES_ID_UICOMMONOBJECT_PLANETHUMBNAIL);
								UnityEngine.GameObject objThumbnailPrefab = ContentRoot.GetResource<UnityEngine.GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);

								// ロック管理の一覧ロード
								List<ParsedData_ServantUniq> servantUniqList = new List<ParsedData_ServantUniq>();

								// ロックオンしているすべてのキャラ画像を読み込む
								result.lockList.ForEach(info => servantUniqList.Add(new ParsedData_ServantUniq(info.charaInfo, null)));

								// ロック画面上部にスクロールを構築する
								this._lockListScrollRoot.SetUp(
									objIconPrefab,
									Enumerable.ToList(Enumerable.Cast<object>(servantUniqList)),
									ContentRoot.GetResource<SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR),
									null);

								// 各セルにサムネイルとタップ時の処理を設定する
								this._lockListScrollRoot.ScrollCellGenerator.CellList.Select((cell) => cell as UICommonObject_PlaneThumbnail).ToList().ForEach(cell =>
								{
									// Each scroll cell gets the character thumbnail prefab and a
									// tap handler that plays a sound and opens that unit's detail
									// page with an empty close callback.
									cell.ThumbnailPrefab = objThumbnailPrefab;
									cell.OnClickThumbnailObservable.Subscribe(thumbInfo =>
									{
										SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2.0f);

										Action cb = () =>
										{
										};
										UIPageCommon_ServantDetail.openServantDetail(ContentRoot, thumbInfo, string.Empty, null, cb, null, false, true, false);
									});
								});

								// フィルターボタンを1つ生成して管理リストに追加する
								Action<API_chara_getLockList.lockInfo, int> addFilterButton = (info, index) =>
								{
									// 管理リストに追加
									this._dispFilterState.Add(info.charaInfo.ITEM_CODE, new FilterState(index, true));

									// フィルター表示用のアイコン生成
									UICommonObject_PlaneThumbnail planeThumb = SACustomBehaviour.CreateWork(objIconPrefab, this._gridFilterRoot.transform).GetComponent<UICommonObject_PlaneThumbnail>();
									// Filter icons start at the unselected 0.5 scale;
									// onFilterButton enlarges only the focused one.
									planeThumb.transform.localScale = FILTER_THUMB_BASE_SCALE;                                                                  // サイズは規定サイズ
									planeThumb.ThumbnailPrefab = objThumbnailPrefab;
									planeThumb.ThumbInfo = new ParsedData_ServantUniq(info.charaInfo, null);

									// イベントをバインド
									planeThumb.OnClickThumbnailObservable.Subscribe(
										thumbInfo =>
										{
											// 選択されたキャラのアイテムコード
											int itemCode = thumbInfo.ChrInfo.ITEM_CODE;

											// ロックオン数が1以下なら処理を行わない
											bool isEnable = this._dispFilterState.Count > 1;

											// ロックオンしているキャラのみを対象とする
											isEnable &= this._dispFilterState.ContainsKey(itemCode);

											if(isEnable)
											{
												// The running build is stopped before the state
												// changes, so the old build cannot finish using the
												// new filter state.
												if (this._currentCoroutine != null) StopCoroutine(this._currentCoroutine);

												// ステータスを更新して、
												this.onFilterButton(itemCode);

												// リロード
												this._currentCoroutine = StartCoroutine(this.setupLockList(this._planResult));
											}
										});

									// 管理用に保持しておく
									this._filterCellList.Add(planeThumb);
								};

								// フィルターをはじめて生成する場合
								if(this._dispFilterState == null)
								{
									// ロック一覧が2人以上であれば、すべて表示するボタンを表示する
									bool enable = result.lockList.Count > 1;
									this._btShowAll.gameObject.SetActive(enable);

									// 初期化
									this._dispFilterState = new Dictionary<int, FilterState>();

									// Positions start at 1 and follow lock-list order.
									int cnt = 1;
									result.lockList.ForEach(info =>
									{
										addFilterButton(info, cnt);

										cnt++;
									});

									// Right after creation all filters are enabled, so "show all"
									// starts disabled.
									this.setupShowAllButton(false);
								}
								else
								{
									// ロック一覧が2人以上であれば、すべて表示するボタンを表示する
									bool enable = result.lockList.Count > 1;
									this._btShowAll.gameObject.SetActive(enable);

									// 現在のロック情報を確認して、成分リストに含まれていないものを確認
									List<UICommonObject_PlaneThumbnail> delList = new List<UICommonObject_PlaneThumbnail>();

									// 　状態リセットが必要かどうかを確認する
									bool isReset = false;

									// 　削除するものを洗い出し
									this._filterCellList.ForEach(filterthumb =>
									{
										// アイテムコード
										int itemCode = filterthumb.ThumbInfo.ChrInfo.ITEM_CODE;

										// ロックしていないユニットのフィルターボタンを除外
										bool isDelete = !result.lockList.Select(info => info.charaInfo.ITEM_CODE).Contains(itemCode);

										if(isDelete)
										{
											// 　削除するためにリストに追加
											delList.Add(filterthumb);

											// 　状態リセットが必要かを確認する
											if(this._dispFilterState[itemCode].IsEnabled) isReset = true;
										}
									});

									// 　不要になった成分アイコンを削除
									delList.ForEach((filterthumb) =>
									{
										// Deletion runs over the separate delList because removing
										// from _filterCellList inside its own ForEach would break
										// that enumeration.
										UnityEngine.Object.Destroy(filterthumb.gameObject);

										// 　削除したキャラアイテムコードは状態管理リストから削除
										this._filterCellList.Remove(filterthumb);
										this._dispFilterState.Remove(filterthumb.ThumbInfo.ChrInfo.ITEM_CODE);
									});

									// 　新たにロックしたユニットのフィルターボタンを追加
									result.lockList.Where(info => !this._dispFilterState.ContainsKey(info.charaInfo.ITEM_CODE)).ToList().ForEach(info =>
									{
										// A new icon gets the next position after the current
										// cells, for example 3 when two icons remain.
										addFilterButton(info, this._filterCellList.Count + 1);

										// 　追加した場合は状態をリセットする
										isReset = true;
									});

									// 　リセットが必要な場合
									if(isReset)
									{
										// After a reset every unit is visible again, every icon is
										// unselected and "show all" is disabled, matching the
										// first-build state.
										this._dispFilterState.ForEach(state => state.Value.IsEnabled = true);       // すべてのフィルターを表示状態にする

										this._filterCellList.ForEach(planeThumb => this.setFilterButtonDisp(planeThumb));       // すべてのフィルターを非選択状態にする

										this.setupShowAllButton(false);
									}
								}

								// 成分一覧のテーブル再生成
								this._gridFilterRoot.repositionNow = true;

								// イベント再設定
								this.updateButtonDelegate();
							},
							ContentRoot)});
				seq.StartSequence();
			});
	}

	/// <summary>
	/// フィルターボタンの見た目を状態に合われせて変更する
	/// </summary>
	private void setFilterButtonDisp(UICommonObject_PlaneThumbnail planeThumb, bool isSeleted = false)
	{
		// Looks up the icon's state by item code, so the icon's code must still be a key in
		// _dispFilterState.
		UIWidget widget = planeThumb.GetComponent<UIWidget>();

		// 透明度を変えて表示
		widget.alpha = this._dispFilterState[planeThumb.ThumbInfo.ChrInfo.ITEM_CODE].IsEnabled ? 1f : 0.5f;

        // 選択サイズに変更
        planeThumb.transform.localScale = isSeleted ? FILTER_THUMB_SELECTED_SCALE : FILTER_THUMB_BASE_SCALE;
    }

	/// <summary>
	/// フィルターボタンを押したときの処理
	/// </summary>
	private void onFilterButton(int targetItemCode)
	{
		// フィルター状態を取得
		FilterState state = this._dispFilterState[targetItemCode];

		// 選択中のボタン以外がすべてtrueか
		bool othersAllEnabled = !this._dispFilterState.Where((entry) => entry.Key != targetItemCode).Select(entry => entry.Value.IsEnabled).Contains(false);

		// ターゲット選択中
		bool isTargetting = !state.IsEnabled || othersAllEnabled;

		// This toggles between "only this unit" and "everyone". With A, B and C all enabled,
		// tapping B focuses it: only B is enabled and enlarged, and "show all" is enabled. Tapping
		// B again finds B enabled and the others disabled, so all three are shown again. Tapping A
		// while B is focused finds A disabled and focuses A instead.
		if(isTargetting)
		{
			// すべてのキャラを非表示にする
			this._dispFilterState.ForEach(entry => entry.Value.IsEnabled = false);

			// 対象だけ表示する
			state.IsEnabled = true;

			this.setupShowAllButton(true);
		}
		else
		{
			// すべてのキャラを表示する
			this._dispFilterState.ForEach((entry) =>
			{
				entry.Value.IsEnabled = true;
			});

			this.setupShowAllButton(false);
		}

		// ボタンの見た目設定
		this._filterCellList.ForEach(planeThumb => this.setFilterButtonDisp(planeThumb, isTargetting && planeThumb.ThumbInfo.ChrInfo.ITEM_CODE == targetItemCode));
	}

	/// <summary>
	/// すべて表示するボタンの見た目を状態に合われせて変更する
	/// </summary>
	private void setupShowAllButton(bool isEnabled)
	{
		// Toggles whether the button responds, its color state and its label color together, since
		// the label color is set separately from the button's state.
		this._btShowAll.isEnabled = isEnabled;
		this._btShowAll.SetState(isEnabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, false);
		this._btShowAll.GetComponentInChildren<UILabel>(true).color = isEnabled ? this._btShowAll.defaultColor : this._btShowAll.disabledColor;
	}

	/// <summary>
	/// 見えてるときに呼ばれる
	/// </summary>
	private void cellIsInScreen(object sender, EventArgs e)
	{
		// アイコン更新
		UIObjectCommon_ServantIcon servantIcon = (UIObjectCommon_ServantIcon)sender;
		// The sender must be a UIObjectCommon_ServantIcon; any other sender makes the cast throw
		// InvalidCastException.
		servantIcon.SetDrawParameter(false);
	}

	/// <summary>
	/// ロック情報文言取得
	/// </summary>
	private string getLockInfoText(int count, int limit)
	{
		// For example a count of 3 and a limit of 10 give "3/10"; this exact string is also what
		// the label comparisons check for changes.
		return count.ToString() + "/" + limit.ToString();
	}
}

/// <summary>
/// カスタムレイアウト用Cell
/// </summary>
public class UIObject_DebugCell : SACustomBehaviour, IScrollableCell<object>
{
	[UnityEngine.SerializeField]
	private UILabel _label;

	/// <summary>
	/// Holds the cell's value; the label follows it through the subscription made in Start.
	/// </summary>
	private UniRx.ReactiveProperty<string> _testValue = new UniRx.ReactiveProperty<string>();

	UnityEngine.Transform IScrollableCell<object>.GetTransform()
	{
		// Returns the cached transform that the scroll generator uses to position the cell.
		return this.CacheTransform;
	}

	object IScrollableCell<object>.GetValue()
	{
		return this._testValue.Value;
	}

	void IScrollableCell<object>.SetValue(object value)
	{
		// A value that is not a string is stored as null, which then blanks the label.
		this._testValue.Value = value as string;
	}

	private void Start()
	{
		// A UniRx ReactiveProperty sends its current value to a new subscriber, so a value set
		// before Start still reaches the label.
		this._testValue.Subscribe(val =>
		{
			this._label.text = val;
		});
	}
}
