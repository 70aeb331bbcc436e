/*
 * Lets the player rename a mini character. UIInit reads the Sender given by the opener and puts
 * the current name into both the input and its label. Pressing the change button first validates
 * the input through StringManager.checkNameString. A valid name is sent to the server by an
 * updateMascot web API call; when it succeeds, the Sender's callback gets the new name and the
 * page goes back. Each validation error shows its own OK dialog, and cancel goes back without
 * sending anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WeldaNex;

public class UIPageMypage_DeshiNameChange : UIAnimatorPageAppBase
{
	//*************************************************************************
	//弟子変更ページ
	//*************************************************************************

	[SerializeField]
	UIInput _inputDisciple;

	[SerializeField]
	UILabel _labelInputField;

	public class Sender : SAUIContentBase.SenderBase
	{
		/// <summary>
		/// The opener supplies the current name, the character ID sent as chara_id, and a callback
		/// that receives the new name.
		/// </summary>
		public Sender(string name, int charaID, System.Action<string> cb)
		{
			_miniCharaID = charaID;
			_miniCharaName = name;
			_changeCallback = cb;
		}

		public string MiniChrName 
		{
			get { return _miniCharaName; }
		}

		public int MiniChrID 
		{
			get{return _miniCharaID;}
		}

		public System.Action<string> ChangeCallback 
		{
			get{return _changeCallback;}
		}

		private int _miniCharaID;
		private System.Action<string> _changeCallback;
		private string _miniCharaName = string.Empty;
	}

    private Sender _sender;

    protected override IEnumerator UIInit()
    {
        // The Sender must be the one passed when the page was opened, because the click handler
        // later reads its ID and callback from this field.
        _sender = GetSenderObject<Sender>();
		_inputDisciple.value = _sender.MiniChrName;
		_labelInputField.text = _sender.MiniChrName;
        yield return 0;
    }


    /// <summary>
    /// グローバルナビの表示
    /// </summary>
    protected override void GNaviSetting()
    {
    }

    protected override void UIButtonClicked(UIButton btn)
    {

        switch (btn.name)
        {
			case "btnCancel":
				ContentRoot.BackPage();
				break;
			case "btnNameChange":
				// The check reports through a callback, so all branching on the result happens
				// inside the lambda. A result code not listed in the switch does nothing and
				// leaves the page open.
				StringManager.checkNameString(_inputDisciple.value,
				(StringManager.CHECK_RESULT resultCode, string name) =>
				{

				switch (resultCode) {
					case StringManager.CHECK_RESULT.NONE:
						// The sequence has a single step, the web API call, and StartSequence
						// below runs it.
						LoadSequenceHandler handler = new LoadSequenceHandler(ContentRoot, new ILoadSequenceHandler[]{
						new WebAPICallHandler<API_chara_updateMascot.result>(new Dictionary<string, string>(){
							{"chara_id", _sender.MiniChrID.ToString()},
							{"action_div", "2"},
							{"action_value", _inputDisciple.value},
						},
							(API_chara_updateMascot.result result)  =>
							{
								// The callback and BackPage run only in the success handler of the
								// API call, so the caller sees the new name only after the server
								// has answered.
								_sender.ChangeCallback.Invoke(_inputDisciple.value);
								ContentRoot.BackPage();
							},
							ContentRoot),});
						handler.StartSequence();
					break;
					case StringManager.CHECK_RESULT.CONTAIN_NGWORD_ERROR:
					//NGワード検知
						UIPageCommon_OkDialog.openDialog(ContentRoot, "名前エラー", "入力された名前は使用できません", false, null);
						break;
					case StringManager.CHECK_RESULT.NO_INPUT_ERROR:
					//なにも入力しなかった場合
						UIPageCommon_OkDialog.openDialog(ContentRoot, "名前エラー", "名前を入力して下さい", false, null);
						break;
					case StringManager.CHECK_RESULT.WHITE_SPACE_ERROR:
						UIPageCommon_OkDialog.openDialog(ContentRoot, "入力エラー", "名前はスペース以外の文字を入力して下さい", false, null);
						break;};
					});
				break;
        }
    }
}
