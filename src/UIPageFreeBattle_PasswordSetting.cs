/*
 * Lets the player enter a matching password, checks it, hands it back to the opening page and
 * shares an invite text. Sender carries the allowed character set, its display text, the invite
 * template and a callback; UIInit stores it and picks which share-button root is visible. On
 * decision the input must contain only allowed characters and pass the NG-word filter before the
 * callback receives it. Share buttons open a URL carrying the escaped invite text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIPageFreeBattle_PasswordSetting : UIAnimatorPageAppBase {
    #region フィールド

    public class Sender : SAUIContentBase.SenderBase {
        private Action<string, bool> _arenaMatchingFunc;



        public string PasswordRegex { get; set; }
        public string PasswordRegexText { get; set; }
        public string InviteTextTemplate { get; set; }
        /// <summary>
        /// Receives the entered password and a flag; this page always passes false.
        /// </summary>
        public Action<string, bool> ArenaMatchingFunc {
            get {
                return _arenaMatchingFunc;
            }
            set {
                _arenaMatchingFunc = value;
            }
        }
    }
        
    [SerializeField] private UIInput _passwordInputLabel;

    private Sender _sender;

	private Competition_Data _battleData;

	[SerializeField] private GameObject _shareButtonRootView;
	[SerializeField] private GameObject _shareButtonRootView_DMM;
	
    #endregion フィールド


    #region オーバーライド関数
    protected override IEnumerator UIInit() {
        // Fixed to false, so the standard share root is shown and the alternate root hidden.
        bool isDMM = false;
        
        _shareButtonRootView.SetActive(!isDMM);
        _shareButtonRootView_DMM.SetActive(isDMM);
        
		_sender = GetSenderObject<Sender>();

        yield return null;
    }
    protected override void UIInitEnd() {
        base.UIInitEnd();
    }


    protected override void UIUpdate() {
        base.UIUpdate();
    }

    protected override void UIButtonClicked(UIButton btn) {
        switch(btn.name) {
        case "DecisionButton":
            // An empty password skips the check. Otherwise PasswordRegex becomes the body of a
            // character class: "a-z0-9" builds "^[a-z0-9]+$", and any other character opens the
            // notice.
            if (!_passwordInputLabel.value.IsNullOrEmpty() && !Regex.IsMatch(_passwordInputLabel.value, "^[" + _sender.PasswordRegex + "]+$")) {
                UIPageCommon_OkDialog.openDialog(
                    ContentRoot,
                    "合言葉設定",
                    "パスワードに使用できるのは以下の文字のみです\n\n" + _sender.PasswordRegexText);
                return;
            }

            // The NG-word check returns the text with flagged words altered; if it differs, the
            // field is set to the filtered text and the user is asked to change it.
            var fixedPassword = StringManager.CheckNGWord(_passwordInputLabel.value, int.MaxValue);
            if (!_passwordInputLabel.value.IsNullOrEmpty() && _passwordInputLabel.value != fixedPassword) {
                _passwordInputLabel.value = fixedPassword;
                UIPageCommon_OkDialog.openDialog(ContentRoot, "注意", "合言葉を変更してください\r\n\t\t\t\t\t入力した合言葉に不適切な文字が含まれています。");
                return;
            }

            // Only an empty password or one that passed both checks reaches the callback.
            _sender.ArenaMatchingFunc(_passwordInputLabel.value, false);
        break;

        case "CancelButton":
            ContentRoot.BackPage();
        break;

        case "InfoButton":
            SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting");
            UIPageCommon_OkDialog.openDialog(
                ContentRoot,
                "合言葉設定",
                "同じ合言葉を入れた人とマッチングされます。\r\n\t\t\t\t合言葉には以下の文字が使用できます。\n\n" + _sender.PasswordRegexText);
        break;

        case "ShareButton_LINE":
            Application.OpenURL("line://msg/text/" + EscapeString());
            break;
        case "ShareButton_Facebook":
            break;
        case "ShareButton_Twitter":
            Application.OpenURL("twitter://post?message=" + EscapeString());
            break;
        case "ShareButton_Twitter_DMM":
            Application.OpenURL("https://twitter.com/intent/tweet?text=" + EscapeString());
            break;
        }
    }
    /// <summary>
    /// If the template contains {0}, the current password is inserted, so "Join with {0}" and "abc"
    /// give "Join with abc"; the text is then URL-escaped for the share links.
    /// </summary>
    private string EscapeString() {
        return WWW.EscapeURL(
            _sender.InviteTextTemplate.Contains("{0}") ?
            string.Format(_sender.InviteTextTemplate, _passwordInputLabel.value) :
            _sender.InviteTextTemplate);
    }

    protected override void GNaviSetting()
    {
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HERO);
        SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_BackPage();
    }
    #endregion オーバーライド関数
}
