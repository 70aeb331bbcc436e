/*
 * Lets the player rename a deck. The page is opened with a Sender that carries the hero code, the
 * deck code, the current name and a callback, and it shows the current name for editing. On
 * confirm, the typed text is checked with StringManager.checkNameString and only then sent to the
 * setDeckInfo web API. Only a success reply reports the new name through the callback and closes
 * the page; a failed check shows an OK dialog and leaves the page open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using WeldaNex;
using UnityEngine;

public class UIPageFormation_DeckNameChange : UIAnimatorPageAppBase
{
	/// <summary>
	/// Read-only parameters that the constructor sets once and that UIInit and the confirm handler
	/// read.
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase
	{
		private int _heroID = 0;
		private int _deckID = 0;
		private string _deckName = string.Empty;
		public int HeroCode {
			get { return _heroID; }
		}

		public int DeckCode {
			get { return _deckID; }
		}

		public string DeckName {
			get { return _deckName; }
		}

		private Action<string> _changeCallback;
		public Action<string> ChangeCallback {
			get { return _changeCallback; }
		}

		public Sender(int heroID, int deckID, string name, Action<string> cb)
		{
			_heroID = heroID;
			_deckID = deckID;
			_deckName = name;
			_changeCallback = cb;
		}
	}

	[SerializeField]
	private UIInput _inputLabel = null;

	[SerializeField]
	private UILabel _labelInputField = null;


	private Sender _sender;

	protected override IEnumerator UIInit()
	{
		// The sender must be fetched first, because the next lines copy DeckName into both the
		// input and its label so editing starts from the current name.
		_sender = GetSenderObject<Sender>();
		_inputLabel.value = _sender.DeckName;
		_labelInputField.text = _sender.DeckName;

		yield return 0;
	}

	protected override void GNaviSetting() { }

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name) {
			case "btBack": {
				ContentRoot.BackPage();
				break;
			}
			case "btConfirm": {
					StringManager.checkNameString(_inputLabel.value, (resultCode, name) => {
						switch (resultCode) {
							case StringManager.CHECK_RESULT.NONE: {
								// When the name passes the check, this sends the hero code as
								// item_group_code, the deck code and the current input text, with
								// the sequence run on ContentRoot.
								new LoadSequenceHandler(ContentRoot,
									new WebAPICallHandler<API_chara_setDeckInfo.result>(
										new Dictionary<string, string> {
											{ "item_group_code", _sender.HeroCode.ToString() },
											{ "deck_code", _sender.DeckCode.ToString() },
											{ "deck_name", _inputLabel.value }
										},
										result => {
											AppDebug.Log("result.errorCode = " + result.errorCode);
											if (result.errorCode == 0) {
												// The callback receives the name returned by the
												// server, not the input text. A nonzero errorCode
												// skips this block and the page stays open.
												_sender.ChangeCallback(result.deck_name);
												AppDebug.Log("result.deck_name = " + result.deck_name);
												ContentRoot.BackPage();
											}
										},
										ContentRoot)
								).StartSequence();
								break;
							}
							case StringManager.CHECK_RESULT.CONTAIN_NGWORD_ERROR: {
								UIPageCommon_OkDialog.openDialog(ContentRoot, "名前エラー", "入力された名前は使用できません");
								break;
							}
							case StringManager.CHECK_RESULT.NO_INPUT_ERROR: {
								UIPageCommon_OkDialog.openDialog(ContentRoot, "名前エラー", "名前を入力して下さい");
								break;
							}
							case StringManager.CHECK_RESULT.WHITE_SPACE_ERROR: {
								UIPageCommon_OkDialog.openDialog(ContentRoot, "入力エラー", "名前はスペース以外の文字を入力して下さい");
								break;
							}
						}
					});
					break;
			}
		}
	}
}
