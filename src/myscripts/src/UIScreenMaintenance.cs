/*
 * A maintenance or system-error screen filled from SystemErrorManager's title, message and
 * optional URL, plus the account ID and name. Start routes every child button's click to
 * UIButtonClicked by method name. btOk opens the URL when one is set and otherwise quits, and its
 * label is set to match. Two other buttons open the official site or the inquiry page.
 */
using UnityEngine;

public class UIScreenMaintenance : MonoBehaviour {
	[SerializeField]
	UILabel _labelTitle;

	[SerializeField]
	UILabel _labelMessage;

	[SerializeField]
	UILabel _labelButtonText;

	[SerializeField]
	UILabel _labelUserID;

	[SerializeField]
	UILabel _labelUserName;

	// Use this for initialization
	void Start () {
		_labelTitle.text = SystemErrorManager.Title;
		_labelMessage.text = SystemErrorManager.Message;
		_labelUserID.text = "User ID " + AccountManager.UserID;
		_labelUserName.text = "User Name " + AccountManager.UserName;

		var btns = GetComponentsInChildren<UIButton>();
		foreach(var btn in btns){
			// The string names the method that EventDelegate looks up on this component, so
			// renaming UIButtonClicked breaks every button binding.
			btn.onClick.Add(new EventDelegate(this,"UIButtonClicked"));
		}

		// A URL counts as set only when it is non-null and not just whitespace. btOk repeats this
		// same test.
		if (SystemErrorManager.Url != null && SystemErrorManager.Url.Trim().Length > 0)
		{
			_labelButtonText.text = "ブラウザへ移動";
		}
		else
		{
			_labelButtonText.text = "アプリ終了";
		}
	}

  protected void UIButtonClicked(){
    var btn = UIButton.current;

    switch( btn.name ){
      case "btOk":
			if (SystemErrorManager.Url != null && SystemErrorManager.Url.Trim().Length > 0)
			{
				Application.OpenURL(SystemErrorManager.Url);
			}
			else
			{
				Application.Quit();
			}

        break;
	  case "btOfficialSite":
		  Application.OpenURL(URL_LIST.GetURL(URL_DEF.OFFICIAL_SITE));
		  break;
	  case "btContact":
		  {
			  string url = URL_LIST.GetURL(URL_DEF.INQUIRY);
				// Passes true when the inquiry URL has no '?' yet, so the appended user info can
				// start its query accordingly.
				Application.OpenURL(url + UIPageCommon_WebViewDialog.getUserInfoParam(!url.Contains("?")));
			  break;
		  }
    }
  }

}
