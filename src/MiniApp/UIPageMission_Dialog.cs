using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

/// <summary>
/// ミッション(ダイアログ)
/// </summary>
public class UIPageMission_Dialog : UIAnimatorPageAppBase {
	/// <summary>
	/// The mission cell.
	/// </summary>
	const string MISSION_CELL = "RES_ID_UIOBJECT_MISSIONCELL";
	/// <summary>
	/// The vier scroll bar.
	/// </summary>
	const string VIER_SCROLL_BAR = "RES_ID_COMMONUI_DECO_SCROLL_01";

	/// <summary>
	/// The normal panel.
	/// </summary>
	[SerializeField]
	UnityEngine.GameObject _normalPanel;
	/// <summary>
	/// The secret panel.
	/// </summary>
	[SerializeField]
	UnityEngine.GameObject _secretPanel;
	/// <summary>
	/// The info mission.
	/// </summary>
	[SerializeField]
	UILabel _labelSecretMission;
	/// <summary>
	/// The info reward.
	/// </summary>
	[SerializeField]
	UILabel _labelSecretRewardName;
	/// <summary>
	/// The label reward name.
	/// </summary>
	[SerializeField]
	UILabel _labelNormalRewardName;
	/// <summary>
	/// The sp secret.
	/// </summary>
	[SerializeField]
	UISprite _spSecret;
	/// <summary>
	/// The sp normal.
	/// </summary>
	[SerializeField]
	UISprite _spNormal;
	/// <summary>
	/// The _sender.
	/// </summary>
	Sender _sender = null;

	/// <summary>
	/// Init this instance.
	/// </summary>
	protected override IEnumerator UIInit ()
	{
		_sender = GetSenderObject<Sender>();

		// Exactly one panel is visible, and only its labels are filled. The mission name is shown
		// only on the secret panel.
		_secretPanel.SetActive(_sender.SECRET_FLG);
		_normalPanel.SetActive(!_sender.SECRET_FLG);

		if (_sender.SECRET_FLG) {
			_labelSecretRewardName.text = string.Format("{0} {1}個", _sender.REWARD_NAME, _sender.REWARD_AMOUNT);
			_labelSecretMission.text = _sender.MISSION_NAME;
			// Uses the same icon ID format as the mission cell.
			SAResourceManager.SetSprite("RES_ID_I" + _sender.REWARD_FILE_PATH + "_ICON", _spSecret);
		} else {
			_labelNormalRewardName.text = string.Format("{0} {1}個", _sender.REWARD_NAME, _sender.REWARD_AMOUNT);
			SAResourceManager.SetSprite("RES_ID_I" + _sender.REWARD_FILE_PATH + "_ICON", _spNormal);
		}

		yield return null;
	}

	/// <summary>
	/// Buttons the clicked.
	/// </summary>
	/// <param name="btn">ボタンオブジェクト</param>
	protected override void UIButtonClicked (UIButton btn)
	{
		// Every button in this dialog closes it.
		ContentRoot.BackPage();
	}

	/// <summary>
	/// ミッションクリアフラグ
	/// </summary>
	public enum MISSION_CLEAR_DIV {
		/// <summary>
		/// The mission cell compares the server's integer CLEAR_FLG with these values (0, 1, 2).
		/// Reordering them changes which state each number shows.
		/// </summary>
		NOT_CLEAR,//未達成
		NOT_RECEIVE,//未受取
		RECEIVED,//達成済み
	}

	/// <summary>
	/// The fields are public and are set by the opener after construction. Nothing here checks
	/// them.
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase {
		public Sender() {}

		public string REWARD_NAME;
		public int REWARD_AMOUNT;
		public string REWARD_FILE_PATH;
		public string MISSION_NAME;
		public bool SECRET_FLG;
	}

	/// <summary>
	/// Gnavis the setting.
	/// </summary>
	protected override void GNaviSetting ()
	{
	}
}
