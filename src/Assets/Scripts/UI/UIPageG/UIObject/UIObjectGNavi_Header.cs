/*
 * Keeps the top navigation bar in step with the shared global state. Update polls the shared param
 * instance every frame and rewrites the gem, library, emblem and user name/period widgets only
 * when a cached copy differs. ChangeStatus plays tweener clips for each draw mode. Start attaches
 * the GNavi banner, when a banner list exists, using a loader that this object owns.
 */
using System.Linq;
using UnityEngine;
using WeldaNex;

public class UIObjectGNavi_Header : SACustomBehaviour
{
	#region SerializeField

	[SerializeField]
	UILabel _userNameLabel;
	[SerializeField]
	UILabel _periodLabel;

	[SerializeField]
	UILabel _gemMypageLabel;
	[SerializeField]
	UILabel _libraryMypageLabel;
	[SerializeField]
	UILabel _gemGeneralLabel;
	[SerializeField]
	UILabel _libraryGeneralLabel;
	[SerializeField]
	UIObject_Emblem _emblemObject;
	[SerializeField]
	UIObject_BannerCell _gnaviBanner;

	[SerializeField]
	Tweener _twMenuRoot;
	[SerializeField]
    Tweener _twTop;

	#endregion

	#region member

    private SAResourceLoadHelper _loader = new SAResourceLoadHelper();

    //-------------------------------------------------------------------------------

    private int oldGemCount = -1;
    /// <summary>
    /// Starting these counts at -1 makes the first Update write the count labels even when the real
    /// counts are 0.
    /// </summary>
    private int oldLibraryCount = -1;
    private string oldEmblemID = string.Empty;
    private string oldUserName = string.Empty;

    #endregion

    //-------------------------------------------------------------------------------

    // Use this for initialization
    void Start () {

		if(BannerInfo.StackBannerInfoList != null)
		{
			_gnaviBanner.Loader = _loader;
            // FirstOrDefault yields null when no banner of the GNavi division is stacked.
            _gnaviBanner.BannerInfo = BannerInfo.StackBannerInfoList.FirstOrDefault(info => info.Div == BannerInfo.BannerDiv.GNavi);
            _gnaviBanner.ContentRoot = GetComponentInParent<SAUIContentManager>();
		}
	}

    //-------------------------------------------------------------------------------

    private void Update()
    {
        var globalStore = AppGNaviStaticParam.Instance;

        if(globalStore == null) {
            return;
        }

         if(oldGemCount != globalStore.GemCount) {
            oldGemCount = globalStore.GemCount;
            _gemMypageLabel.text = oldGemCount.ToString();
            _gemGeneralLabel.text = oldGemCount.ToString();

        }
        if(oldLibraryCount != globalStore.LibraryCount) {
            oldLibraryCount = globalStore.LibraryCount;
            _libraryMypageLabel.text = oldLibraryCount.ToString();
            _libraryGeneralLabel.text = oldLibraryCount.ToString();
        }
        if(oldEmblemID != globalStore._emblemID) {
            oldEmblemID = globalStore._emblemID;
            _emblemObject.EmblemID = oldEmblemID;
        }

        // The name and the period are written together, and only when the account name is
        // non-empty and has changed, so the period label refreshes only with a name change.
        if(globalStore.GlobalInfo != null
            && !SAUtility.IsNullOrEmpty(AccountManager.UserName)
            && !oldUserName.Equals(AccountManager.UserName)) {
            _userNameLabel.text = AccountManager.UserName;
            oldUserName = AccountManager.UserName;

            _periodLabel.text = string.Format("第{0:000}期", AppGNaviStaticParam.Instance.GlobalInfo.PERIOD);
        }

    }

    //-------------------------------------------------------------------------------
	public void ChangeStatus(AppGNaviStaticParam.DRAW_MODE drawMode)
	{
		// MENU stops and plays only the menu root, so the top bar keeps whatever state the
		// previous mode left it in; every other mode stops both tweeners.
		if(drawMode == AppGNaviStaticParam.DRAW_MODE.MENU)
		{
			_twMenuRoot.Stop();
		}
		else
		{
			_twMenuRoot.Stop();
			_twTop.Stop();
		}

		switch (drawMode)
		{
			case AppGNaviStaticParam.DRAW_MODE.HIDE:
				_twMenuRoot.Play("Close");
				_twTop.Play("Hide");
                break;

			case AppGNaviStaticParam.DRAW_MODE.MYPAGE:
				_twMenuRoot.Play("Hide");
				_twTop.Play("ShowLarge");
				break;

			case AppGNaviStaticParam.DRAW_MODE.MENU:
                _twMenuRoot.Play("Show");

				break;

			// These three modes share the small top bar with the menu hidden.
			case AppGNaviStaticParam.DRAW_MODE.HERO:
			case AppGNaviStaticParam.DRAW_MODE.GENERAL:
			case AppGNaviStaticParam.DRAW_MODE.HEADER:
				_twMenuRoot.Play("Hide");
				_twTop.Play("ShowSmall");
				break;

            case AppGNaviStaticParam.DRAW_MODE.LOWER_ONLY:
				_twMenuRoot.Play("Close");
				_twTop.Play("Hide");
				break;
		}
	}

    //-------------------------------------------------------------------------------

	private void setData()
	{
		var gNaviStaticParam = AppGNaviStaticParam.Instance;

		_gnaviBanner.BannerInfo = BannerInfo.StackBannerInfoList.FirstOrDefault(info => info.Div == BannerInfo.BannerDiv.GNavi);

		var globalInfo = gNaviStaticParam.GlobalInfo;

		if(globalInfo != null) {

			_userNameLabel.text = globalInfo.USER_NAME;
            // Caching the name here means Update skips rewriting the label while the account name
            // equals this value.
            oldUserName = globalInfo.USER_NAME;

			_periodLabel.text = string.Format("第{0:000}期", globalInfo.PERIOD);
		}
	}
}
