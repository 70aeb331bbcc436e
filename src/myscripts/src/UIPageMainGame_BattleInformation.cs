/*
 * Shows a battle's title, message and turn limit in three labels, taking the values from a Sender
 * object passed in by whoever opens the page. The only handled button returns to the previous
 * page.
 */
using UnityEngine;
using System.Collections;
using WeldaNex;

public class UIPageMainGame_BattleInformation : UIAnimatorPageAppBase
{
	[SerializeField]
	UILabel _labelTitle;

	[SerializeField]
	UILabel _labelMessage;

	[SerializeField]
	UILabel _labelTurnCount;

	public class Sender : SAUIContentBase.SenderBase
	{
		int _turnCount = 0;
		string _title = string.Empty;
		string _message = string.Empty;

		public Sender( string title, string message, int turn )
		{
			_title = title;
			_message = message;
			_turnCount = turn;
		}

		public string Title { get { return _title;} }
		public string Message { get { return _message;} }
		public int	  TurnCount { get { return _turnCount;} }
	}

	protected override IEnumerator UIInit()
	{
		var sender = this.GetSenderObject<Sender>();

		_labelTitle.text = sender.Title;
		_labelMessage.text = sender.Message;
		// A turn count of zero or less shows the unlimited text. For example, 5 shows "5" followed
		// by the turn suffix.
		_labelTurnCount.text = sender.TurnCount > 0 ? sender.TurnCount + "ターン" : "制限なし";

		yield return 0;
	}

	protected override void UIButtonClicked( UIButton btn )
	{
		switch (btn.name) {
			case "btAllBoard":
				ContentRoot.BackPage();
				break;
		}
	}

	protected override void GNaviSetting()
	{
	}
}
