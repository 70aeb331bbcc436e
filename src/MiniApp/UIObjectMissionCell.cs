/*
 * Drives one row of the mission list. The list hands the row a mission_info through SetValue or
 * CellInfo. Start subscribes to that reactive value, so every non-null assignment redraws the
 * row's labels, background, reward icon and the one action element it shows. Handlers set through
 * OnClickMove and OnClickReward read the current value at click time, so they stay correct when
 * the row is reused for another mission.
 */
using System;
using UniRx;
using WeldaNex;
using UnityEngine;

/// <summary>
/// ミッションセルクラス
/// </summary>
public class UIObjectMissionCell : SACustomBehaviour, IScrollableCell<object> {

	const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";

	[SerializeField] UILabel _labelMission;
	[SerializeField] UILabel _labelReward;
	[SerializeField] UILabel _labelStep;
	[SerializeField] GameObject _spClear;
	[SerializeField] GameObject _objSecret;
	[SerializeField] GameObject _objNormal;
	[SerializeField] UISprite _spReward;
	[SerializeField] UIButton _btnMove;
	[SerializeField] UIButton _btnReward;

	public SAResourceLoadHelper _loader;

	ReactiveProperty<API_mission_getMissionList.mission_info> _cellInfo = new ReactiveProperty<API_mission_getMissionList.mission_info>();

	public API_mission_getMissionList.mission_info CellInfo {
		get { return _cellInfo.Value; }
		set { _cellInfo.Value = value; }
	}

	void IScrollableCell<object>.SetValue (object value)
	{
		// The `as` cast turns a non-mission object into null, and WhereNotNull in Start ignores
		// null, so the row keeps what it last showed.
		_cellInfo.Value = value as API_mission_getMissionList.mission_info;
	}

	object IScrollableCell<object>.GetValue ()
	{
		return _cellInfo.Value;
	}

	Transform IScrollableCell<object>.GetTransform ()
	{
		return CacheTransform;
	}

	public Action<API_mission_getMissionList.mission_info> OnClickMove
	{
		set {
			// The list is cleared first, so setting the handler again replaces the old one instead
			// of adding a second.
			_btnMove.onClick.Clear();
			_btnMove.onClick.Add(new EventDelegate(() => {
				// This reads the value when the button is clicked, not when the handler was set.
				value(_cellInfo.Value);
			}));
		}
	}

	public Action<API_mission_getMissionList.mission_info> OnClickReward
	{
		set {
			_btnReward.onClick.Clear();
			_btnReward.onClick.Add(new EventDelegate(() => {
				value(_cellInfo.Value);
			}));
		}
	}

	void Start ()
	{
		// This holds the icon-load wait of the previous value. It is disposed when a new value
		// arrives, so a late load for an old mission cannot put its sprite on the new one.
		CompositeDisposable compositeDisposable = null;
		_cellInfo.WhereNotNull().Subscribe(cellInfo => {
			if (compositeDisposable != null) {
				compositeDisposable.Dispose();
				compositeDisposable = null;
			}

			compositeDisposable = new CompositeDisposable();

			// For GAME_ACT missions, 54 shows as "5.4" and 7 as "0.7". Other missions show 54 as
			// "54".
			Func<int, string> showStep = null;

			// ミニゲームの場合は整数と小数の10分の1で表す。
			// 通常のゲーム起動の場合は数値をそのまま使う。
			if (cellInfo.MISSION_DIV == (int)UICommonDefine.MISSION_DIV.GAME_ACT) {
				// Ex) 54 と言う値が帰ってきたら 5.4 と見たいので下記で秒向を算出
				showStep = num => num / 10 + "." + (num % 10);
			} else {
				showStep = num => num.ToString();
			}

			// パネルに見えてる値をセット
			_labelMission.text = cellInfo.TITLE;
			_labelReward.text = string.Format("{0} {1}個", cellInfo.REWARD_ITEM_NAME, cellInfo.REWARD_ITEM_AMOUNT);
			_labelStep.text = string.Format("進行度 {0}/{1}", showStep(cellInfo.USER_COUNT), showStep(cellInfo.COUNT));

			// 非表示ミッションかのチェック
			var isSecrety = cellInfo.RANDOM_FLG == 1 ? true : false;

			// 表示ミッションによっての背景の変更
			_objSecret.SetActive(isSecrety);
			_objNormal.SetActive(!isSecrety);

			// 全部のオブジェクトを隠す
			_btnReward.gameObject.SetActive(false);
			// All three elements are hidden before the switch, so a reused row never keeps the
			// state of its previous mission.
			_spClear.gameObject.SetActive(false);
			_btnMove.gameObject.SetActive(false);

			// アイテムのアイコンをロードする。
			var iconResID = "RES_ID_I" + cellInfo.REWARD_FILE_PATH + "_ICON";
			// The icon is requested and then polled with IsLoaded until it is ready, and only then
			// applied to _spReward.
			_loader.Request<SAResourceManager.SpritePair>(iconResID);

			// ミッションの達成によって、表示するオブジェクトを変える。
			SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(iconResID))
				.Subscribe(_ => {
					_loader.Get<SAResourceManager.SpritePair>(iconResID).SetSprite(_spReward);
				})
				.AddTo(compositeDisposable)
				.AddTo(this);

			// A value of 1 (NOT_RECEIVE) shows the reward button and 2 (RECEIVED) shows the
			// cleared mark. Any other value, 0 included, falls to default and counts as not
			// achieved.
			switch (cellInfo.CLEAR_FLG) {
			// ミッション完了、受け取り未完了
			// 受け取りボタンの表示
			case (int)UIPageMission_Dialog.MISSION_CLEAR_DIV.NOT_RECEIVE:
				_btnReward.gameObject.SetActive(true);
				break;

				// 受け取り完了
				// 受取手済みスプライトの表示
			case (int)UIPageMission_Dialog.MISSION_CLEAR_DIV.RECEIVED:
				_spClear.gameObject.SetActive(true);
				break;

				// 未達成
				// 移動ボタンの表示
			default:
				// Secret missions get no move button, even when they are not achieved.
				_btnMove.gameObject.SetActive(isSecrety == false);
				break;
			}
		});
	}

	/// <summary>
	/// セルの初期化
	/// </summary>
	public void ClearCellInfo()
	{
		_labelMission.text = string.Empty;
		_labelReward.text = string.Empty;
		_labelStep.text = string.Empty;
		_spReward.gameObject.SetActive(false);
	}
}
